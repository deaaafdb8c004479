/// <summary>
/// Outcome of a social or game service call: success, the error when it failed, and any payload.
/// </summary>
public class Result
{
	public string error;

	public string payload;

	public bool Succeeded
	{
		get { return string.IsNullOrEmpty(error); }
	}
}
