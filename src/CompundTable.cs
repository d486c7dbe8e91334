using System.Collections.Generic;

/// <summary>
/// The recipe table, read from Resources/Recipes: "id productID count inOven material:count ...";
/// inOven 1 marks the recipes of the oven, the others are crafted from the bag.
/// </summary>
public static class CompundTable
{
	public class Recipe
	{
		public int id;
		public int productID;
		public int productCount;
		public bool inOven;
		public int[] materialIDs;
		public int[] materialCounts;
	}

	public static List<Recipe> recipeList = new List<Recipe>();

	/// <summary>
	/// False when the table is missing.
	/// </summary>
	public static bool Init()
	{
		List<string> lines = DataReader.ReadLines("Recipes");
		if (lines == null)
		{
			return false;
		}
		recipeList = new List<Recipe>();
		foreach (string line in lines)
		{
			string[] f = DataReader.Split(line);
			Recipe recipe = new Recipe();
			recipe.id = int.Parse(f[0]);
			recipe.productID = int.Parse(f[1]);
			recipe.productCount = int.Parse(f[2]);
			recipe.inOven = f[3] == "1";
			recipe.materialIDs = new int[f.Length - 4];
			recipe.materialCounts = new int[f.Length - 4];
			for (int i = 4; i < f.Length; i++)
			{
				string[] pair = f[i].Split(':');
				recipe.materialIDs[i - 4] = int.Parse(pair[0]);
				recipe.materialCounts[i - 4] = int.Parse(pair[1]);
			}
			recipeList.Add(recipe);
		}
		return true;
	}

	/// <summary>
	/// The recipe with that id, or null.
	/// </summary>
	public static Recipe GetRecipe(int id)
	{
		return recipeList.Find(recipe => recipe.id == id);
	}
}
