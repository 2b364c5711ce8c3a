// Stand-in for the Parse SDK's ParseQuery: the game's server can't be had here; it looks through the objects saved this run; a test's own NextFailure fails the next query.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
		public static Exception NextFailure;

		readonly string className;
		readonly List<Func<ParseObject, bool>> conditions;

		public ParseQuery(string className)
		{
			this.className = className;
			conditions = new List<Func<ParseObject, bool>>();
		}

		ParseQuery(ParseQuery<T> source, Func<ParseObject, bool> condition)
		{
			className = source.className;
			conditions = new List<Func<ParseObject, bool>>(source.conditions) { condition };
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			// Parse matches an array field that contains the value; here Equals compares the
			// stored value as a whole, so a list only matches itself.
			return new ParseQuery<T>(this, o => o.values.TryGetValue(key, out object v) && Equals(v, value));
		}

		public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
		{
			return new ParseQuery<T>(this, o => o.values.TryGetValue(key, out object v) && values.Any(x => Equals(x, v)));
		}

		public ParseQuery<T> WhereStartsWith(string key, string prefix)
		{
			return new ParseQuery<T>(this, o => o.values.TryGetValue(key, out object v) && v is string s && s.StartsWith(prefix, StringComparison.Ordinal));
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			Exception failure = Interlocked.Exchange(ref NextFailure, null);
			if (failure != null)
				return Task.FromException<IEnumerable<T>>(failure);
			return Task.FromResult<IEnumerable<T>>(Matches().Select(o => (T)o.Copy()).ToList());
		}

		public Task<int> CountAsync()
		{
			Exception failure = Interlocked.Exchange(ref NextFailure, null);
			if (failure != null)
				return Task.FromException<int>(failure);
			return Task.FromResult(Matches().Count());
		}

		IEnumerable<ParseObject> Matches()
		{
			return ParseObject.Server.Values.Where(o => o.className == className && conditions.All(c => c(o)));
		}
	}
}
