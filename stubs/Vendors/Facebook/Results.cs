// Stands in for the Facebook SDK's result types (Facebook.Unity): the answers FB gives to its callbacks.
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET
	}

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface IShareResult : IResult
	{
	}

	internal class FBResult : ILoginResult, IGraphResult, IShareResult
	{
		public FBResult(string error, bool cancelled)
		{
			Error = error;
			Cancelled = cancelled;
		}

		public string Error { get; private set; }
		public bool Cancelled { get; private set; }

		public string RawResult
		{
			// Always empty in this stub, unlike the SDK, where it holds the raw response text.
			get { return string.Empty; }
		}

		public Texture2D Texture
		{
			get { return null; }
		}
	}
}
