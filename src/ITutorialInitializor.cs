/*
 * Contract with two hooks: initialize a tutorial and handle quitting it.
 */
using UnityEngine;

public interface ITutorialInitializor {
	void Initialize () ;
	void OnQuit ();
}
