using UnityEngine;
using AStar3D;

public class TestAStar3D : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Runs a single search on the 3D finder from (0,0,0) to (4,4,4).
		AStarFinder aarr = new AStarFinder();
		
		aarr.findPath(0,0,0,4,4,4);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
