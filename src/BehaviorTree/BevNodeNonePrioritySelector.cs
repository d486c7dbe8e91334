/*
 * Keeps the currently selected child while that child still passes Evaluate, and only otherwise
 * falls back to the inherited evaluation in base._DoEvaluate.
 */
namespace BehaviorTree
{
	public class BevNodeNonePrioritySelector : BevNodePrioritySelector
	{
		public BevNodeNonePrioritySelector(BevNode _o_ParentNode, BevNodePrecondition _o_NodePrecondition)
			:base(_o_ParentNode, _o_NodePrecondition)
		{
		}

		protected override bool _DoEvaluate(object input)
		{
			if (_bCheckIndex(mui_CurrentSelectIndex))
			{
				BevNode curNode = mao_ChildNodeList[mui_CurrentSelectIndex];
				if (curNode.Evaluate(input))
				{
					return true;
				}
			}

			return base._DoEvaluate(input);
		}
	}
}
