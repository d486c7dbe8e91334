using LibNbt.Tags;

/// <summary>
/// The converters (ovens) placed in the world, saved with the tile entities.
/// </summary>
public class ItemConverterController
{
	public NbtCompound GetNbtData()
	{
		return new NbtCompound("converters");
	}

	public void SetNbtData(NbtCompound compound)
	{
	}
}
