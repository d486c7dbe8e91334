using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One recipe of the crafting tab or the oven: the product's icon and count and what it takes.
/// Its button child carries the select event.
/// </summary>
public class NewUIItemCraftEntry : MonoBehaviour
{
    public UISprite imgBt;

    public UILabel txtNum;

    public UILabel txtMaterial;

    public int compoundID;

    public void SetCompound(CompundTable.Recipe recipe)
    {
        this.compoundID = recipe.id;
        this.imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[recipe.productID];
        this.txtNum.text = recipe.productCount.ToString();
        StringBuilder materials = new StringBuilder();
        for (int i = 0; i < recipe.materialIDs.Length; i++)
        {
            materials.Append(i > 0 ? " " : "").Append(MonoInstance<UIItemIconFactory>.instance.spriteNames[recipe.materialIDs[i]]).Append('x').Append(recipe.materialCounts[i]);
        }
        this.txtMaterial.text = materials.ToString();
    }

    public void SetDepthUp()
    {
        this.imgBt.depth += NewUIItemPackageEntry.DEPTH_UP;
    }

    public void ResetDepth()
    {
        this.imgBt.depth -= NewUIItemPackageEntry.DEPTH_UP;
    }

    /// <summary>
    /// Copies prefab under parent once for each recipe of the oven (inOven) or of the bag, in
    /// rows of five.
    /// </summary>
    public static List<NewUIItemCraftEntry> InstanceEntrys(GameObject prefab, GameObject parent, bool inOven, Vector2 offset)
    {
        List<NewUIItemCraftEntry> entrys = new List<NewUIItemCraftEntry>();
        foreach (CompundTable.Recipe recipe in CompundTable.recipeList)
        {
            if (recipe.inOven == inOven)
            {
                NewUIItemCraftEntry entry = NGUITools.AddChild(parent, prefab).GetComponent<NewUIItemCraftEntry>();
                entry.gameObject.name = "craft" + recipe.id;
                entry.transform.localPosition = new Vector3(entrys.Count % 5 * offset.x, entrys.Count / 5 * offset.y, 0f);
                entry.SetCompound(recipe);
                entrys.Add(entry);
            }
        }
        return entrys;
    }
}
