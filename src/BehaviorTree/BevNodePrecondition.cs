/*
 * Boolean preconditions that compose into expression trees: TRUE and FALSE are constants, while
 * NOT, AND, OR and XOR wrap other preconditions and pass them the same input. For example, new
 * BevNodePreconditionAND(a, new BevNodePreconditionNOT(b)) holds when a holds and b does not.
 * Operands are stored without checks, so a null operand throws a NullReferenceException once
 * evaluation reaches it.
 */
namespace BehaviorTree
{
	/// <summary>
	/// The external gate that BevNode.Evaluate checks before the node's own evaluation.
	/// </summary>
	public interface BevNodePrecondition
	{
		bool ExternalCondition(object input);
	}

	public class BevNodePreconditionTRUE : BevNodePrecondition
	{
		public bool ExternalCondition(object input)
		{
			return true;
		}
	}

	public class BevNodePreconditionFALSE : BevNodePrecondition
	{
		public bool ExternalCondition(object input)
		{
			return false;
		}
	}

	public class BevNodePreconditionNOT : BevNodePrecondition
	{
		public BevNodePreconditionNOT(BevNodePrecondition lhs)
		{
			m_lhs = lhs;
		}

		public bool ExternalCondition(object input)
		{
			return !m_lhs.ExternalCondition(input);
		}

		private BevNodePrecondition m_lhs;
	}

	public class BevNodePreconditionAND : BevNodePrecondition
	{
		public BevNodePreconditionAND(BevNodePrecondition lhs, BevNodePrecondition rhs)
		{
			m_lhs = lhs;
			m_rhs = rhs;
		}

		public bool ExternalCondition(object input)
		{
			// The && short-circuits, so m_rhs is not evaluated when m_lhs is false.
			return m_lhs.ExternalCondition(input) && m_rhs.ExternalCondition(input);
		}

		private BevNodePrecondition	m_lhs;
		private BevNodePrecondition	m_rhs;
	}

	public class BevNodePreconditionOR : BevNodePrecondition
	{
		public BevNodePreconditionOR(BevNodePrecondition lhs, BevNodePrecondition rhs)
		{
			m_lhs = lhs;
			m_rhs = rhs;
		}

		public bool ExternalCondition(object input)
		{
			// This short-circuits the other way: m_rhs is skipped when m_lhs is true.
			return m_lhs.ExternalCondition(input) || m_rhs.ExternalCondition(input);
		}

		private BevNodePrecondition	m_lhs;
		private BevNodePrecondition	m_rhs;
	}

	public class BevNodePreconditionXOR : BevNodePrecondition
	{
		public BevNodePreconditionXOR(BevNodePrecondition lhs, BevNodePrecondition rhs)
		{
			m_lhs = lhs;
			m_rhs = rhs;
		}

		public bool ExternalCondition(object input)
		{
			// Both sides are always evaluated, and the result is true when exactly one of them
			// holds.
			return m_lhs.ExternalCondition(input) ^ m_rhs.ExternalCondition(input);
		}

		private BevNodePrecondition m_lhs;
		private BevNodePrecondition m_rhs;
	}
}
