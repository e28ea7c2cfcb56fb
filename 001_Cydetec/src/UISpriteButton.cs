/*
 * Builds a button from one or two SpritePlayer children: a base sprite and an optional selected
 * sprite shown while the button is pressed. Pressing selects the button, each drag event sets
 * Selected to that event's hit value, and release deselects it. The Selected setter swaps which
 * player is visible and which one RunView advances, then raises SelectedHandler. Hit testing
 * always uses the base sprite.
 */
using UnityEngine;
using Cydetec;
using System;

public class UISpriteButton : Cydetec.AbstractButton
{
	bool selected;
	SpritePlayer basePlayer;
	SpritePlayer selectedPlayer;
	SpritePlayer activePlayer;
	
    /// <summary>
    /// Button状態が変化した時のイベント
    /// </summary>
    public override event Action<Cydetec.AbstractButton, bool> SelectedHandler;
    
    /// <summary>
    /// 押された状態かどうか
    /// </summary>
    /// <value>
    /// The selected.
    /// </value>
	public override bool Selected {
        get
        {
            return selected;
        }
		set {
			selected = value;
			// With no selected sprite, the base player stays visible and active, but
			// SelectedHandler still fires.
			if (selectedPlayer != null) {
				selectedPlayer.Active = selected;
				basePlayer.Active = !selected;

                if (value)
                {
					activePlayer = selectedPlayer;
                }
                else
                {
					activePlayer = basePlayer;
                }
            }
            if(SelectedHandler != null)
            {
                SelectedHandler(this, value);
            }
        }
	}
	
	#region UnityMethod
	
	/// <summary>
	/// unity初期化処理
	/// </summary>
	protected UISpriteButton ()
	{
	}
	
	#endregion

	#region static Method
	
	public static UISpriteButton CreateSpriteButton (string baseSprite, float x, float y, float z)
	{
		return CreateSpriteButton (baseSprite, null, x, y, z);
	}
	
	public static UISpriteButton CreateSpriteButton (string baseSprite, string selectedSprite, float x, float y, float z)
	{
        var obj = new GameObject ("UISpriteButton");
        var button = obj.AddComponent<UISpriteButton> ();
		button.Init (baseSprite, selectedSprite);
		button.SetPosition (x, y, z);
		return button;
	}
	
	#endregion
	#region UIView overrider
    
	protected override void RunView ()
	{
		activePlayer.Play ();
	}

	public override bool Contains (float x, float y)
	{
		// Tests against the base sprite even while the selected sprite is the one shown.
		return basePlayer.Sprite.ContainsPoint (new Vector3 (x, y), true) ;
	}

	#endregion

    #region ButtonEvent
    
    protected override bool OnPressed (Vector2 v)
    {
		Selected = true;
        return true;
    }

    protected override void OnClicked (Vector2 v, bool area)
    {
		Selected = false;
    }

	protected override bool OnDragged (Vector2 v1, Vector2 v2, Vector2 distance, bool hit)
	{
		// Selected follows hit on every drag event.
		Selected = hit;
		return true;
	}

    #endregion

    #region Methods
    
    protected void Init (string baseSprite, string selectedSprite)
    {
		basePlayer = SpritePlayer.CreateSprite(baseSprite);
		basePlayer.SetParent (this);
		if (selectedSprite != null) {
			selectedPlayer = SpritePlayer.CreateSprite (selectedSprite);
			// Kept hidden until the first press.
			selectedPlayer.Active = false;
			selectedPlayer.SetParent (this);
		}
        // RunView plays this player, so it must be set before the first frame.
        activePlayer = basePlayer;
        UserInteraction = true;
    }
    
    #endregion
}
