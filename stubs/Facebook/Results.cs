// Stands in for the result types of the Facebook SDK for Unity (Facebook.Unity). A plain stand-in:
// only the members the game reads, and one result class that every stand-in call answers with.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	/// <summary>
	/// The one answer of the stand-in: an error, a cancel, or a success holding a dictionary.
	/// </summary>
	internal class FacebookResult : ILoginResult, IGraphResult, IAppInviteResult, IAppRequestResult
	{
		public string Error { get; private set; }
		public bool Cancelled { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public AccessToken AccessToken { get; private set; }
		public string RequestID { get; private set; }
		public IEnumerable<string> To { get; private set; }

		public static FacebookResult Failed(string error)
		{
			return new FacebookResult { Error = error, ResultDictionary = new Dictionary<string, object>() };
		}

		public static FacebookResult Cancel()
		{
			return new FacebookResult { Cancelled = true, ResultDictionary = new Dictionary<string, object>() };
		}

		public static FacebookResult Success(IDictionary<string, object> result, AccessToken token = null, string requestId = null, IEnumerable<string> to = null)
		{
			return new FacebookResult { ResultDictionary = result, AccessToken = token, RequestID = requestId, To = to };
		}
	}
}
