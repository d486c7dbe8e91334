/*
 * Swaps the materials on a character's body-part renderers and shows or hides the armour drawn
 * over them by equipment tier. ChangeMaterial turns the item material into an index into the
 * parallel material arrays and passes it to one per-part method, which applies it to every
 * renderer listed for that part.
 */
using UnityEngine;

public class EquipMaterialController : MonoBehaviour {

	public Renderer[] headRenderer;
	public Renderer[] bodyRenderer;
	public Renderer[] legRenderer;
	public Renderer[] footRenderer;
	public Renderer[] handRenderer;
	
	public Renderer[] helmetRenderer;
	public Renderer[] helmetExtraRenderer;
	public Renderer[] chestplateRenderer;
	public Renderer[] chestplateExtraRenderer;
	public Renderer[] legginsRenderer;
	public Renderer[] shoesRenderer;
	public Material[] mainMaterial;
	public Material[] equipMaterial;
	public Material[] equipExtraMaterial;
	public Renderer[] mainHandRenderer;
	public Material[] handMaterial;
	public void ChangeMaterial(int index, ItemMaterial equipMaterial)
	{
		// Values up to 5 all give index 0, the bare state; above that each step moves one entry
		// along, so 7 gives 2. Every material array must hold more entries than that index.
		int equipIndex = Mathf.Max(0,(int)equipMaterial-5);
		// Slot 0 is head, 1 body, 2 legs and 3 hands; any other slot changes nothing.
		if (index == 0) {
						ChangeHead (equipIndex);
				} else if (index == 1) {
						ChangeBody (equipIndex);
				} else if (index == 2) {
						ChangeLeg (equipIndex);
				} else if (index == 3) {
						ChangeHand (equipIndex);
				}
	}
	private void ChangeHead(int index)
	{
		foreach (Renderer r in headRenderer) {
						r.material = mainMaterial[index];		
				}
		foreach (Renderer r in helmetRenderer) {
						r.material = equipMaterial[index];	
						// Armour shows from index 1 upward, while the extra layer below needs
						// index 2 or more.
						r.enabled = index > 0;	
				}
		foreach (Renderer r in helmetExtraRenderer) {
			r.enabled = index > 1;
			r.material = this.equipExtraMaterial[index];	
		}
	}
	private void ChangeBody(int index)
	{
		foreach (Renderer r in bodyRenderer) {
						r.material = mainMaterial[index];		
				}
		foreach (Renderer r in chestplateRenderer) {
			r.material = equipMaterial[index];	
			r.enabled = index > 0;	
		}
		foreach (Renderer r in chestplateExtraRenderer) {
			r.enabled = index > 1;
			r.material = this.equipExtraMaterial[index];	
		}
	}
	private void ChangeLeg(int index)
	{
		foreach (Renderer r in legRenderer) {
						r.material = mainMaterial[index];		
				}
		foreach (Renderer r in legginsRenderer) {
			r.material = equipMaterial[index];	
			r.enabled = index > 0;	
		}
		foreach (Renderer r in footRenderer) {
			r.material = mainMaterial[index];	
		}
		foreach (Renderer r in shoesRenderer) {
			r.enabled = index > 0;	
			r.material = equipMaterial[index];	
		}
	}
	private void ChangeHand(int index)
	{
		foreach (Renderer r in handRenderer) {
						r.material = mainMaterial[index];		
				}
		// Hands have no armour renderers to toggle; they only take the hand material.
		foreach (Renderer r in mainHandRenderer) {
			r.material = handMaterial[index];	
		}
	}
}
