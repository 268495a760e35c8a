using UnityEngine;

/// <summary>
/// The aim slider: its value (0..1) is the shot's power and its z rotation the aim.
/// </summary>
public class UISlider2 : MonoBehaviour {
	[SerializeField] float mValue = 1.0f;
	
	public float value {
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
