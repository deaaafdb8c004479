// Stands in for the Parse SDK's ParseQuery: reads the objects ParseObject kept in memory.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
		private readonly string _className;
		private readonly List<KeyValuePair<string, object>> _equalTo;

		public ParseQuery(string className) : this(className, new List<KeyValuePair<string, object>>())
		{
		}

		private ParseQuery(string className, List<KeyValuePair<string, object>> equalTo)
		{
			_className = className;
			_equalTo = equalTo;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			var equalTo = new List<KeyValuePair<string, object>>(_equalTo);
			equalTo.Add(new KeyValuePair<string, object>(key, value));
			return new ParseQuery<T>(_className, equalTo);
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			IEnumerable<T> found = ParseObject.Saved(_className).Where(Matches).Cast<T>().ToList();
			return Task.FromResult(found);
		}

		public Task<T> FirstOrDefaultAsync()
		{
			return Task.FromResult(ParseObject.Saved(_className).Where(Matches).Cast<T>().FirstOrDefault());
		}

		private bool Matches(ParseObject o)
		{
			foreach (var pair in _equalTo)
			{
				if (!o.ContainsKey(pair.Key) || !Equals(o[pair.Key], pair.Value))
				{
					return false;
				}
			}
			return true;
		}
	}
}
