using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Runs an action over each item, on one thread or split over several (item i goes to thread
/// i % numberOfThreads).
/// </summary>
public class BatchProcessor<T> : IBatchProcessor<T>
{
	/// <summary>
	/// Uses one thread per processor when World.isUseMultiThread is set, otherwise the caller's
	/// thread.
	/// </summary>
	public void Process(List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinish)
	{
		Process(World.isUseMultiThread ? Environment.ProcessorCount : 1, itemsToProcess, action, waitUntilAllThreadsFinish);
	}

	public void Process(int numberOfThreads, List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinish)
	{
		if (numberOfThreads <= 1 || itemsToProcess.Count < 2)
		{
			for (int i = 0; i < itemsToProcess.Count; i++)
			{
				action(itemsToProcess[i]);
			}
			return;
		}
		Thread[] threads = new Thread[Math.Min(numberOfThreads, itemsToProcess.Count)];
		for (int t = 0; t < threads.Length; t++)
		{
			int first = t;
			threads[t] = new Thread(() =>
			{
				for (int i = first; i < itemsToProcess.Count; i += threads.Length)
				{
					action(itemsToProcess[i]);
				}
			});
			threads[t].IsBackground = true;
			threads[t].Start();
		}
		if (waitUntilAllThreadsFinish)
		{
			for (int t = 0; t < threads.Length; t++)
			{
				threads[t].Join();
			}
		}
	}
}
