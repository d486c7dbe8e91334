/*
 * Turns this object toward cameraTr every frame, either fully or, with onlyAroundYAxis set, only
 * around the vertical axis so it stays upright.
 */
using UnityEngine;

public class AlwaysFaceToCamera : MonoBehaviour {

	public Transform cameraTr;
	public bool onlyAroundYAxis;

	void Update () {
		if(!onlyAroundYAxis)
		{
			transform.LookAt(cameraTr);
		}
		else
		{
			Vector3 dir = cameraTr.position - transform.position;
			dir.y = 0;
			transform.rotation = Quaternion.LookRotation(dir);
		}
	}
}
