/// <summary>
/// Result type codes: 2 for pets, 3 for dice, 4 for items.
/// </summary>
public class ProtocolModule
{
	public enum ResultType
	{
		PetType = 2,
		DiceType = 3,
		ItemType = 4,
	};
}
