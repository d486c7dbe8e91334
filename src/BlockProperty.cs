/// <summary>
/// Physics flags of a block type: whether entities collide with it and whether a tap ray can hit it.
/// </summary>
public class BlockProperty
{
	public bool isCollideWithEntity;

	public bool canRayCheck;

	public BlockProperty(bool isCollideWithEntity, bool canRayCheck)
	{
		this.isCollideWithEntity = isCollideWithEntity;
		this.canRayCheck = canRayCheck;
	}
}
