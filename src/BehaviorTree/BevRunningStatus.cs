namespace BehaviorTree
{
	/// <summary>
	/// What a tick reports. Negative values are errors or interrupted exits, which nodes test with
	/// `< 0`.
	/// </summary>
	public enum BevRunningStatus
	{
		k_BRS_ERROR_Transition = -1,
		k_BRS_Executing = 0,
		k_BRS_Finish = 1,
	}
}
