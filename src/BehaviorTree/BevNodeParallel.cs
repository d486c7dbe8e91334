/*
 * Ticks all children on each pass and finishes according to me_FinishCondition. Under OR, the
 * first child to stop Executing ends the node; under AND, it ends once every child has stopped.
 * mab_ChildNodeStatus holds each child's last status by index. Stopped children are neither ticked
 * nor evaluated again until the statuses are reset to Executing, either on finish or in
 * Transition.
 */
namespace BehaviorTree
{
	public class BevNodeParallel : BevNode
	{
		public BevNodeParallel(BevNode _o_ParentNode)
			:this(_o_ParentNode, null)
		{
		}

		public BevNodeParallel(BevNode _o_ParentNode, BevNodePrecondition _o_NodePrecondition)
			:base(_o_ParentNode, _o_NodePrecondition)
		{
			// OR stays the condition until SetFinishCondition is called.
			me_FinishCondition = E_ParallelFinishCondition.k_PFC_OR;
			for (int i = 0; i < k_BLimited_MaxChildNodeCnt; ++i)
			{
				mab_ChildNodeStatus[i] = BevRunningStatus.k_BRS_Executing;
			}
		}

		public void SetFinishCondition(E_ParallelFinishCondition _e_Condition)
		{
			me_FinishCondition = _e_Condition;
		}

		protected override bool _DoEvaluate(object input)
		{
			for (int i = 0; i < mul_ChildNodeCount; ++i)
			{
				BevNode _o_ChildNode = mao_ChildNodeList[i];
				// Only children still Executing must pass; a child that has already stopped is
				// skipped, so it cannot fail the parallel.
				if ((mab_ChildNodeStatus[i] == BevRunningStatus.k_BRS_Executing) && 
					(!_o_ChildNode.Evaluate(input)))
				{
					return false;
				}
			}

			return true;
		}

		protected override void _DoTransition(object input)
		{
			for (int i = 0; i < k_BLimited_MaxChildNodeCnt; ++i)
			{
				mab_ChildNodeStatus[i] = BevRunningStatus.k_BRS_Executing;
			}

			for (int i = 0; i < mul_ChildNodeCount; ++i)
			{
				BevNode _o_ChildNode = mao_ChildNodeList[i];
				_o_ChildNode.Transition(input);
			}
		}

		protected override BevRunningStatus _DoTick(object input, object output)
		{
			int ui_FinishCount = 0;

			for (int i = 0; i < mul_ChildNodeCount; ++i)
			{
				BevNode _o_ChildNode = mao_ChildNodeList[i];
				if (me_FinishCondition == E_ParallelFinishCondition.k_PFC_OR)
				{
					if (mab_ChildNodeStatus[i] == BevRunningStatus.k_BRS_Executing) 
					{
						mab_ChildNodeStatus[i] = _o_ChildNode.Tick(input, output);
					}

					// Any status other than Executing counts as done, so under OR the children
					// after this one are not ticked on this pass.
					if (mab_ChildNodeStatus[i] != BevRunningStatus.k_BRS_Executing)
					{
						for (int j = 0; j < k_BLimited_MaxChildNodeCnt; ++j)
						{
							mab_ChildNodeStatus[j] = BevRunningStatus.k_BRS_Executing;
						}
						return BevRunningStatus.k_BRS_Finish;
					}
				}
				else if (me_FinishCondition == E_ParallelFinishCondition.k_PFC_AND)
				{
					if (mab_ChildNodeStatus[i] == BevRunningStatus.k_BRS_Executing)
					{
						mab_ChildNodeStatus[i] = _o_ChildNode.Tick(input, output);
					}

					if (mab_ChildNodeStatus[i] != BevRunningStatus.k_BRS_Executing)
					{
						++ui_FinishCount;
					}
				}
			}
			
			// the condition is and so each child node ticked finished
			if (ui_FinishCount == mul_ChildNodeCount)
			{
				// Under OR the count stays 0, so this branch is reached only with no children.
				// Then 0 equals mul_ChildNodeCount and the node finishes on its first tick.
				for (int i = 0; i < k_BLimited_MaxChildNodeCnt; ++i)
				{
					mab_ChildNodeStatus[i] = BevRunningStatus.k_BRS_Executing;
				}
				return BevRunningStatus.k_BRS_Finish;
			}

			return BevRunningStatus.k_BRS_Executing;
		}

		private E_ParallelFinishCondition	me_FinishCondition;
		private BevRunningStatus[]		mab_ChildNodeStatus = new BevRunningStatus[k_BLimited_MaxChildNodeCnt];
	}
}
