/*
 * Draws a row of page markers: one inactive icon per page, centered on the panel, with a single
 * active icon moved over the current page. Setting Max adds copies of the inactive icon as needed,
 * hides the extras, and re-applies Now against the new range.
 */
using UnityEngine;
using System.Collections.Generic;
using Cydetec;

/// <summary>ページ数を示すアイコン</summary>
public class PageIconView : UIPanel 
{

	public static PageIconView CreatePageIcon(UIView activeIcon, UIView inactiveIcon, int max)
	{
		PageIconView icon = new GameObject("PageIcon").AddComponent<PageIconView>();
		icon.Init(activeIcon, inactiveIcon, max);
		return icon;
	}
	
	private void Init(UIView activeIcon, UIView inactiveIcon, int max)
	{
        Icons = new List<UIView>();
        // The supplied inactive icon itself serves as the first marker; copies are made only for
        // later pages.
        Icons.Add(inactiveIcon);

		ActiveIcon = activeIcon;
		InActiveIcon = inactiveIcon;
		this.Position = ActiveIcon.WorldPosition;
		
		Add(ActiveIcon);
		Add(InActiveIcon);
		ActiveIcon.Position = new Vector3(0, 0, 1);
		InActiveIcon.Position = Vector3.zero;
		
		Max = max;
	}

    private float GetPageIconX()
    {
        // 中心位置からActiveIconを始点としたときにどこに置けばいいのかを返す
        return -((Max - 1) * ActiveIcon.Width) / 2.0f;
    }
	
	/// <summary>指定中のページ</summary>
	public int Now
	{
		get { return now; }
		set { 
            // Keeps the page within 0 to max-1 and moves the active icon onto that page's marker.
            now = Mathf.Clamp(value, 0, max - 1);
			ActiveIcon.X = GetPageIconX() + ActiveIcon.Width * now; 
		}
    }
    private int now = 0;

	/// <summary>最大ページ</summary>
	public int Max
	{
		get { return max; }
		set
		{
			max = value;
            for (int i = Icons.Count; i < max; i++)
			{
                UIView icon = Instantiate(InActiveIcon) as UIView;
                this.Add(icon);
                Icons.Add(icon);
			}

            for (int i = 0; i < Icons.Count; i++)
            {
                Icons[i].Active = i < max;
                Icons[i].X = this.GetPageIconX() + i * ActiveIcon.Width;
            }

			// Re-applies Now so the active icon is clamped to the new range and realigned with the
			// re-centered markers.
			Now = Now;
		}
    }
    private int max;


    private UIView ActiveIcon { get; set; }
    private UIView InActiveIcon { get; set; }
    private List<UIView> Icons { get; set; }
}
