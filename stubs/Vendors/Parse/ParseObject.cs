// Stands in for the Parse SDK's ParseObject: objects saved are kept in this process's memory; no server is called.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		private static readonly Dictionary<string, List<ParseObject>> _saved = new Dictionary<string, List<ParseObject>>();

		private readonly string _className;

		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public ParseObject(string className)
		{
			_className = className;
		}

		public object this[string key]
		{
			get { return _values[key]; }
			set { _values[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return _values.ContainsKey(key);
		}

		public T Get<T>(string key)
		{
			object value = _values[key];
			return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
		}

		/// <summary>
		/// Completes at once, while the SDK's save finishes only after its server answers.
		/// </summary>
		public Task SaveAsync()
		{
			List<ParseObject> list = Saved(_className);
			if (!list.Contains(this))
			{
				list.Add(this);
			}
			return Task.CompletedTask;
		}

		internal static List<ParseObject> Saved(string className)
		{
			List<ParseObject> list;
			if (!_saved.TryGetValue(className, out list))
			{
				list = new List<ParseObject>();
				_saved[className] = list;
			}
			return list;
		}
	}
}
