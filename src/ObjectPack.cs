using UnityEngine;

/// <summary>A named prefab in ObjectStore.</summary>
[System.Serializable]
public class ObjectPack
{
	public string name;
	public GameObject obj;
}
