// Stands in for the Parse SDK's ParseObject: objects saved are kept in this process's memory; no server is called.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		private static readonly Dictionary<string, List<ParseObject>> _saved = new Dictionary<string, List<ParseObject>>();
		private static int _nextId;

		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public ParseObject(string className)
		{
			ClassName = className;
		}

		public string ClassName { get; private set; }

		public string ObjectId { get; private set; }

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

		public Task SaveAsync()
		{
			lock (_saved)
			{
				if (ObjectId == null)
				{
					ObjectId = (++_nextId).ToString("x8");
					List<ParseObject> list;
					if (!_saved.TryGetValue(ClassName, out list))
					{
						list = new List<ParseObject>();
						_saved[ClassName] = list;
					}
					list.Add(this);
				}
			}
			return Task.CompletedTask;
		}

		public Task DeleteAsync()
		{
			lock (_saved)
			{
				List<ParseObject> list;
				if (_saved.TryGetValue(ClassName, out list))
				{
					list.Remove(this);
				}
			}
			return Task.CompletedTask;
		}

		internal static List<ParseObject> Saved(string className)
		{
			lock (_saved)
			{
				List<ParseObject> list;
				return _saved.TryGetValue(className, out list) ? new List<ParseObject>(list) : new List<ParseObject>();
			}
		}
	}
}
