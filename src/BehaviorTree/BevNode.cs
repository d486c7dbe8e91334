/*
 * Base node of a behaviour tree. It holds a fixed array of up to 16 children, a parent link, an
 * optional precondition, and the current and previous active node. Evaluate combines the
 * precondition with the virtual _DoEvaluate hook, while Tick and Transition forward to virtual
 * hooks that subclasses override; the base Tick finishes at once. SetActiveNode climbs to the root
 * so each ancestor records the same active node. The setters return the node itself so calls can
 * be chained.
 */
using UnityEngine;
using System;

namespace BehaviorTree
{
    public class BevNode
    {
        public const int k_BLimited_MaxChildNodeCnt = 16;
        /// <summary>
        /// Equal to the capacity, so it is one past the last slot and never a valid index.
        /// </summary>
        public const int k_BLimited_InvalidChildNodeIndex = k_BLimited_MaxChildNodeCnt;

        protected int mul_ChildNodeCount;
        /// <summary>
        /// Capacity is fixed, and slots past mul_ChildNodeCount stay null.
        /// </summary>
        protected BevNode[] mao_ChildNodeList = new BevNode[k_BLimited_MaxChildNodeCnt];
        protected BevNode mo_ParentNode;
        protected BevNode mo_ActiveNode;
        protected BevNode mo_LastActiveNode;
        protected BevNodePrecondition mo_NodePrecondition;
        protected string mz_DebugName;

        public BevNode(BevNode _o_ParentNode)
            :this(_o_ParentNode,null)
        {

        }

        public BevNode(BevNode _o_ParentNode, BevNodePrecondition _o_NodeScript)
        {
            mul_ChildNodeCount = 0;
            mz_DebugName = "UNNAMED";
            mo_ActiveNode = null;
            mo_LastActiveNode = null;
            mo_NodePrecondition = null;

            for (int i = 0; i < k_BLimited_MaxChildNodeCnt; ++i)
            {
                mao_ChildNodeList[i] = null;
            }

            _SetParentNode(_o_ParentNode);
            SetNodePrecondition(_o_NodeScript);
        }
        //*************************************************************节点回调函数

        /// <summary>
        /// 子类根据不同的条件实现选择一个执行节点，
        /// </summary>
        protected virtual bool _DoEvaluate(System.Object input)
        {
            return true;
        }

        protected virtual void _DoTransition(System.Object input)
        {

        }
        /// <summary>
        /// 执行节点
        /// </summary>
        protected virtual BevRunningStatus _DoTick(System.Object input, System.Object output)
        {
            return BevRunningStatus.k_BRS_Finish;
        }

        //*************************************************************成员函数
        protected void _SetParentNode(BevNode _o_ParentNode)
        {
            mo_ParentNode = _o_ParentNode;
        }

        protected bool _bCheckIndex(int _ui_Index)
        {
            // Checks against the current count, not the capacity: with 3 children, index 3 is
            // rejected even though the array has room.
            return _ui_Index >= 0 && _ui_Index < mul_ChildNodeCount;
        }

        public string GetDebugName()
        {
            return mz_DebugName;
        }

        public BevNode SetDebugName(string _debugName)
        {
            mz_DebugName = _debugName;
            return this;
        }

        /// <summary>
        /// 设置激活的节点
        /// </summary>
        public void SetActiveNode(BevNode _o_Node)
        {
            // Example: with A active, setting B leaves A as the last active node and B as the
            // active node.
            mo_LastActiveNode = mo_ActiveNode;
            mo_ActiveNode = _o_Node;
            if (mo_ParentNode != null)
            {
                // Passes the given node rather than this, so every ancestor records the same node
                // and shifts its own previous value into mo_LastActiveNode.
                mo_ParentNode.SetActiveNode(_o_Node);            
            }
        }

        public BevNode GetLastActiveNode()
        {
            return mo_LastActiveNode;
        }

        public BevNode SetNodePrecondition(BevNodePrecondition _o_NodePrecondition)
        {
            if (mo_NodePrecondition != _o_NodePrecondition)
            {
                mo_NodePrecondition = _o_NodePrecondition;
            }
            return this;
        }
        /// <summary>
        /// 增加子节点
        /// </summary>
        public BevNode AddChildNode(BevNode _o_ChildNode)
        {
            // When the array is full the child is dropped with only a log message, and the caller
            // still gets this back.
            if (mul_ChildNodeCount == k_BLimited_MaxChildNodeCnt)
            {
                Debug.Log("The number of child nodes is up to " + k_BLimited_MaxChildNodeCnt.ToString());
                return this;
            }
            // This does not set the child's parent link; that link comes through the child's
            // constructor argument.
            mao_ChildNodeList[mul_ChildNodeCount] = _o_ChildNode;
            ++mul_ChildNodeCount;

            return this;
        }

        /// <summary>
        /// 执行该节点
        /// </summary>
        public BevRunningStatus Tick(System.Object input, System.Object output)
        {
            return _DoTick(input,output);
        }

        /// <summary>
        /// 外部条件判断
        /// </summary>
        public bool Evaluate(System.Object input)
        {
            // Short-circuits: a null precondition counts as passing, and _DoEvaluate runs only
            // when the precondition holds.
            return (mo_NodePrecondition == null || mo_NodePrecondition.ExternalCondition(input)) && _DoEvaluate(input);
        }

        public void Transition(System.Object input)
        {
            _DoTransition(input);
        }
    }

}
