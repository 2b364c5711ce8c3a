// Stand-in for the Parse SDK's ParseQuery: the game's server can't be had here; it looks through the objects saved this run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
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
			return Task.FromResult<IEnumerable<T>>(Matches().Select(o => (T)o.Copy()).ToList());
		}

		public Task<int> CountAsync()
		{
			return Task.FromResult(Matches().Count());
		}

		IEnumerable<ParseObject> Matches()
		{
			return ParseObject.Server.Values.Where(o => o.className == className && conditions.All(c => c(o)));
		}
	}
}
