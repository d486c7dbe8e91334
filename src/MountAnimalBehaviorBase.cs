/*
 * Terminal behavior-tree node base that keeps the mount input data given to its constructor.
 */
using BehaviorTree;

public class MountAnimalBehaviorBase : BevNodeTerminal
{
	protected MountBevInputData bevInputData;

	public MountAnimalBehaviorBase(BevNode _o_ParentNode, MountBevInputData _bevInputData)
		: base(_o_ParentNode)
	{
		bevInputData = _bevInputData;
	}
}
