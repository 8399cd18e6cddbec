// Stands in for Facebook.Unity.AccessToken of the Facebook SDK for Unity. A plain stand-in: it holds
// the user id and permissions; there is no token unless a test logs in (FB.LogInForTest).
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class AccessToken
	{
		/// <summary>
		/// Null while not logged in.
		/// </summary>
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }

		internal AccessToken(string userId, IEnumerable<string> permissions)
		{
			UserId = userId;
			Permissions = permissions;
		}
	}
}
