/*
 * Repeats its first child a fixed number of times, or forever when the count is kInfiniteLoop.
 * Evaluate gates on the passes left. Tick counts each Finish from the child and reports Executing
 * until the last pass. Transition, or a final Finish, sets the count back to 0 so the next run
 * starts over.
 */
namespace BehaviorTree
{
	public class BevNodeLoopSelector : BevNode
	{
		public const int kInfiniteLoop = -1;

		public BevNodeLoopSelector(BevNode _o_ParentNode, int _i_LoopCnt = kInfiniteLoop, bool _b_IgnoreChildPrecondition = false)
			: this(_o_ParentNode, null, _i_LoopCnt, _b_IgnoreChildPrecondition)
		{
		}

		public BevNodeLoopSelector(BevNode _o_ParentNode, BevNodePrecondition _o_NodePrecondition, 
			int _i_LoopCnt, bool _b_IgnoreChildPrecondition)
			:base(_o_ParentNode, _o_NodePrecondition)
		{
			mb_IgnoreChildPrecondition = _b_IgnoreChildPrecondition;

			mi_LoopCount	= _i_LoopCnt;
			mi_CurrentCount = 0;
		}

		protected override bool _DoEvaluate(object input)
		{
			// A count of 0, or any negative count other than kInfiniteLoop, makes this false from
			// the start, so the node never runs.
			bool run = (mi_LoopCount == kInfiniteLoop) ||
				(mi_CurrentCount < mi_LoopCount);
			if (!run)
			{
				return false;
			}

			if (_bCheckIndex(0))
			{
				// Once a pass has completed and mb_IgnoreChildPrecondition is set, the child's own
				// Evaluate is skipped, so later passes run even if the child's precondition would
				// now fail.
				if (mb_IgnoreChildPrecondition && (mi_CurrentCount > 0))
				{
					return true;
				}

				BevNode node = mao_ChildNodeList[0];
				if (node.Evaluate(input))
				{
					return true;
				}
			}

			return false;
		}

		protected override void _DoTransition(object input)
		{
			if (_bCheckIndex(0))
			{
				BevNode node = mao_ChildNodeList[0];
				node.Transition(input);
			}

			mi_CurrentCount = 0;
		}

		protected override BevRunningStatus _DoTick(object input, object output)
		{
			BevRunningStatus result = BevRunningStatus.k_BRS_Finish;

			if (_bCheckIndex(0))
			{
				BevNode node = mao_ChildNodeList[0];
				result = node.Tick(input, output);

				if (result == BevRunningStatus.k_BRS_Finish)
				{
					// Example with mi_LoopCount 3: the first and second Finish raise the count to
					// 1 and 2 and report Executing. The third raises it to 3, stays Finish, and
					// the reset below sets it back to 0.
					if (mi_LoopCount != kInfiniteLoop)
					{
						++mi_CurrentCount;
						if (mi_CurrentCount < mi_LoopCount)
						{
							result = BevRunningStatus.k_BRS_Executing;
						}
					}
					else
					{
						result = BevRunningStatus.k_BRS_Executing;
					}
				}
			}

			// Finish also arrives here when _bCheckIndex rejects child 0, so a loop without a
			// child ends on its first tick.
			if (result == BevRunningStatus.k_BRS_Finish)
			{
				mi_CurrentCount = 0;
			}

			return result;
		}

		private bool			mb_IgnoreChildPrecondition;
		private int				mi_LoopCount;
		private int				mi_CurrentCount;
	}
}
