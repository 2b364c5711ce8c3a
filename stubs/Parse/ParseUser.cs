// Stand-in for the Parse SDK's ParseUser: the game's server can't be had here; users sign up and log in against the objects saved this run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseUser : ParseObject
	{
		public ParseUser() : base("_User")
		{
		}

		public static ParseUser CurrentUser { get; internal set; }

		public static ParseQuery<ParseUser> Query
		{
			get { return new ParseQuery<ParseUser>("_User"); }
		}

		public string Username
		{
			get { return values.TryGetValue("username", out object name) ? (string)name : null; }
			set { values["username"] = value; }
		}

		public string Password { internal get; set; }

		/// <summary>
		/// The SDK's sign-up waits on the server; here the user is saved in memory and made current
		/// before the task is returned.
		/// </summary>
		public Task SignUpAsync()
		{
			if (string.IsNullOrEmpty(Username))
				return Task.FromException(new ParseException(ParseException.ErrorCode.UsernameMissing, "Cannot sign up user with an empty name."));
			if (string.IsNullOrEmpty(Password))
				return Task.FromException(new ParseException(ParseException.ErrorCode.PasswordMissing, "Cannot sign up user with an empty password."));
			if (Saved().Any(u => u.Username == Username))
				return Task.FromException(new ParseException(ParseException.ErrorCode.UsernameTaken, "username " + Username + " already taken"));
			SaveAsync();
			CurrentUser = this;
			return Task.CompletedTask;
		}

		public static Task<ParseUser> LogInAsync(string username, string password)
		{
			Exception failure = Interlocked.Exchange(ref NextFailure, null);
			if (failure != null)
				return Task.FromException<ParseUser>(failure);
			ParseUser user = Saved().FirstOrDefault(u => u.Username == username && u.Password == password);
			if (user == null)
				return Task.FromException<ParseUser>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "invalid login parameters"));
			CurrentUser = (ParseUser)user.Copy();
			return Task.FromResult(CurrentUser);
		}

		public static void LogOut()
		{
			CurrentUser = null;
		}

		public Task<ParseUser> FetchAsync()
		{
			return Fetch<ParseUser>();
		}

		internal static IEnumerable<ParseUser> Saved()
		{
			return Server.Values.OfType<ParseUser>();
		}
	}
}
