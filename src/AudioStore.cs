/*
 * Plays named sound clips through one scene-wide AudioStore. The first instance to run Start
 * becomes the static use, and the static Play forwards to it. Each playSound overload plays the
 * clip of the first AudioPack in store whose name matches. Nullable and ShopButton are small
 * serializable holders kept beside it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Nullable

{   // Custom Nullable implementation
    
    // implicit cast to bool
    public static implicit operator bool(Nullable o)
    {
        // Only a real null reference converts to false; any instance converts to true, whatever
        // its fields hold.
        return null != o;
    }
}

[System.Serializable]
public class ShopButton {
	
	public Texture buttonTex;
	public string buttonURL;
	public bool showButton;
	
	public ShopButton (Texture tex, string url, bool enabled) {
		buttonTex = tex;
		buttonURL = url;
		showButton = enabled;
	}
}

[RequireComponent (typeof (AudioSource))]
public class  AudioStore : MonoBehaviour
{
    public static AudioStore use;
    public List<AudioPack> store = new List<AudioPack>();

    void Start()
    {
        // Later instances leave use pointing at the first one.
        if (use == null)
            use = this;
    }
    //! static function
    public static void Play (string audName)
    {
        // Unity's object truth test also treats a destroyed store as missing, so calls made before
        // any Start ran, or after it was destroyed, are dropped.
        if(!use)
            return;
        
        use.playSound(audName);
    }

    /*---------------- member function ---------------------*/
    public void playSound (string name)
    {
        // Only this overload checks GameSetting.bSoundOff; the others play regardless.
        if(!GameSetting.bSoundOff)  audio.PlayOneShot(getAudioClip(name));
    }
    public void playSound (string name, int vol)
    {
        audio.PlayOneShot(getAudioClip(name), vol);
    }

    public void playSound (AudioSource audSource, string name)
    {
        audSource.PlayOneShot(getAudioClip(name));
    }
    public void playSound (AudioSource audSource, string name, int vol)
    {
        audSource.PlayOneShot(getAudioClip(name), vol);
    }

    private int getAudioIndex(string audName)
    {
        for (int i = 0; i < store.Count; i++)
        {
            if (store[i].name == audName)
            {
                return i;
            }
        }
        // A name that is not found yields 0, the same result as a match on the first entry.
        return 0;
    }
    private int getAudioIndex(AudioClip audClip)
    {
        for (int i = 0; i < store.Count; i++)
        {
            if (store[i].clip == audClip)
            {
                return i;
            }
        }
        return 0;
    }

    private AudioClip getAudioClip(string audName)
    {
        for (int i = 0; i < store.Count; i++)
        {
            if (store[i].name == audName)
            {
                return store[i].clip;
            }
        }
        return null;
    }
}
