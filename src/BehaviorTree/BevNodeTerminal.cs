/*
 * Lifecycle for leaf nodes. me_Status goes Ready, Running, Finish and back to Ready inside
 * _DoTick. mb_NeedExit pairs every _DoEnter with exactly one _DoExit, whether the end comes from
 * _DoExecute or from _DoTransition. Subclasses override only the three hooks.
 */
namespace BehaviorTree
{
	/// <summary>
	/// Leaf node: Enter on its first tick, Execute every tick, and Exit once Execute stops
	/// reporting Executing or a transition interrupts it.
	/// </summary>
	public class BevNodeTerminal : BevNode
	{
		private enum E_TerminalNodeStatus
		{
			k_TNS_Ready = 1,
			k_TNS_Running,
			k_TNS_Finish,
		}

		public BevNodeTerminal(BevNode _o_ParentNode)
			:this(_o_ParentNode, null)
		{
		}

		public BevNodeTerminal(BevNode _o_ParentNode, BevNodePrecondition _o_NodePrecondition)
			:base(_o_ParentNode, _o_NodePrecondition)
		{
			me_Status = E_TerminalNodeStatus.k_TNS_Ready;
			mb_NeedExit = false;
		}

		protected override void _DoTransition(object input)
		{
			if (mb_NeedExit)
			{
				// An interrupted node receives k_BRS_ERROR_Transition as the exit id instead of
				// its own last status.
				_DoExit(input, BevRunningStatus.k_BRS_ERROR_Transition);
			}

			SetActiveNode(null);
			me_Status = E_TerminalNodeStatus.k_TNS_Ready;
			mb_NeedExit = false;
		}

		protected override BevRunningStatus _DoTick(object input, object output)
		{
			BevRunningStatus result = BevRunningStatus.k_BRS_Finish;

			// Enter and the first Execute run in the same tick. A node whose Execute returns
			// Finish at once therefore enters and exits within one call, as the default _DoExecute
			// does.
			if (me_Status == E_TerminalNodeStatus.k_TNS_Ready)
			{
				_DoEnter(input);
				mb_NeedExit = true;
				me_Status = E_TerminalNodeStatus.k_TNS_Running;
				SetActiveNode(this);
			}

			if (me_Status == E_TerminalNodeStatus.k_TNS_Running)
			{
				result = _DoExecute(input, output);
				SetActiveNode(this);
				// Any status other than Executing ends the run, error codes included.
				if (result != BevRunningStatus.k_BRS_Executing)
				{
					me_Status = E_TerminalNodeStatus.k_TNS_Finish;
				}
			}

			if (me_Status == E_TerminalNodeStatus.k_TNS_Finish)
			{
				// Stops a second exit, and a node that never entered gets no exit.
				if (mb_NeedExit)
				{
					_DoExit(input, result);
				}

				me_Status = E_TerminalNodeStatus.k_TNS_Ready;
				mb_NeedExit = false;
				SetActiveNode(null);
			}

			return result;
		}

		protected virtual void _DoEnter(object input)
		{
		}

		protected virtual BevRunningStatus _DoExecute(object input, object output)
		{
			return BevRunningStatus.k_BRS_Finish;
		}

		protected virtual void _DoExit(object input, BevRunningStatus _ui_ExitID)
		{
		}

		private E_TerminalNodeStatus me_Status;
		private bool mb_NeedExit;
	}
}
