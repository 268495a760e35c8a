// Stand-in for the MoreGamers house-ad plug-in. A banner request answers at once: a blank image of the banner's
// size with the click address from MOREGAMERS_CLICK_URL, or a failure when that is not set.
using System;
using UnityEngine;
using MG.Enums;
using MG.Events;
using MG.Utils;

namespace MG.Enums
{
	public enum BannerSize { standardBanner, Medium, Jumbo }
}

namespace MG.Events
{
	public class EventBannerArgs : EventArgs
	{
		public string ClickURL = string.Empty;
		public Texture2D Image;
	}
}

namespace MG.Utils
{
	public class Singleton<T> where T : class, new()
	{
		static T instance;
		public static T Instance { get { return instance ?? (instance = new T()); } }
	}
}

public class MoreGamers : Singleton<MoreGamers>
{
	public static event EventHandler<EventBannerArgs> OnBannerReceived;
	public static event EventHandler<EventArgs> OnBannerFailedToLoad;

	public void banner(BannerSize size)
	{
		string url = Environment.GetEnvironmentVariable("MOREGAMERS_CLICK_URL");
		if (string.IsNullOrEmpty(url))
		{
			if (OnBannerFailedToLoad != null) OnBannerFailedToLoad(this, EventArgs.Empty);
			return;
		}
		Texture2D image = size == BannerSize.Medium ? new Texture2D(300, 250) : size == BannerSize.Jumbo ? new Texture2D(728, 90) : new Texture2D(320, 50);
		image.name = "banner " + size;
		if (OnBannerReceived != null) OnBannerReceived(this, new EventBannerArgs { ClickURL = url, Image = image });
	}
}
