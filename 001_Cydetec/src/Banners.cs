/*
 * Keeps one Banner per URL, created on first enable and reused afterwards; disabling never removes
 * an entry, so the same object comes back when re-enabled. EnableBanner applies this to
 * GameSettings.BannerUrl, and a URL never enabled reads as disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Banners
{
	private static Dictionary<string, Banner> Data;
	
	public static bool EnableBanner
	{
		get { return IsEnabled(GameSettings.BannerUrl); }
		set
		{
			if(value)SetEnabled(GameSettings.BannerUrl);
			else SetDisabled(GameSettings.BannerUrl);
		}
	}
	
	static Banners()
	{
		Data = new Dictionary<string, Banner>();
	}
	
	public static void SetEnabled(string url)
	{
		var banner = Get(url);
		if(banner == null)
		{
			banner = Banner.CreateBanner(url);
			Data[url] = banner;
		}
		banner.Enable = true;
	}
	
	public static void SetDisabled(string url)
	{
		var banner = Get(url);
		if(banner != null)banner.Enable = false;
	}
	
	private static bool IsEnabled(string url)
	{
		var banner = Get(url);
		return banner != null ? banner.Enable : false;
	}
	
	private static Banner Get(string url)
	{
		Banner ret;
		Data.TryGetValue(url, out ret);
		return ret;
	}
}
