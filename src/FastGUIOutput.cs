/*
 * Pairs each integer layer id with a UI object through two parallel lists that share an index, so
 * every add or removal changes both lists together. Lookups use the first matching id, and
 * duplicate ids are allowed.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

public class FastGUIOutput : MonoBehaviour
{
	public List<int> layerIds = new List<int>();
	public List<GameObject> uiObjects = new List<GameObject>();
	
	public void AddReference(int layerId, GameObject uiObject)
	{
		layerIds.Add (layerId);
		uiObjects.Add (uiObject);
	}

	public void CleanReferences()
	{
		int i = 0;
		// The index advances only when an entry is kept, because RemoveAt shifts the next element
		// into position i.
		while (i < uiObjects.Count)
		{
			if (uiObjects[i] == null)
			{
				layerIds.RemoveAt(i);
				uiObjects.RemoveAt(i);
			}
			else
			{
				++i;
			}
		}
	}

	public void RemoveReference(int layerId)
	{
		int index = layerIds.IndexOf(layerId);
		
		if (index != -1)
		{
			layerIds.RemoveAt(index);
			
			if (index < uiObjects.Count)
			{
				uiObjects.RemoveAt(index);
			}
		}
	}

	public bool HasLayer(int layerId)
	{
		return layerIds.Contains(layerId);
	}

	public GameObject ObjectReferencedByLayer(int layerId)
	{
		int index = layerIds.IndexOf(layerId);

		if(index != -1 && index < uiObjects.Count)
		{
			return uiObjects[index];
		}

		return null;
	}
};
