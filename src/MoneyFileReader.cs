using System.Collections.Generic;

/// <summary>
/// Reads the Money table ("itemID price"): what the shop pays for one of an item.
/// </summary>
public static class MoneyFileReader
{
	/// <summary>
	/// False when the table is missing.
	/// </summary>
	public static bool SetConsumableMoney()
	{
		List<string> lines = DataReader.ReadLines("Money");
		if (lines == null)
		{
			return false;
		}
		Item.priceList = new int[1024];
		foreach (string line in lines)
		{
			string[] f = DataReader.Split(line);
			Item.priceList[int.Parse(f[0])] = int.Parse(f[1]);
		}
		return true;
	}
}
