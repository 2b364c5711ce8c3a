// Stand-in for the Parse SDK's ParseException: the game's server can't be had here; the in-memory server fails with it.
using System;

namespace Parse
{
	public class ParseException : Exception
	{
		public enum ErrorCode
		{
			ObjectNotFound = 101,
			Timeout = 124,
			UsernameMissing = 200,
			PasswordMissing = 201,
			UsernameTaken = 202,
			AccountAlreadyLinked = 208
		}

		public ParseException(ErrorCode code, string message) : base(message)
		{
			Code = code;
		}

		public ErrorCode Code { get; private set; }
	}
}
