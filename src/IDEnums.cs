/// <summary>
/// Adventure ids as enum values: the two junior ones, 1400001 and 1400002.
/// </summary>
public class IDEnums
{
	public enum AdventureID
	{
		Junior01ID = 1400001,
		Junior02ID = 1400002,
	};
}
