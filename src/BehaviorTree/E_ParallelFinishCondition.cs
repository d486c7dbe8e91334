namespace BehaviorTree
{
	/// <summary>
	/// When a parallel node finishes: OR when any child stops executing, AND when all have.
	/// </summary>
	public enum E_ParallelFinishCondition
	{
		k_PFC_OR = 1,
		k_PFC_AND,
	}
}
