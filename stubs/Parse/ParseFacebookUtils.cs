// Stand-in for the Parse SDK's ParseFacebookUtils: the game's server can't be had here; it links users saved this run to a Facebook id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseFacebookUtils
	{
		public static bool IsLinked(ParseUser user)
		{
			return FacebookId(user) != null;
		}

		/// <summary>
		/// Instead of asking the server, this reuses a copy of the saved user with that Facebook
		/// id, or makes a new one with a generated name.
		/// </summary>
		public static Task<ParseUser> LogInAsync(string userId, string accessToken, DateTime expiration)
		{
			ParseUser saved = ParseUser.Saved().FirstOrDefault(u => FacebookId(u) == userId);
			ParseUser user = saved == null ? new ParseUser { Username = ParseObject.NewId() } : (ParseUser)saved.Copy();
			Link(user, userId, accessToken, expiration);
			ParseUser.CurrentUser = user;
			return Task.FromResult(user);
		}

		public static Task LinkAsync(ParseUser user, string userId, string accessToken, DateTime expiration)
		{
			if (ParseUser.Saved().Any(u => FacebookId(u) == userId && u.ObjectId != user.ObjectId))
				return Task.FromException(new ParseException(ParseException.ErrorCode.AccountAlreadyLinked, "this auth is already used"));
			Link(user, userId, accessToken, expiration);
			return Task.CompletedTask;
		}

		static void Link(ParseUser user, string userId, string accessToken, DateTime expiration)
		{
			Dictionary<string, object> facebook = new Dictionary<string, object> { ["id"] = userId, ["access_token"] = accessToken, ["expiration_date"] = expiration.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'") };
			user["authData"] = new Dictionary<string, object> { ["facebook"] = facebook };
			user.SaveAsync();
		}

		static string FacebookId(ParseUser user)
		{
			object authData, facebook;
			if (user.values.TryGetValue("authData", out authData) && ((Dictionary<string, object>)authData).TryGetValue("facebook", out facebook))
				return (string)((Dictionary<string, object>)facebook)["id"];
			return null;
		}
	}
}
