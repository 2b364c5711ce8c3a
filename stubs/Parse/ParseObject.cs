// Stand-in for the Parse SDK's ParseObject: the game's server can't be had here; saved objects are kept in memory for the run; a test's own NextFailure fails the next save or log-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject : IEnumerable<KeyValuePair<string, object>>
	{
		internal static readonly Dictionary<string, ParseObject> Server = new Dictionary<string, ParseObject>();
		public static Exception NextFailure;
		static int lastId;

		internal readonly string className;
		internal Dictionary<string, object> values = new Dictionary<string, object>();

		public ParseObject(string className)
		{
			this.className = className;
		}

		public string ObjectId { get; private set; }
		public DateTime? CreatedAt { get; private set; }
		public DateTime? UpdatedAt { get; private set; }

		public object this[string key]
		{
			get { return values[key]; }
			set { values[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		public T Get<T>(string key)
		{
			object value = values[key];
			if (value == null || value is T)
				return (T)value;
			if (value is IDictionary dictionary && typeof(T).IsAssignableFrom(typeof(Dictionary<string, object>)))
				return (T)(object)dictionary.Keys.Cast<object>().ToDictionary(k => k.ToString(), k => dictionary[k]);
			if (value is IList list && typeof(T).IsAssignableFrom(typeof(List<object>)))
				return (T)(object)list.Cast<object>().ToList();
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The SDK's save waits on the server; here a copy is stored in memory and the task is
		/// already complete when returned.
		/// </summary>
		public Task SaveAsync()
		{
			Exception failure = Interlocked.Exchange(ref NextFailure, null);
			if (failure != null)
				return Task.FromException(failure);
			if (ObjectId != null && !Server.ContainsKey(ObjectId))
				return Task.FromException(new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found for update."));
			foreach (ParseObject child in values.Values.OfType<ParseObject>().ToList())
				child.SaveAsync();
			DateTime now = DateTime.UtcNow;
			if (ObjectId == null)
			{
				ObjectId = NewId();
				CreatedAt = now;
			}
			UpdatedAt = now;
			Server[ObjectId] = Copy();
			return Task.CompletedTask;
		}

		public Task DeleteAsync()
		{
			Server.Remove(ObjectId);
			return Task.CompletedTask;
		}

		/// <summary>
		/// The SDK fetches the data when it is not yet loaded; this stub returns the object as it
		/// is, without reading the stored copy.
		/// </summary>
		public Task<ParseObject> FetchIfNeededAsync()
		{
			return Task.FromResult(this);
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(className);
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal static string NewId()
		{
			return (++lastId).ToString("D10");
		}

		internal ParseObject Copy()
		{
			ParseObject copy = (ParseObject)MemberwiseClone();
			copy.values = new Dictionary<string, object>(values);
			return copy;
		}

		internal Task<T> Fetch<T>() where T : ParseObject
		{
			ParseObject saved;
			if (ObjectId == null || !Server.TryGetValue(ObjectId, out saved))
				return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found."));
			values = new Dictionary<string, object>(saved.values);
			UpdatedAt = saved.UpdatedAt;
			return Task.FromResult((T)this);
		}
	}
}
