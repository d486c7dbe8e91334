/*
 * Pools simple effect objects, one list per effect type. A request reuses an inactive object of
 * that type or instantiates the type's prefab and adds it to the list, then parents it under the
 * pool and activates it. The Transform overload also points any TargetFollow component at the
 * target.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleEffectPool : MonoInstance<SimpleEffectPool>
{
	const int SIMPLE_EFFECT_COUNT = 9;
	public GameObject[] simpleEffectPrefabList;
	/// <summary>
	/// Indexed by the SimpleEffectType value, so every type cast to int must be below
	/// SIMPLE_EFFECT_COUNT.
	/// </summary>
	List<GameObject>[] simpleEffectPool = new List<GameObject>[SIMPLE_EFFECT_COUNT];
	
	void Awake ()
	{
		base.Awake();
		for (int i = 0; i < SIMPLE_EFFECT_COUNT; ++i)
		{
			simpleEffectPool[i] = new List<GameObject>();
		}
	}

	public GameObject CreateSimple (SimpleEffectType type, Transform targetTr)
	{
		GameObject effectObject = GetFreeObject(type, targetTr.position);
		TargetFollow targetFollow = effectObject.GetComponent<TargetFollow>();
		if (targetFollow != null)
		{
			// A TargetFollow component makes the effect follow the given transform after it is
			// created.
			targetFollow.target = targetTr;
		}
		effectObject.transform.parent = transform;
		effectObject.transform.position = targetTr.position;
		effectObject.SetActiveRecursively(true);
		return effectObject;
	}

	public GameObject CreateSimple (SimpleEffectType type, Vector3 position)
	{
		GameObject effectObject = GetFreeObject(type, position);
		
		effectObject.transform.parent = transform;
		// Because the object is parented to the pool, the given position is applied as a local
		// position relative to the pool's transform.
		effectObject.transform.localPosition = position;
		effectObject.SetActiveRecursively(true);
		return effectObject;
	}

	GameObject GetFreeObject (SimpleEffectType type, Vector3 position)
	{
		int intType = (int)type;
		GameObject effectObject = null;

		List<GameObject> effectList = simpleEffectPool[intType];

		// 빈오브젝트 찾기
		for (int i = 0; i < effectList.Count; i++)
		{
			// The loop does not break, so when several objects are inactive the last one found is
			// reused.
			if (!effectList[i].active)
			{
				effectObject = effectList[i];
			}
		}

		// 빈오브젝트 없어서 생성
		if (effectObject == null)
		{
			effectObject = Instantiate(simpleEffectPrefabList[intType], position, Quaternion.identity) as GameObject;
			// A new object joins the pool and becomes reusable once it is inactive.
			effectList.Add(effectObject);
		}

		return effectObject;
	}
}
