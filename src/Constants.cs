/// <summary>
/// Numeric codes for statuses, data and message states, and a message item type.
/// </summary>
public class Constants
{
	public enum StatusCode
	{
		Failure = 0,
		Success = 1,
	};

	public enum DataStatus
	{
		Success = 1,
		MoreData = 2,
		Complete = 4,
	};

	public enum MessageStatus
	{
		PrivateMessage = 0,
		Unread = 0,
	};

	public enum MessageItemType
	{
		Gold = 6,
	};
}
