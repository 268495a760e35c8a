/*
 * Unlocks this level button when GameManager.maxLv is at least myNumber, shown by the flag sprite;
 * clicking an unlocked one sets GameManager.curLv and starts play.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	
	public UISprite myFlag;
	public int myNumber;
	public int myScore;
	public int myPlayTimes;

	// Use this for initialization
	void Start () {
		enable();
	}
	
	// Update is called once per frame
	void Update () {
		enable();
	}
	
	void enable(){
		if(GameManager.maxLv < myNumber){
			myFlag.enabled = false;
		}else{
			myFlag.enabled = true;
		}
	}
	
	public void OnClick(){
		if(!myFlag.enabled){
			print("Oops!");
			return;
		}
		
		GameManager.curLv = myNumber;
		MenuTransition.use.GetOnPlay();
	}
}
