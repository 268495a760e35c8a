using UnityEngine;

public class MoreGamersListener : MonoBehaviour {
	
	[SerializeField] private bool m_debug;
	
	// Variables to store the received URL and Texture2D data
	private string m_URLToOpen;
	private Texture2D m_bannerTexture;
	
	
	
	
	
	private static bool instanceCreated = false;
	
	/// <summary>
	/// Only the first instance persists across scene loads and later copies destroy themselves. The
	/// static flag is never reset.
	/// </summary>
	void Awake () {
		if(instanceCreated) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		instanceCreated = true;
		
		m_URLToOpen = null;
		m_bannerTexture = null;
	}
	
	/// <summary>
	/// Each subscription is paired with OnDisable, so a disabled or destroyed listener stops
	/// receiving banner events.
	/// </summary>
	void OnEnable () {
		MoreGamers.OnBannerReceived += OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad += OnBannerFailedToLoadHandler;
	}
	
	void OnDisable () {
		MoreGamers.OnBannerReceived -= OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad -= OnBannerFailedToLoadHandler;
	}
	
	
	/// <summary>
	/// Action Received after banner has been received
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	/// <param name='args'>
	/// Event arguments.
	/// <see cref="MG.Events.EventBannerArgs"/>
	/// </param>
	void OnBannerReceivedHandler (object sender, MG.Events.EventBannerArgs args) {
		if(m_debug)
			Debug.Log("Banner received: " + args.ClickURL);
		
		//Save the data
		m_URLToOpen = args.ClickURL;
		m_bannerTexture = args.Image;
	}
	
	/// <summary>
	/// Action received when banner wasn't loaded
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	/// <param name='args'>
	/// Event args.
	/// <see cref="System.EventArgs"/>
	/// </param>
	void OnBannerFailedToLoadHandler (object sender, System.EventArgs args) {
		if(m_debug)
			Debug.Log("Banner failed to load");
	}
}
