/*
 * Polls the left mouse button each frame and checks which registered buttons and keys lie under
 * the pointer, using GUITexture or GUIText screen hit tests or a main-camera raycast filtered by
 * hitLayer. On press, matching buttons and keys get touched(), and keys also pass their GameObject
 * name to KeyAction. On release, every active button and key gets touchedUp(), and buttons under
 * the pointer are stored in touchedButton and passed by name to ButtonAction.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIManager : MonoBehaviour {
    public List<GUIButton> buttons = new List<GUIButton>();
    public List<GUIButton> keys = new List<GUIButton>();
    public List<GUITexture> levelTexs = new List<GUITexture>();
    /// <summary>
    /// Holds the last button matched on release; a release that hits nothing leaves the earlier
    /// value in place.
    /// </summary>
    public GUIButton touchedButton;
    public Ray ray;
    public RaycastHit hit;
    /// <summary>
    /// Cast to int in the raycasts so that only colliders on layers set in this mask can be hit.
    /// </summary>
    public LayerMask hitLayer;
    bool keyDown = false;

	void Start () {
	}
	
	void Update () {
	    if (Input.GetMouseButtonDown(0)) {
            for (int i = 0; i < buttons.Count; i++) {
	           // Each continue ends every remaining check for this button, so a disabled
	           // guiTexture also skips its guiText and renderer tests. A button passing more than
	           // one test gets touched() more than once.
	           if (buttons[i].gameObject.activeInHierarchy == false) continue;
	           if (buttons[i].guiTexture != null) {
	               if (buttons[i].guiTexture.enabled == false) continue;
	               if (buttons[i].guiTexture.HitTest(Input.mousePosition)) {
	                   buttons[i].touched();
	               }
 	           }
 	           if (buttons[i].guiText != null) {
	               if (buttons[i].guiText.enabled == false) continue;
	               if (buttons[i].guiText.HitTest(Input.mousePosition)) {
	                   buttons[i].touched();
 	               }
 	           }
	           if (buttons[i].renderer != null) {
	               if (buttons[i].renderer.enabled == false) continue;
	               // Raycast reports only the nearest collider on hitLayer, so this button counts
	               // only when its own collider is the first one hit.
	               ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	               if (Physics.Raycast(ray, out hit, Mathf.Infinity,(int)hitLayer)) {
	                   if (hit.collider == buttons[i].collider) {
                           buttons[i].touched();
	                   }
	               }
	           }
	        }
	        
	        // Keys are tested only by guiTexture and renderer; a key's guiText is never checked.
	        for (int j = 0; j < keys.Count; j++) {
	           if (keys[j].gameObject.activeInHierarchy == false) continue;
	           if (keys[j].guiTexture != null) {
	               if (keys[j].guiTexture.enabled == false) continue;
	               if (keys[j].guiTexture.HitTest(Input.mousePosition)) {
	                   keys[j].touched();
                       KeyAction(keys[j].name);
	               }
 	           }
	           if (keys[j].renderer != null) {
	               if (keys[j].renderer.enabled == false) continue;
	               ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	               if (Physics.Raycast(ray, out hit, Mathf.Infinity,(int)hitLayer)) {
	                   if (hit.collider == keys[j].collider) {
                           keys[j].touched();
                           KeyAction(keys[j].name);
	                   }
	               }
	           }	           
	        }
	    }
	    else if (Input.GetMouseButtonUp(0)) {
	        for (int i = 0; i < buttons.Count; i++) {
	           if (buttons[i].gameObject.activeInHierarchy == false) continue;
               // Called before any visibility check, so every active button is released wherever
               // the pointer is lifted.
               buttons[i].touchedUp();
	           if (buttons[i].guiTexture != null) {
	               if (buttons[i].guiTexture.enabled == false) continue;
	               if (buttons[i].guiTexture.HitTest(Input.mousePosition)) {
 	                   touchedButton = buttons[i];
	                   ButtonAction(buttons[i].name);
	               }
 	           }
 	           if (buttons[i].guiText != null) {
	               if (buttons[i].guiText.enabled == false) continue;
	               if (buttons[i].guiText.HitTest(Input.mousePosition)) {
 	                   touchedButton = buttons[i];
 	                   ButtonAction(buttons[i].name);
 	               }
 	           }
	           if (buttons[i].renderer != null) {
	               if (buttons[i].renderer.enabled == false) continue;
	               ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	               if (Physics.Raycast(ray, out hit, Mathf.Infinity,(int)hitLayer)) {
	                   if (hit.collider == buttons[i].collider) {
 	                       touchedButton = buttons[i];
                           ButtonAction(buttons[i].name);
 	                   }
 	               }
 	           }
	        }
	        
	        for (int i = 0; i < keys.Count; i++) {
	           if (keys[i].gameObject.activeInHierarchy == false) continue;
               keys[i].touchedUp();
	        }
	    }
	    
	    if (Input.GetKey(KeyCode.Escape)) {
	        Application.Quit();
	    }
    }
   
    /// <summary>
    /// act is the GameObject name of the button released over.
    /// </summary>
    public void ButtonAction(string act) {
        switch (act) {
        }
    }
    
    public void KeyAction(string act) {
    }
    
    public void CompleteStage(int nowScore) {
    }
    
    public void FailStage(int nowScore) {
    }
}
