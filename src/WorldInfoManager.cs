using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The saved worlds, listed in Worlds.txt under Application.persistentDataPath ("id name" lines).
/// </summary>
public static class WorldInfoManager
{
	public static List<WorldInfo> worldInfoList = new List<WorldInfo>();

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "Worlds.txt"); }
	}

	public static void Init()
	{
		worldInfoList = new List<WorldInfo>();
		string path = FilePath;
		if (!File.Exists(path))
		{
			return;
		}
		foreach (string line in File.ReadAllLines(path))
		{
			string[] f = line.Trim().Split(new char[] { ' ' }, 2);
			if (f.Length == 2)
			{
				WorldInfo info = new WorldInfo();
				info.id = int.Parse(f[0]);
				info.name = new StringBuilder(f[1]);
				worldInfoList.Add(info);
			}
		}
	}

	/// <summary>
	/// Adds a world with the next id after the last one and writes the list.
	/// </summary>
	public static WorldInfo AddWorld(string name)
	{
		WorldInfo info = new WorldInfo();
		info.id = worldInfoList.Count == 0 ? 0 : worldInfoList[worldInfoList.Count - 1].id + 1;
		info.name = new StringBuilder(name);
		worldInfoList.Add(info);
		StringBuilder text = new StringBuilder();
		foreach (WorldInfo world in worldInfoList)
		{
			text.Append(world.id).Append(' ').Append(world.name).Append('\n');
		}
		File.WriteAllText(FilePath, text.ToString());
		return info;
	}
}
