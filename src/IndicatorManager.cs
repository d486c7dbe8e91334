/*
 * Keeps one Indicator per Type, indexed by the enum's integer value, so indicatorList must follow
 * the order Green, Red, Yellow, Blue. Register activates, places and shows a marker. Show, hide
 * and reset act only on active markers. GetNbtCompound saves every slot to an NBT list, and
 * SetNbtCompound restores the active ones through Register.
 */
using UnityEngine;

public class IndicatorManager : MonoInstance<IndicatorManager>
{
	public enum Type
	{
		Green,
		Red,
		Yellow,
		Blue
	}
	
	public Compass compass;
	public Indicator[] indicatorList;
	
	public void Register(IndicatorManager.Type type, Vector2 position)
	{
		// This overload records the marker under the world's current centerAxis.
		Register(type, position, new Vector2i(MonoInstance<World>.instance.centerAxis.x, MonoInstance<World>.instance.centerAxis.z));
	}
	
	public void Register(IndicatorManager.Type type, Vector2 position, Vector2i centerAxis)
	{
		if(type == IndicatorManager.Type.Green) {
			// The spawn point is the local position plus the axis, with position.y mapping to z.
			// For example, position (3,4) with axis (16,32) gives spawn x=19, z=36.
			MonoInstance<World>.instance.worldPlayerSpawnPosition.x = position.x + centerAxis.x;
			MonoInstance<World>.instance.worldPlayerSpawnPosition.z = position.y + centerAxis.z;
		}
		int index = (int)type;
		indicatorList[index].isActived = true;
		indicatorList[index].SetPosition(position, centerAxis);
		// The marker is set to auto-hide only when global indicator display is off.
		indicatorList[index].Show(!GlobalData.showIndicator);
	}
	
	public void ResetPositionByCenterAxis()
	{
		for(int i = 0 ; i < indicatorList.Length ; i++) {
			if(indicatorList[i].isActived)
				indicatorList[i].ResetPosition();
		}
	}
	
	public void ShowIndicator()
	{
		for(int i = 0 ; i < indicatorList.Length ; i++) {
			if(indicatorList[i].isActived)
				indicatorList[i].Show(false);
		}
	}
	
	public void HideIndicator()
	{
		for(int i = 0 ; i < indicatorList.Length ; i++) {
			if(indicatorList[i].isActived)
				indicatorList[i].Hide();
		}
	}
	
	public void ShowCompass()
	{
		compass.Show();
	}
	
	public void HideCompass()
	{
		compass.Hide();
	}
	
	public LibNbt.Tags.NbtList GetNbtCompound()
	{
		// Inactive slots are written too, so each list entry stays at its slot's index.
		LibNbt.Tags.NbtList nbtList = new LibNbt.Tags.NbtList("indicator", new LibNbt.Tags.NbtCompound[0], LibNbt.Tags.NbtTagType.TAG_Compound);
		for(int i = 0 ; i < indicatorList.Length ; i++) {
			LibNbt.Tags.NbtCompound nbtCompound = new LibNbt.Tags.NbtCompound();
			nbtCompound.Tags.Add(new LibNbt.Tags.NbtInt("active", (indicatorList[i].isActived ? 1 : 0)));
			nbtCompound.Tags.Add(new LibNbt.Tags.NbtFloat("x", indicatorList[i].position.x));
			nbtCompound.Tags.Add(new LibNbt.Tags.NbtFloat("y", indicatorList[i].position.y));
			nbtCompound.Tags.Add(new LibNbt.Tags.NbtInt("cx", indicatorList[i].centerAxis.x));
			nbtCompound.Tags.Add(new LibNbt.Tags.NbtInt("cz", indicatorList[i].centerAxis.z));
			nbtList.Tags.Add(nbtCompound);
		}
		
		return nbtList;
	}
	
	public void SetNbtCompound(LibNbt.Tags.NbtList nbtIndicatorList)
	{
		// A saved list of a different length restores only the overlapping slots.
		int lenMin = Mathf.Min(nbtIndicatorList.Tags.Count, indicatorList.Length);
		for(int i = 0 ; i < lenMin ; i++) {
			LibNbt.Tags.NbtCompound nbtCompound = nbtIndicatorList.Get<LibNbt.Tags.NbtCompound>(i);
			if(nbtCompound.Get<LibNbt.Tags.NbtInt>("active").Value != 0) {
				Vector2 position = new Vector2(nbtCompound.Get<LibNbt.Tags.NbtFloat>("x").Value, nbtCompound.Get<LibNbt.Tags.NbtFloat>("y").Value);
				Vector2i centerAxis = Vector2i.Zero;
				// If reading cx or cz throws, centerAxis stays Vector2i.Zero.
				try {
					centerAxis = new Vector2i(nbtCompound.Get<LibNbt.Tags.NbtInt>("cx").Value, 
					                                                            nbtCompound.Get<LibNbt.Tags.NbtInt>("cz").Value);
				} catch {
				}
				// The slot index is cast back to a Type. Restoring Green also resets the spawn
				// position.
				Register((Type)i, position, centerAxis);
			}
		}
	}
}
