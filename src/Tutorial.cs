/*
 * Shows each tutorial string in turn as a bordered label after an optional start delay.
 * FixedUpdate advances the timers and OnGUI reads them, and Reset restarts both.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	public string[] tutorial;
	public float tutorialLabelDuration		= 5.0f;
	public float tutorialLabelGap			= 1.0f;
	/// <summary>
	/// Given as fractions of the screen, multiplied by the screen size when drawn.
	/// </summary>
	public Rect labelRectInScreen			= new Rect ( 0.0f, 0.0f, 1.0f, 0.25f );
	public GUIStyle labelStyle				= new GUIStyle();

	protected float tutorialTime			= 0.0f;
	public float initialDelay				= 0.0f;
	protected float delayTimer				= 0.0f;

	// Use this for initialization
	void Start () {
	
	}

	public void Reset () {
		tutorialTime = delayTimer = 0.0f;
	}

	void FixedUpdate () {
		///<summary>increments the tutorial timer if required</summary>

		if ( delayTimer < initialDelay ) {
			delayTimer += Time.deltaTime;
			return;
		}

		tutorialTime += Time.deltaTime;
	}
	
	void OnGUI () {
		if ( Time.timeScale == 0.0f ) {
			return;
		}
		
		if ( delayTimer < initialDelay ) {
			return;
		}
		
		// Total run time; e.g. 3 strings shown 5 s each with 1 s gaps gives 17 s.
		float tutorialFor = tutorial.Length * tutorialLabelDuration + ( tutorial.Length - 1 ) * tutorialLabelGap;
		
		if ( tutorialTime > tutorialFor ) {
			return;
		}
		
		if ( tutorial != null && tutorial.Length > 0 && tutorialTime <= tutorialFor ) {
			// The slot is floor(time / (duration + gap)), and its string shows only until slot
			// start plus duration; e.g. at 5.5 s the slot is 0 and ends at 5 s, so nothing shows
			// during the gap.
			float divided = tutorialTime / ( tutorialLabelDuration + tutorialLabelGap );
			
			float maxT = Mathf.FloorToInt ( divided ) * ( tutorialLabelDuration + tutorialLabelGap ) + tutorialLabelDuration;
			
			foreach ( string tutString in tutorial ) {
				if ( tutString == tutorial[ Mathf.FloorToInt (divided) ] && maxT >= tutorialTime ) {
					Global.borderLabel ( new Rect( labelRectInScreen.xMin * Screen.width, labelRectInScreen.yMin * Screen.height, labelRectInScreen.width * Screen.width, labelRectInScreen.height * Screen.height ), tutString, Color.black, 2, labelStyle );
				}
			}
		}
	}
}
