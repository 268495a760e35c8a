using UnityEngine;

public class MoreGamesBtn : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnClick () {
		///<summary>called by NGUI to display the More Games window.</summary>
		print ( "moar gamez!" );
		Global.moreGames();
	}
}
