// Stands in for the Parse SDK's ParseQuery: reads the objects ParseObject kept in memory.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
		private readonly string _className;
		private readonly Dictionary<string, object> _equalTo = new Dictionary<string, object>();

		public ParseQuery(string className)
		{
			_className = className;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			_equalTo[key] = value;
			return this;
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			// Every match comes back here; Parse queries cap results at 100 by default.
			IEnumerable<T> found = ParseObject.Saved(_className).Where(Matches).Cast<T>().ToList();
			return Task.FromResult(found);
		}

		private bool Matches(ParseObject o)
		{
			return _equalTo.All(pair => o.ContainsKey(pair.Key) && Equals(o[pair.Key], pair.Value));
		}
	}
}
