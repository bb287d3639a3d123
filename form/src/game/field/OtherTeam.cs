namespace game.field
{
	/// <summary>Another player's team met on the field.</summary>
	public class OtherTeam
	{
		public data.Character[] members_;
		public string[] teamName_;
		public FieldUnit unit_;
	}
}
