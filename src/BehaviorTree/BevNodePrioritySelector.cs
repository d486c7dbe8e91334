/*
 * Selection is split over two calls. _DoEvaluate records the first passing child in
 * mui_CurrentSelectIndex, and _DoTick runs it, with mui_LastSelectIndex naming the child that is
 * running. When the choice changes, the old child gets Transition so it can exit before the new
 * one ticks. When a child finishes, the running index is cleared.
 */
namespace BehaviorTree
{
	/// <summary>
	/// Runs the first child, in the order they were added, whose Evaluate passes.
	/// </summary>
	public class BevNodePrioritySelector : BevNode
	{
		public BevNodePrioritySelector(BevNode _o_ParentNode)
			:this(_o_ParentNode, null)
		{
		}

		public BevNodePrioritySelector(BevNode _o_ParentNode, BevNodePrecondition _o_NodePrecondition)
			:base(_o_ParentNode, _o_NodePrecondition)
		{
			mui_CurrentSelectIndex = k_BLimited_InvalidChildNodeIndex;
			mui_LastSelectIndex = k_BLimited_InvalidChildNodeIndex;
		}

		protected override bool _DoEvaluate(object input)
		{
			// Cleared first so that a failing evaluation leaves no stale choice behind.
			mui_CurrentSelectIndex = k_BLimited_InvalidChildNodeIndex;
			for (int i = 0; i < mul_ChildNodeCount; ++i)
			{
				BevNode node = mao_ChildNodeList[i];
				// Children after the first one that passes are not evaluated this round. Their
				// evaluation side effects, such as AnimalBehavior_MoveToTarget clearing hatred,
				// happen only when every earlier child fails.
				if (node.Evaluate(input))
				{
					mui_CurrentSelectIndex = i;
					return true;
				}
			}

			return false;
		}

		protected override void _DoTransition(object input)
		{
			// Forwarded so the running child exits as well. Afterwards no child counts as running.
			if (_bCheckIndex(mui_LastSelectIndex))
			{
				BevNode node = mao_ChildNodeList[mui_LastSelectIndex];
				node.Transition(input);
			}

			mui_LastSelectIndex = k_BLimited_InvalidChildNodeIndex;
		}

		protected override BevRunningStatus _DoTick(object input, object output)
		{
			BevRunningStatus result = BevRunningStatus.k_BRS_Finish;

			// A new choice interrupts the child that ran before it.
			if (_bCheckIndex(mui_CurrentSelectIndex))
			{
				// Example: last is 1 (wander) and current is 0 (panic). Child 1 gets Transition
				// and exits, then child 0 enters and executes on this same tick.
				if (mui_CurrentSelectIndex != mui_LastSelectIndex)
				{
					if (_bCheckIndex(mui_LastSelectIndex))
					{
						BevNode lastNode = mao_ChildNodeList[mui_LastSelectIndex];
						lastNode.Transition(input);
					}
					mui_LastSelectIndex = mui_CurrentSelectIndex;
				}
			}

			if (_bCheckIndex(mui_LastSelectIndex))
			{
				BevNode node = mao_ChildNodeList[mui_LastSelectIndex];
				result = node.Tick(input, output);
				if (result == BevRunningStatus.k_BRS_Finish)
				{
					// A finished child no longer counts as running, so a later switch does not
					// send it Transition.
					mui_LastSelectIndex = k_BLimited_InvalidChildNodeIndex;
				}
			}

			return result;
		}

		protected int mui_CurrentSelectIndex;
		protected int mui_LastSelectIndex;
	}
}
