using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Reads and writes the game's data as JSON text, and files under Application.persistentDataPath.
/// Types marked [Serializable] are written by their fields, as Unity serializes them; other types by
/// their public members.
/// </summary>
public static class FileIO
{
	private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings {
		ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false },
		ObjectCreationHandling = ObjectCreationHandling.Replace
	};

	public static string Serialize(object data)
	{
		return JsonConvert.SerializeObject(data, _settings);
	}

	public static T Deserialize<T>(string data)
	{
		return JsonConvert.DeserializeObject<T>(data, _settings);
	}

	public static T Deserialize<T>(byte[] data)
	{
		return Deserialize<T>(data, false);
	}

	/// <summary>
	/// Reads JSON bytes. False: UTF-8 as FileIO writes it. True (isResource): bytes of a file shipped
	/// with the build (a TextAsset), whose encoding is taken from its byte order mark, UTF-8 without
	/// one; the mark itself is dropped.
	/// </summary>
	public static T Deserialize<T>(byte[] data, bool isResource)
	{
		if (!isResource)
			return Deserialize<T>(Encoding.UTF8.GetString(data));

		using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
		{
			return Deserialize<T>(reader.ReadToEnd());
		}
	}

	public static void WriteToDisk(string data, string fileName)
	{
		WriteToDisk(Encoding.UTF8.GetBytes(data), fileName);
	}

	public static void WriteToDisk(byte[] data, string fileName)
	{
		var path = FilePath(fileName, null);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, data);
	}

	/// <summary>
	/// T is string (the file as UTF-8 text) or byte[] (the raw file).
	/// </summary>
	public static T ReadFromDisk<T>(string fileName)
	{
		var bytes = File.ReadAllBytes(FilePath(fileName, null));
		if (typeof(T) == typeof(string))
			return (T)(object)Encoding.UTF8.GetString(bytes);
		return (T)(object)bytes;
	}

	/// <summary>
	/// Looks in the persistent data folder, or in the given folder; an empty folder means the
	/// working directory.
	/// </summary>
	public static bool FileExists(string fileName, string folder = null)
	{
		return File.Exists(FilePath(fileName, folder));
	}

	private static string FilePath(string fileName, string folder)
	{
		return Path.Combine(folder ?? Application.persistentDataPath, fileName);
	}
}
