/*
 * Copies the target's position every frame. With autoDestruct, it deactivates the object and its
 * children destructTime seconds after each enable.
 */
using UnityEngine;
using System.Collections;

public class TargetFollow : MonoBehaviour {

    public Transform target;
    public bool autoDestruct;
    public float destructTime;

    void OnEnable()
    {
        if(autoDestruct)
        {
            StartCoroutine(Destruct());
        }
    }
	
    void Update()
    {
        if(target != null)
        {
            transform.position = target.position;
        }
    }

    IEnumerator Destruct()
    {
        yield return new WaitForSeconds(destructTime);

        transform.gameObject.SetActiveRecursively(false);
    }

}
