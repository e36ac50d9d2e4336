// Stand-in for the Facebook SDK sign-in service: it never logs in.
namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public class FBResult
	{
		public string Error { get; private set; }
		public string Text { get; private set; }

		public FBResult(string error, string text)
		{
			Error = error;
			Text = text;
		}
	}

	public static class FB
	{
		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static string UserId
		{
			get { return ""; }
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
		{
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		// The sign-in is never completed: no error, and still logged out.
		public static void Login(string scope, FacebookDelegate callback)
		{
			if (callback != null)
			{
				callback(new FBResult(null, ""));
			}
		}

		public static void Logout()
		{
		}

		/// <summary>
		/// Every Graph API call fails at once with a not-logged-in error, where the SDK would send
		/// the request.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate callback)
		{
			if (callback != null)
			{
				callback(new FBResult("Not logged in", ""));
			}
		}
	}
}
