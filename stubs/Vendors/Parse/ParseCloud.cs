// Stands in for the Parse SDK's ParseCloud: there is no server, so every cloud function answers with an error.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseCloud
	{
		public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
		{
			return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ConnectionFailed,
				"No server to run cloud function " + name));
		}
	}

	public class ParseException : System.Exception
	{
		public enum ErrorCode
		{
			OtherCause = -1,
			ConnectionFailed = 100
		}

		public ParseException(ErrorCode code, string message) : base(message)
		{
			Code = code;
		}

		public ErrorCode Code { get; private set; }
	}
}
