/*
 * Instantiates the prefab at an index, either from the prefabs array or, with isInstanceByName,
 * from Resources by the name at that index. Each loaded asset is cached per index after first use.
 */
using UnityEngine;

[System.Serializable]
public class PrefabListFacade
{
	public GameObject[] prefabs;
	public string[] prefabNames;
	public bool isInstanceByName = false;

	GameObject[] loadedPrefabs;

	public GameObject Instantiate(int index)
	{
		if(isInstanceByName)
		{
			// An index at or beyond the names array length returns null.
			if(index >= prefabNames.Length)
			{
				return null;
			}
			if(loadedPrefabs == null)
			{
				loadedPrefabs = new GameObject[prefabNames.Length];
			}
			if(loadedPrefabs[index] == null)
			{
				loadedPrefabs[index] = Resources.Load(prefabNames[index]) as GameObject;
			}
			return Object.Instantiate(loadedPrefabs[index]) as GameObject;
		}
		else
		{
			if(index >= prefabs.Length)
			{
				return null;
			}
			return Object.Instantiate(prefabs[index]) as GameObject;
		}
	}
}
