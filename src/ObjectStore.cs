/*
 * Looks up GameObjects by the name stored beside them in a list of ObjectPack entries, reached
 * through the static use set in Start. The first matching name wins, and an unknown name returns
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectStore : MonoBehaviour 
{
	public List<ObjectPack> store = new List<ObjectPack>();

	public static ObjectStore use = null;
	public void Start() 
	{
		use = this;
	}
	
	public GameObject GetObject(string byName)
	{
		int index = GetIndexOf(byName);
		if(index < 0) return null;
		
		return store[index].obj;
	}
	
	int GetIndexOf(string objName)
	{
		for(int i=0; i<store.Count; i++)
		{
			if(store[i].name == objName)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	int GetIndexOf(GameObject obj)
	{
		for(int i=0; i<store.Count; i++)
		{
			if(store[i].obj == obj)
				return i;
		}
		
		return -1;
	}
}
