// Stand-in for the Facebook SDK's FB: the sign-in service can't be had here; it signs in a local user and answers the Graph from the local user, friends and requests (or, while Offline is set, with an error); the request and feed dialogs are logged and kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Facebook;
using UnityEngine;

public static class FB
{
	public static string LocalUserId = "1";
	public static string LocalUserName = Environment.UserName;
	public static List<FBUser> Friends = new List<FBUser>();
	public static List<FBRequest> IncomingRequests = new List<FBRequest>();
	public static List<FBRequest> SentRequests = new List<FBRequest>();
	public static List<FBRequest> Posts = new List<FBRequest>();
	public static bool Offline;

	static int lastId;
	static readonly List<Action> dialogs = new List<Action>();
	static FBPlugin plugin;

	public static string AppId { get; private set; } = "";
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";
	public static string AccessToken { get; private set; } = "";
	public static DateTime AccessTokenExpiresAt { get; private set; }

	public static void Init(InitDelegate onInitComplete, string appId, bool cookie = true, bool logging = true, bool status = true, bool xfbml = false, bool frictionlessRequests = false, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		AppId = appId;
		IsInitialized = true;
		if (onInitComplete != null)
			onInitComplete();
	}

	/// <summary>
	/// Login signs the local user in at once with no dialog, ignores scope, and calls back before
	/// it returns; the SDK opens a login dialog asking for the scope's permissions and calls back
	/// after the user answers.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		IsLoggedIn = true;
		UserId = LocalUserId;
		AccessToken = Guid.NewGuid().ToString("N");
		AccessTokenExpiresAt = DateTime.Now.AddDays(60);
		Answer(callback, new Dictionary<string, object> { ["is_logged_in"] = true, ["user_id"] = UserId, ["access_token"] = AccessToken, ["expiration_timestamp"] = new DateTimeOffset(AccessTokenExpiresAt).ToUnixTimeSeconds() });
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
		AccessToken = "";
	}

	/// <summary>
	/// The answer comes from the local lists before this returns, and formData is ignored; the SDK
	/// sends the query and the form data to the Graph API and calls back when the reply arrives.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		FBResult result = Graph(query, method);
		if (callback != null)
			callback(result);
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
	{
		API(query, method, callback, formData.fields);
	}

	/// <summary>
	/// No friend picker is shown: without a to list, every friend that matches the filters is
	/// chosen, whereas the SDK's request dialog lets the user choose.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		IEnumerable<string> recipients = to;
		if (recipients == null)
		{
			List<object> kinds = filters ?? new List<object>();
			recipients = Friends.Where(f => kinds.Count == 0 || kinds.Contains(f.Installed ? "app_users" : "app_non_users")).Select(f => f.Id);
		}
		if (excludeIds != null)
			recipients = recipients.Except(excludeIds);
		if (maxRecipients != null)
			recipients = recipients.Take(maxRecipients.Value);
		FBRequest request = new FBRequest { Id = NextId(), From = Local(), To = recipients.ToList(), Message = message, Data = data, Title = title };
		if (request.To.Count == 0)
		{
			Later(() => Answer(callback, new Dictionary<string, object> { ["cancelled"] = true }));
			return;
		}
		SentRequests.Add(request);
		Debug.Log("Facebook request '" + title + "' to " + string.Join(",", request.To));
		Later(() => Answer(callback, new Dictionary<string, object> { ["request"] = request.Id, ["to"] = request.To }));
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		FBRequest post = new FBRequest { Id = (string.IsNullOrEmpty(toId) ? UserId : toId) + "_" + NextId(), From = Local(), To = { string.IsNullOrEmpty(toId) ? UserId : toId }, Message = linkDescription, Title = linkName };
		Posts.Add(post);
		Debug.Log("Facebook post '" + linkName + "' on " + post.To[0]);
		Later(() => Answer(callback, new Dictionary<string, object> { ["post_id"] = post.Id }));
	}

	public static class Canvas
	{
		/// <summary>
		/// No payment dialog opens, and the answer is always a cancellation error; the SDK's
		/// Canvas.Pay shows Facebook's payment dialog.
		/// </summary>
		public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate callback = null)
		{
			Answer(callback, new Dictionary<string, object> { ["error_code"] = 1383010, ["error_message"] = "User canceled the order." });
		}
	}

	static void Later(Action answer)
	{
		if (plugin == null)
			plugin = new GameObject("UnityFacebookSDKPlugin").AddComponent<FBPlugin>();
		dialogs.Add(answer);
	}

	internal static void AnswerDialogs()
	{
		Action[] answers = dialogs.ToArray();
		dialogs.Clear();
		foreach (Action answer in answers)
			answer();
	}

	static void Answer(FacebookDelegate callback, Dictionary<string, object> answer)
	{
		if (callback != null)
			callback(new FBResult(JsonSerializer.Serialize(answer)));
	}

	static string NextId()
	{
		return (++lastId).ToString();
	}

	static FBUser Local()
	{
		return new FBUser { Id = LocalUserId, Name = LocalUserName, Installed = true };
	}

	static FBResult Graph(string query, HttpMethod method)
	{
		if (!IsLoggedIn)
			return Failure("An active access token must be used to query information about the current user.");
		if (Offline)
			return Failure("The Internet connection appears to be offline.");
		int mark = query.IndexOf('?');
		string path = (mark < 0 ? query : query.Substring(0, mark)).Trim('/');
		string fields = null;
		if (mark >= 0)
			foreach (string pair in query.Substring(mark + 1).Split('&'))
				if (pair.StartsWith("fields="))
					fields = Uri.UnescapeDataString(pair.Substring(7));
		if (method == HttpMethod.DELETE)
		{
			if (IncomingRequests.RemoveAll(r => r.Id == path) == 0)
				return Failure("Unsupported delete request.");
			return Success(new Dictionary<string, object> { ["success"] = true });
		}
		if (method == HttpMethod.POST)
			return Success(path == "me/scores" ? new Dictionary<string, object> { ["success"] = true } : new Dictionary<string, object> { ["id"] = NextId() });
		if (path == "me")
			return Success(Fields(Local(), fields ?? "id,name"));
		if (path == "me/friends")
			return Success(Edge(Friends.Select(f => Fields(f, fields ?? "id,name"))));
		if (path == "me/apprequests")
			return Success(Edge(IncomingRequests.Select(r => new Dictionary<string, object> { ["id"] = r.Id, ["from"] = Fields(r.From, "id,name"), ["to"] = Fields(Local(), "id,name"), ["message"] = r.Message, ["data"] = r.Data })));
		return Failure("Unsupported get request.");
	}

	static Dictionary<string, object> Fields(FBUser user, string fields)
	{
		Dictionary<string, object> answer = new Dictionary<string, object> { ["id"] = user.Id };
		string[] names = user.Name.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		foreach (string field in SplitFields(fields))
		{
			if (field == "name")
				answer["name"] = user.Name;
			else if (field == "first_name" && names.Length > 0)
				answer["first_name"] = names[0];
			else if (field == "last_name" && names.Length > 1)
				answer["last_name"] = names[names.Length - 1];
			else if (field == "installed" && user.Installed)
				answer["installed"] = true;
			else if (field.StartsWith("friends") && user.Id == LocalUserId)
				answer["friends"] = Edge(Friends.Select(f => Fields(f, field.StartsWith("friends.fields(") ? field.Substring(15, field.Length - 16) : "id,name")));
		}
		return answer;
	}

	static List<string> SplitFields(string fields)
	{
		List<string> list = new List<string>();
		int depth = 0, start = 0;
		for (int i = 0; i <= fields.Length; i++)
		{
			if (i == fields.Length || (fields[i] == ',' && depth == 0))
			{
				list.Add(fields.Substring(start, i - start).Trim());
				start = i + 1;
			}
			else if (fields[i] == '(')
				depth++;
			else if (fields[i] == ')')
				depth--;
		}
		return list;
	}

	static Dictionary<string, object> Edge(IEnumerable<Dictionary<string, object>> items)
	{
		return new Dictionary<string, object> { ["data"] = items.ToList() };
	}

	static FBResult Success(Dictionary<string, object> answer)
	{
		return new FBResult(JsonSerializer.Serialize(answer));
	}

	static FBResult Failure(string message)
	{
		string error = JsonSerializer.Serialize(new Dictionary<string, object> { ["error"] = new Dictionary<string, object> { ["message"] = message, ["type"] = "GraphMethodException", ["code"] = 100 } });
		return new FBResult(error, error);
	}
}
