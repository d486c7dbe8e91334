/// <summary>
/// Digging conversion options: None, Air, still water, still lava.
/// </summary>
public enum DiggingConvertType {
	None,
	Air,
	WaterStill,
	LavaStill
}
