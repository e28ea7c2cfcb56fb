/*
 * Shows a dated, clickable banner image read from a CSV at a given URL. CreateBanner makes a
 * GameObject holding that URL; setting Enable to true calls Request, which looks up today's banner
 * and, by coroutine, downloads the CSV and then the image as needed before CreateImage adds the
 * view to the UI. IsDownloading keeps a second request from starting while one is in flight.
 * Disabling only removes the view; the parsed list and any image bytes stay for the next enable.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Cydetec;

public class Banner : MonoBehaviour
{
	/// <summary>
	/// Turning off drops only the view, so re-enabling within the same banner's dates rebuilds it
	/// from the kept bytes without downloading.
	/// </summary>
	public bool Enable
	{
		get { return this.enable; }
		set
		{
			this.enable = value;
			if(value)this.Request();
			else this.RemoveImageView();
		}
	}
	
	private UIImage ImageView {get;set;}
	private bool IsDownloading {get;set;}
	private BannerData ActiveBanner {get;set;}
	private List<BannerData> Banners {get;set;}
	private string Url {get;set;}
	private bool enable;
	
	public static Banner CreateBanner(string url)
	{
		var banner = new GameObject(url).AddComponent<Banner>();
		banner.Url = url;
		
		return banner;
	}
	
	/**
	 * バナー取得
	 */
	private void Request()
	{
		if(this.IsDownloading)return;
		
		var bannerData = this.GetBannerData();
		// Switching to another banner frees the old one's image bytes.
		if(this.ActiveBanner != bannerData) if(this.ActiveBanner != null)this.ActiveBanner.buffer = null;
		this.ActiveBanner = bannerData;
		
		// A null banner means either the CSV has not been parsed yet or no entry covers today, and
		// both cases fetch the CSV again.
		if(this.ActiveBanner == null)
		{
			this.StartCoroutine(this.DownloadCsv());
		}
		else if(this.ActiveBanner.buffer == null) this.StartCoroutine(this.Download());
		else if(this.ImageView == null) this.ImageView = this.CreateImage();
	}
	
	// CSVバナー情報の取得
	private IEnumerator DownloadCsv()
	{
		this.IsDownloading = true;
		using(var www = new WWW(this.Url))
		{
			while(! www.isDone && string.IsNullOrEmpty(www.error))
			{
				yield return 0;
			}
			if(! string.IsNullOrEmpty(www.error))
			{
				this.IsDownloading = false;
				yield break;
			}
			
			this.ParseCsv(Encoding.UTF8.GetString(www.bytes));
			this.ActiveBanner = this.GetBannerData();
			// Waits for the image download, which clears IsDownloading itself.
			if(this.ActiveBanner != null) yield return this.StartCoroutine(this.Download());
			
			this.IsDownloading = false;
		}
	}
	
	// バナー画像の取得
	private IEnumerator Download()
	{
		this.IsDownloading = true;
		this.RemoveImageView();
		
		using(var www = new WWW(this.ActiveBanner.image))
		{
			while(! www.isDone && string.IsNullOrEmpty(www.error))
			{
				yield return 0;
			}
			if(! string.IsNullOrEmpty(www.error))
			{
				this.IsDownloading = false;
				yield break;
			}
			
			this.ActiveBanner.buffer = www.bytes;
			this.ImageView = this.CreateImage();
			
			this.IsDownloading = false;
		}
	}
	
	// 画像のViewを作成
	private UIImage CreateImage()
	{
		// The 4x4 size is a placeholder; LoadImage resizes the texture to the decoded image.
		var texture = new Texture2D(4, 4, TextureFormat.RGBA32, false, false);
		texture.LoadImage(this.ActiveBanner.buffer);
		
		var material = ImageResources.DefaultMaterial;
		material.mainTexture = texture;
		
		var image = Image.CreateImage(material, 0, 0, 0, new Rect());
		var imageView = UIImage.CreateImageView(image, this.ActiveBanner.x, this.ActiveBanner.y, this.ActiveBanner.z);
		imageView.name = "BannerImage";
		imageView.UserInteraction = true;
		
		imageView.Click += delegate
		{
			SoundPlayer.PlaySE("Sounds/se/s_decide");
			Application.OpenURL(this.ActiveBanner.link);
		};
		
		UIApplication.Add(imageView);
		
		// The download may finish after Enable was set false, so the view starts hidden in that
		// case.
		imageView.Active = this.Enable;
		
		return imageView;
	}
	
	// アクティブなバナー情報を取得
	private BannerData GetBannerData()
	{
		if(this.Banners != null)
		{
			var dt = UnixTime.UnixTimeDays;
			return this.Banners.Find(delegate(BannerData b)
			{
				// Both ends are inclusive day numbers, e.g. start 100 and end 102 match days 100
				// through 102; the first match in CSV order wins.
				return dt >= b.start && dt <= b.end;
			});
		}
		
		return null;
	}
	
	// CSVをパース
	private void ParseCsv(string csv)
	{
		this.Banners = new List<BannerData>();
		
		var lines = csv.Split('\n');
		foreach(var line in lines)
		{
			var param = line.Split(',');
			// A usable line needs at least eight fields; shorter lines such as a trailing blank
			// line are skipped.
			if(param.Length <= 7) continue;
			
			var data = new BannerData();
			data.image = param[0].Trim();
			data.link = param[1].Trim();
			data.x = float.Parse(param[2].Trim(), CultureInfo.InvariantCulture);
			data.y = float.Parse(param[3].Trim(), CultureInfo.InvariantCulture);
			data.z = float.Parse(param[4].Trim(), CultureInfo.InvariantCulture);
			// A "bottom" anchor measures y from the bottom edge: with a height of 960, y 100
			// becomes 860.
			if(param[5] == "bottom") data.y = VirtualScreen.Height - data.y;
			// Dates are parsed as "yyyy/M/d" with the invariant culture, so single-digit months and
			// days are accepted.
			data.start = UnixTime.ToUnixTimeDays(DateTime.ParseExact(param[6].Trim(), "yyyy/M/d", CultureInfo.InvariantCulture));
			data.end = UnixTime.ToUnixTimeDays(DateTime.ParseExact(param[7].Trim(), "yyyy/M/d", CultureInfo.InvariantCulture));
			
			this.Banners.Add(data);
		}
	}
	
	// バナーを除去
	private void RemoveImageView()
	{
		if(this.ImageView != null)
		{
			this.ImageView.RemoveSelf();
			this.ImageView = null;
		}
	}
	
	private class BannerData
	{
		public string image, link;
		public float x, y, z;
		public byte[] buffer;
		public long start, end;
	}
}
