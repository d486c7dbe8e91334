/// <summary>
/// Turns items of a package into other items (crafting) by CompundTable's recipes; the ovens take
/// their materials and give their products through it too.
/// </summary>
public class ItemConverter
{
	public ItemPackage itemPackage;

	public ItemConverter(ItemPackage itemPackage)
	{
		this.itemPackage = itemPackage;
	}

	public bool HasMaterials(CompundTable.Recipe recipe)
	{
		for (int i = 0; i < recipe.materialIDs.Length; i++)
		{
			if (this.itemPackage.GetItemCount(recipe.materialIDs[i]) < recipe.materialCounts[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The recipe is made (crafting) or queued (an oven): its materials leave the package, and the
	/// tutorial learns of it.
	/// </summary>
	public void TakeMaterials(CompundTable.Recipe recipe)
	{
		for (int i = 0; i < recipe.materialIDs.Length; i++)
		{
			this.itemPackage.RemoveItem(recipe.materialIDs[i], recipe.materialCounts[i]);
		}
		if (MonoInstance<World>.instance.isTutorial)
		{
			MonoInstance<TutorialManager>.instance.InsertCompound(recipe.id);
		}
	}

	/// <summary>
	/// Puts the recipe's product in the package (tools at full durability) and counts it for the
	/// achievements; false, with nothing added, when it does not fit.
	/// </summary>
	public bool AddProduct(CompundTable.Recipe recipe)
	{
		if (this.itemPackage.CheckPackageCapacityForAddItem(recipe.productID, recipe.productCount) > 0)
		{
			return false;
		}
		ItemToolProperty tool = Item.GetItemProperty(recipe.productID) as ItemToolProperty;
		this.itemPackage.AddItem(recipe.productID, recipe.productCount, tool != null ? tool.durability : -1);
		GlobalData.achievementManager.AddCraftItemCount(recipe.productID, recipe.productCount);
		return true;
	}

	/// <summary>
	/// Crafts the recipe from the package: false when a material is missing or the product does
	/// not fit, and then nothing is taken.
	/// </summary>
	public bool Compound(CompundTable.Recipe recipe)
	{
		if (recipe == null || !this.HasMaterials(recipe) || this.itemPackage.CheckPackageCapacityForAddItem(recipe.productID, recipe.productCount) > 0)
		{
			return false;
		}
		this.TakeMaterials(recipe);
		return this.AddProduct(recipe);
	}
}
