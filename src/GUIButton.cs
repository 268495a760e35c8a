using UnityEngine;

/// <summary>
/// A button GUIManager touches: a GUITexture, a GUIText or a 3D object shows its pressed look while held.
/// </summary>
public class GUIButton : MonoBehaviour {
	public Texture normalTex;
	public Texture pressedTex;
	public Color normalColor = Color.white;
	public Color pressedColor = Color.gray;
	public bool pressed;
	
	public void touched () {
		Show(true);
	}
	
	public void touchedUp () {
		Show(false);
	}
	
	void Show (bool down) {
		pressed = down;
		if(guiTexture != null && pressedTex != null)
			guiTexture.texture = down ? pressedTex : normalTex;
		if(guiText != null)
			guiText.color = down ? pressedColor : normalColor;
		if(renderer != null && pressedTex != null)
			renderer.material.mainTexture = down ? pressedTex : normalTex;
	}
}
