using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The build's version, read once from the VersionInfo resource that the build writes.
/// </summary>
public static class Version
{
	private const string _RESOURCE = "VersionInfo";

	private static VersionInfo _info;

	public static VersionInfo GetVersionInfo()
	{
		if (_info == null)
		{
			_info = JsonConvert.DeserializeObject<VersionInfo>(Resources.Load<TextAsset>(_RESOURCE).text);
		}

		return _info;
	}
}

public class VersionInfo
{
	/// <summary>
	/// "Production" for a store build.
	/// </summary>
	public string mode;

	/// <summary>
	/// Dotted release number, e.g. "1.4".
	/// </summary>
	public string version;

	public int buildNumber;

	/// <summary>
	/// When the build was made; a build newer than the cached bundles has them copied again.
	/// </summary>
	public string versionTime;
}
