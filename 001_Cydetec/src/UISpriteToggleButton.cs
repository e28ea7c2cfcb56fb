/*
 * Turns UISpriteButton into a toggle. Press and drag leave the state alone, and each release
 * inside the button flips Selected, so the selected sprite stays shown until the next tap.
 */
using UnityEngine;

public class UISpriteToggleButton : UISpriteButton
{
    protected UISpriteToggleButton() {}
    
    public static UISpriteToggleButton CreateSpriteButton (string baseSprite, string selectedSprite, float x, float y, float z)
    {
		var obj = new GameObject("UISpriteToggleButton");
        var button = obj.AddComponent<UISpriteToggleButton>();
		button.Init (baseSprite, selectedSprite);
		button.SetPosition (x, y, z);
		return button;
    }
    
    protected override bool OnPressed (Vector2 v)
    {
		return true;
    }
    protected override bool OnDragged (Vector2 v1, Vector2 v2, Vector2 distance, bool hit)
    {
		return true;
    }
    protected override void OnClicked (Vector2 v, bool area)
    {
        if (area)
        {
			Selected = !Selected;
        }
    }
}
