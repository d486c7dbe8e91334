/*
 * Builds a sprite-name table indexed by item id from textureIDEntrys on Awake. Ids must lie from 0
 * to 1023, and unlisted ids stay null.
 */
using UnityEngine;

public class UIItemIconFactory : MonoInstance<UIItemIconFactory>
{
	private new void Awake()
	{
		base.Awake();
		this.spriteNames = new string[1024];
		for (int i = 0; i < this.textureIDEntrys.Length; i++)
		{
			this.spriteNames[this.textureIDEntrys[i].id] = this.textureIDEntrys[i].spriteName;
		}
	}

	public TextureIDEntry[] textureIDEntrys;

	public string[] spriteNames;
}
