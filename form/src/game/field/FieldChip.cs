namespace game.field
{
	/// <summary>One cell of the field map.</summary>
	public class FieldChip
	{
		/// <summary>-1 for none; from 100 up, an index into the map events offset by 100.</summary>
		public int eventId_ = -1;
	}
}
