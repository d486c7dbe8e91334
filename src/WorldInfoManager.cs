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

	public static void Init()
	{
		worldInfoList = new List<WorldInfo>();
		string path = Path.Combine(Application.persistentDataPath, "Worlds.txt");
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
}
