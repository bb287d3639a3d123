/*
 * A BaseData subtype that adds no members of its own.
 */
namespace data
{
	public class CharacterData : BaseData
	{
	}
}
