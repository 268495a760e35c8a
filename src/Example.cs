using MG.Enums;
using MG.Utils;
using UnityEngine;

/// <summary>
/// Results arrive through MoreGamers events, which MoreGamersListener subscribes to.
/// </summary>
public class Example : MonoBehaviour {
	
	
	void Start () {
		
		// Request a standard banner from the MoreGamers singleton
		MoreGamers.Instance.banner(BannerSize.standardBanner);
	}
}
