/*
 * On Start, applies renderQueue to the mesh renderer's material, or, when there is no mesh
 * renderer, to the particle system's shared material.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {

	public int renderQueue;
	
	void Start () {
		MeshRenderer mr = GetComponent<MeshRenderer>();
		if(mr == null){
			ParticleSystem ps = GetComponent<ParticleSystem>();
			if(ps != null){
				ps.renderer.sharedMaterial.renderQueue = renderQueue;
			}
		}else{
			mr.material.renderQueue = renderQueue;
		}
	}
}
