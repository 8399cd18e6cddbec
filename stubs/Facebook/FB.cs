// Stands in for Facebook.Unity.FB (with FB.Mobile), InitDelegate and AppEventName of the Facebook SDK
// for Unity. A plain stand-in for a sign-in service: it reports "not logged in"; a login answers
// cancelled, Graph API, app requests and app invites answer the error "not logged in"; app events and
// purchases are accepted and dropped. Only a test's own call to LogInForTest logs a user in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public static class AppEventName
	{
		public const string AchievedLevel = "fb_mobile_level_achieved";
		public const string CompletedTutorial = "fb_mobile_tutorial_completion";
	}

	public static class FB
	{
		private const string NotLoggedIn = "not logged in";
		private static int m_RequestCount;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{ get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>
		/// Initialises at once and calls onInitComplete; the game is never hidden, so onHideUnity is not called.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{ onInitComplete(); }
		}

		private static Dictionary<string, string> m_Friends = new Dictionary<string, string>();

		/// <summary>
		/// For tests only: logs userId in with the given permissions and friends (id to name).
		/// </summary>
		public static void LogInForTest(string userId, IEnumerable<string> permissions, IDictionary<string, string> friends = null)
		{
			AccessToken.CurrentAccessToken = new AccessToken(userId, (permissions ?? new string[0]).ToList());
			m_Friends = friends == null ? new Dictionary<string, string>() : new Dictionary<string, string>(friends);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			m_Friends = new Dictionary<string, string>();
		}

		public static void ActivateApp()
		{
		}

		/// <summary>
		/// Answers success with the current token when logged in, otherwise a cancelled login.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			FacebookResult result = IsLoggedIn
				? FacebookResult.Success(new Dictionary<string, object>(), AccessToken.CurrentAccessToken)
				: FacebookResult.Cancel();
			if (callback != null)
			{ callback(result); }
		}

		/// <summary>
		/// When logged in, a query on "me" answers "id" and "name" (both the user id) and, when the
		/// query asks for friends, "friends" = { "data": [ { "id", "name" } of the friends given at
		/// login ] }; any other path answers an error.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
		{
			if (callback == null)
			{ return; }
			if (!IsLoggedIn)
			{ callback(FacebookResult.Failed(NotLoggedIn)); return; }
			string path = query.TrimStart('/');
			if (!(path == "me" || path.StartsWith("me?") || path.StartsWith("me/")))
			{ callback(FacebookResult.Failed("not served by this stand-in: " + query)); return; }

			string userId = AccessToken.CurrentAccessToken.UserId;
			Dictionary<string, object> result = new Dictionary<string, object>();
			result["id"] = userId;
			result["name"] = userId;
			if (query.Contains("friends"))
			{
				Dictionary<string, object> friends = new Dictionary<string, object>();
				friends["data"] = m_Friends.Select(f => (object)new Dictionary<string, object> { { "id", f.Key }, { "name", f.Value } }).ToList();
				result["friends"] = friends;
			}
			callback(FacebookResult.Success(result));
		}

		/// <summary>
		/// When logged in, answers success with a new request id and "to" as the recipients.
		/// </summary>
		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			if (callback == null)
			{ return; }
			if (!IsLoggedIn)
			{ callback(FacebookResult.Failed(NotLoggedIn)); return; }
			string requestId = (++m_RequestCount).ToString();
			List<string> recipients = to == null ? new List<string>() : to.ToList();
			Dictionary<string, object> result = new Dictionary<string, object>();
			result["request"] = requestId;
			result["to"] = recipients.Cast<object>().ToList();
			callback(FacebookResult.Success(result, null, requestId, recipients));
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
		}

		public static class Mobile
		{
			/// <summary>
			/// No invite dialog: answers success when logged in, otherwise the error "not logged in".
			/// </summary>
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				if (callback == null)
				{ return; }
				callback(IsLoggedIn ? FacebookResult.Success(new Dictionary<string, object>()) : FacebookResult.Failed(NotLoggedIn));
			}
		}
	}
}
