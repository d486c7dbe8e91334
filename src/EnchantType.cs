/// <summary>
/// Enchantment kinds: None, Fire, Ice or Arcana, numbered from 0.
/// </summary>
public enum EnchantType {
	None,
	Fire,
	Ice,
	Arcana
}
