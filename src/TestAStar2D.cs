using UnityEngine;
using AStar2D;

public class TestAStar2D : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Runs a single search on the 2D finder from (0,0) to (4,3).
		AStarFinder aarr = new AStarFinder();
		
		aarr.findPath(0,0,4,3);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
