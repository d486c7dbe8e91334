/*
 * Debug switches and values: creative mode, coins and gems, level, and jump label and toggle.
 */
using UnityEngine;

public class _Debug : MonoInstance<_Debug> {
	
	public bool setCreatMode;
	
	public bool setMoney;
	public int coins;
	public int gems;
	
	public bool setLevel;
	public int level;
	
	public UILabel txtJump;
	
	public bool continousJump;

}
