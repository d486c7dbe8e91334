/*
 * Contract to run an action on each list item across threads, with an optional thread count and a
 * wait-for-all flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IBatchProcessor<T> {
	void Process(System.Collections.Generic.List<T> itemsToProcess, System.Action<T> action, bool waitUntilAllThreadsFinishh);
	void Process(int numberOfThreads, System.Collections.Generic.List<T> itemsToProcess, System.Action<T> action, bool waitUntilAllThreadsFinish);
}
