/*
 * Presents a SpritePlayer as a UIView. CreateSpriteView builds a parent object, parents a new
 * player under it and sizes a collider from the sprite's renderer bounds. RunView updates the
 * sprite, and when the animation finishes the view raises FinishHandler and, if RemoveOnFinished
 * is set, removes itself.
 */
using UnityEngine;
using Cydetec;

public class UISprite : Cydetec.UIView
{
	[SerializeField]
	SpritePlayer spritePlayer;
    
    public event System.Action<UISprite> FinishHandler;
	
	public SpritePlayer Player{ get{ return this.spritePlayer;}}
	public SsSprite Sprite{ get{ return spritePlayer.Sprite;}}
	public int PlayCount {
		get{ return Player.Sprite.PlayCount;}
		set{ Player.Sprite.PlayCount = value;}
	}
	
    public bool RemoveOnFinished { get; set; }
    
    public override float Width
    {
        get { return spritePlayer != null ? spritePlayer.Width : 0;}
        // Size comes from the player, and the setters ignore assignments; a view without a player
        // reports 0.
        set {}
    }
    public override float Height
    {
        get { return spritePlayer != null ? spritePlayer.Height : 0;}
        set {}
    }

	protected override Color MaterialColor{ get {return baseColor;}}

    UISprite() { }
    
    /// <summary>
    /// Gets the sprite view.
    /// </summary>
    /// <returns>
    /// The sprite view.
    /// </returns>
    public static UISprite CreateSpriteView (string name, float x, float y, float z = 0)
    {
        var obj = new GameObject ("UISprite");
        var view = obj.AddComponent<UISprite> ();
		view.spritePlayer = SpritePlayer.CreateSprite(name);
		view.spritePlayer.name = name;
        
        view.SetPosition (x, y, z);
        view.spritePlayer.SetParent (obj.transform);
		// Awake runs inside AddComponent, before spritePlayer is assigned, so the finish callback
		// for views built in code must be set here. Awake covers players assigned in the
		// inspector.
		view.spritePlayer.Sprite.AnimationFinished = view.RemoveFinished;
		view.CreateCollider(view.Sprite.gameObject.GetRendererRect());
        return view;
    }

    public override void Awake()
    {
		if(spritePlayer != null)
		{
		    Sprite.AnimationFinished = RemoveFinished;
        }
    }
    
    protected override void RunView()
    {
        Sprite.UpdateSprite();
    }
    
    public override void CreateCollider (float width, float height)
    {
        // Always throws; CreateSpriteView builds the collider through the rect overload instead.
        throw new System.NotSupportedException("スプライトに当たり判定を追加できません。");
    }
    
    public override bool Contains (float x, float y)
    {
		return Sprite.ContainsPoint(new Vector3(x, y), true);
    }
    
    void RemoveFinished(SsSprite sprite)
    {
        // The handler runs before any removal, so listeners still see the view in place.
        if (FinishHandler != null)
        {
            FinishHandler(this);
        }
        if(RemoveOnFinished)
        {
            RemoveSelf ();
        }
    }

    public void ResetAnimFrame()
    {
        Sprite.ResetAnimationStatus();
    }
    
    public void Play ()
    {
        Sprite.Play ();
    }
}
