/*
 * Runs its children one after another and keeps the active child's index in mui_CurrentNodeIndex
 * across ticks. Evaluate checks only the active child. Tick reports Executing until the last child
 * finishes. Transition, or any negative status, resets the index so the sequence restarts from
 * child 0.
 */
namespace BehaviorTree
{
	public class BevNodeSequence : BevNode
	{
		public BevNodeSequence(BevNode _o_ParentNode)
			:this(_o_ParentNode, null)
		{
		}

		public BevNodeSequence(BevNode _o_ParentNode, BevNodePrecondition _o_NodePrecondition)
			:base(_o_ParentNode, _o_NodePrecondition)
		{
			// k_BLimited_InvalidChildNodeIndex means no child is active. Evaluate then checks child 0, and Tick starts from it.
			mui_CurrentNodeIndex = k_BLimited_InvalidChildNodeIndex;
		}

		protected override bool _DoEvaluate(object input)
		{
			// Only the active child's precondition is checked here; children after it are not
			// consulted.
			int index = (k_BLimited_InvalidChildNodeIndex == mui_CurrentNodeIndex) ? 
				0 : mui_CurrentNodeIndex;
			if (_bCheckIndex(index))
			{
				BevNode _o_Node = mao_ChildNodeList[index];
				if (_o_Node.Evaluate(input))
				{
					return true;
				}
			}

			return false;
		}

		protected override void _DoTransition(object input)
		{
			if (_bCheckIndex(mui_CurrentNodeIndex))
			{
				BevNode _o_Node = mao_ChildNodeList[mui_CurrentNodeIndex];
				_o_Node.Transition(input);
			}

			mui_CurrentNodeIndex = k_BLimited_InvalidChildNodeIndex;
		}

		protected override BevRunningStatus _DoTick(object input, object output)
		{
			BevRunningStatus result = BevRunningStatus.k_BRS_Finish;

			if (k_BLimited_InvalidChildNodeIndex == mui_CurrentNodeIndex)
			{
				mui_CurrentNodeIndex = 0;
			}

			BevNode _o_Node = mao_ChildNodeList[mui_CurrentNodeIndex];
			result = _o_Node.Tick(input, output);
			if (result == BevRunningStatus.k_BRS_Finish)
			{
				// Example with three children: when child 0 finishes the index moves to 1 and
				// Executing is reported, and the same happens for child 1. When child 2 finishes
				// the index reaches 3, which equals mul_ChildNodeCount, so Finish is let through.
				++mui_CurrentNodeIndex;
				// After the last child finishes, the marker goes back to k_BLimited_InvalidChildNodeIndex, so the next run
				// starts from child 0.
				if (mui_CurrentNodeIndex == mul_ChildNodeCount)
				{
					mui_CurrentNodeIndex = k_BLimited_InvalidChildNodeIndex;
				}
				else
				{
					result = BevRunningStatus.k_BRS_Executing;
				}
			}

			if (result < 0)
			{
				mui_CurrentNodeIndex = k_BLimited_InvalidChildNodeIndex;
			}
			return result;
		}

		private int mui_CurrentNodeIndex;
	}
}
