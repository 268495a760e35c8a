using UnityEngine;

/// <summary>A named sound in AudioStore.</summary>
[System.Serializable]
public class AudioPack
{
	public string name;
	public AudioClip clip;
}
