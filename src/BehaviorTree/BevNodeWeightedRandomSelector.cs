/*
 * Picks one child at random, weighted by the value given when it was added, and runs it. The pick
 * is made in Evaluate only while mui_CurrentNodeIndex is invalid, and it is kept across Evaluate
 * and Tick calls. A child's Finish, a negative status or Transition clears the pick, so the next
 * Evaluate draws again.
 */
using UnityEngine;

namespace BehaviorTree
{
	public class BevNodeWeightedRandomSelector : BevNode
	{
		public BevNodeWeightedRandomSelector(BevNode _o_ParentNode)
			:this(_o_ParentNode, null)
		{
		}

		public BevNodeWeightedRandomSelector(BevNode _o_ParentNode, BevNodePrecondition _o_NodePrecondition)
			:base(_o_ParentNode, _o_NodePrecondition)
		{
			mui_CurrentNodeIndex = k_BLimited_InvalidChildNodeIndex;
		}

		public BevNodeWeightedRandomSelector AddChildNode(BevNode _o_ChildNode, float weight)
		{
			if (k_BLimited_MaxChildNodeCnt == mul_ChildNodeCount)
			{
				Debug.LogWarning("too much children");
				return null;
			}

			// The weight is stored at the slot numbered by the child count before the add, so
			// weightList[i] lines up with the child added when the count was i.
			weightList[mul_ChildNodeCount] = weight;
			AddChildNode(_o_ChildNode);

			return this;
		}

		protected override bool _DoEvaluate(object input)
		{
			if (mui_CurrentNodeIndex == k_BLimited_InvalidChildNodeIndex)
			{
				// Weights are divided by their sum, e.g. weights 1 and 3 become 0.25 and 0.75; if
				// every weight is 0, each entry is 0/0, which is NaN.
				float[] normalizedPercentageList = new float[mul_ChildNodeCount];
				float fSumPercentage = 0f;
				for (int i = 0; i < mul_ChildNodeCount; i++)
					fSumPercentage += weightList[i];
				for (int i = 0; i < mul_ChildNodeCount; i++)
					normalizedPercentageList[i] = weightList[i] / fSumPercentage;
				mui_CurrentNodeIndex = MathHelper.GetRandomByProbability(normalizedPercentageList);
			}

			return _bCheckIndex(mui_CurrentNodeIndex) && mao_ChildNodeList[mui_CurrentNodeIndex].
							Evaluate(input);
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

		protected override BevRunningStatus	_DoTick(object input, object output)
		{
			BevRunningStatus result = BevRunningStatus.k_BRS_Finish;

			BevNode _o_Node = mao_ChildNodeList[mui_CurrentNodeIndex];
			result = _o_Node.Tick(input, output);
			// A finished child is reported as Executing, so this node never finishes through its
			// children; the next Evaluate draws a new child.
			if (result == BevRunningStatus.k_BRS_Finish)
			{
				mui_CurrentNodeIndex = k_BLimited_InvalidChildNodeIndex;
				result = BevRunningStatus.k_BRS_Executing;
			}

			if (result < 0)
			{
				mui_CurrentNodeIndex = k_BLimited_InvalidChildNodeIndex;
			}
			return result;
		}

		protected int mui_CurrentNodeIndex;
		protected float[] weightList = new float[k_BLimited_MaxChildNodeCnt];
	}
}
