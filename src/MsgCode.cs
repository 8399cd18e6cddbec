/// <summary>
/// Reply codes: 1 for success, -1 for a passive logout.
/// </summary>
public enum MsgCode
{
	SUCCESS = 1,
	PassiveLogout = -1,
};
