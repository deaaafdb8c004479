/// <summary>
/// Decides which messages are logged: each type of message has a verbosity, and a message is
/// logged when its own verbosity is within it.
/// </summary>
public static class Log
{
	public enum Type
	{
		Server,
		Ui
	}

	/// <summary>
	/// From the fewest messages to the most.
	/// </summary>
	public enum Verbosity
	{
		Error,
		Warning,
		Info,
		Entry
	}

	private static readonly Verbosity[] _verbosity =
	{
		Verbosity.Warning,	// Server
		Verbosity.Warning	// Ui
	};

	public static bool Validate(Type type, Verbosity verbosity)
	{
		return verbosity <= _verbosity[(int)type];
	}
}
