using System.Collections.Generic;

/// <summary>
/// The game's texts, read from the Strings table ("key=value" records). Keys starting with "tip_"
/// are the loading tips.
/// </summary>
public static class GlobalStringManager
{
	/// <summary>
	/// The loading tips, handed out in turn.
	/// </summary>
	public class TipList
	{
		public List<string> tips = new List<string>();

		private int index;

		public string Next
		{
			get
			{
				if (tips.Count == 0)
				{
					return string.Empty;
				}
				index %= tips.Count;
				return tips[index++];
			}
		}
	}

	public static Dictionary<string, string> dict = new Dictionary<string, string>();

	public static TipList tips = new TipList();

	/// <summary>
	/// False when the table is missing.
	/// </summary>
	public static bool Initialize()
	{
		List<string> lines = DataReader.ReadLines("Strings");
		if (lines == null)
		{
			return false;
		}
		dict = new Dictionary<string, string>();
		tips = new TipList();
		foreach (string line in lines)
		{
			int split = line.IndexOf('=');
			string key = line.Substring(0, split).Trim();
			string value = line.Substring(split + 1).Trim();
			dict[key] = value;
			if (key.StartsWith("tip_"))
			{
				tips.tips.Add(value);
			}
		}
		return true;
	}
}
