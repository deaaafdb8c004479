// Stands in for the Parse SDK's ParseCloud: there is no server, so every cloud function answers with an error.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseCloud
	{
		public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
		{
			return Task.FromException<T>(new Exception("No server to run cloud function " + name));
		}
	}
}
