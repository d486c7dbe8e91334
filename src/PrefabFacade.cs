/*
 * Instantiates either the directly assigned prefab or, with isInstanceByName, a prefab loaded from
 * Resources by prefabName. The loaded asset is cached after the first call.
 */
using UnityEngine;

[System.Serializable]
public class PrefabFacade
{
	public GameObject prefab;
	public string prefabName;
	public bool isInstanceByName = false;
	GameObject loadedPrefab;
	
	public GameObject Instantiate()
	{
		if(isInstanceByName)
		{
			if(loadedPrefab == null)
			{
				loadedPrefab = Resources.Load(prefabName) as GameObject;
			}
			return Object.Instantiate(loadedPrefab) as GameObject;
		}
		else
		{
			return Object.Instantiate(prefab) as GameObject;
		}
	}
}
