/// <summary>A decoration (poster or medal) of the team.</summary>
public class Decoration
{
	public const int STATE_ACQUIRE = 1;
}
