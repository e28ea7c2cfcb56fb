/*
 * A map character view that keeps a world position on a UIUniMap, derives tile coordinates from
 * it, and walks A* routes one tile per tween. LimitMove and the Move coroutines search the shared
 * IAstarCollider with Astar and store the result in Routes. StartMove then tweens through each
 * step, raises Moved as each step ends, and returns to the stay animation through SetStay. A
 * non-null Routes makes Dir choose move animations and lets StopLimitMove act. Init must run first
 * because it sets Data, Map and CharaSprite, and Write and the BinaryReader CreateCharacter must
 * keep the same field order.
 */
using UnityEngine;
using Cydetec;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class FieldCharacter : UIView
{
	private Direction dir = Direction.Down;
	/// <summary>
	/// Raised when a route step's tween ends, with the character, the tile reached and whether that
	/// step is the route's last (also true once Routes has been emptied).
	/// </summary>
	public event Action<FieldCharacter, int, int, bool> Moved;

	public UISprite CharaSprite {
		get;
		private set;
	}

	private Image ShadowImage {
		get;
		set;
	}

	public Vector2 TilePosition {
		get { return new Vector2(TileX, TileY); }
		set {
			TileX = (int)value.x;
			TileY = (int)value.y;
		}
	}

	public int TileX {
		// Tile index from the world X, e.g. X 96 with a tile width of 32 gives 3.
		get { return Mathf.RoundToInt((int)X / (int)Map.TileSize.x); }
		set { X = Map.ToWorldX(value); }
	}

	public int TileY {
		get { return Mathf.RoundToInt((int)Y / (int)Map.TileSize.y); }
		set {
			Y = Map.ToWorldY(value);
			// Depth grows with the row plus Priority, e.g. row 5 with Priority 0 gives Z 16.
			Z = 11f + value + Priority;
		}
	}

	public Direction Dir {
		get { return dir; }
		set {
			dir = value;
			// Picks the move animation while a route is held and the stay animation otherwise,
			// mirroring only when facing left and the data allows flipping; going through
			// SetAnimation also clears SpecialAnim.
			SetAnimation(Routes != null && Routes.Length > 0 ? Data.GetMoveAnim(dir) : Data.GetStayAnim(dir), dir == Direction.Left && Data.Flip);
		}
	}

	public bool Visible {
		get { return CharaSprite.Active; }
		set {
			CharaSprite.Active = value;
			if (ShadowImage != null) ShadowImage.Active = value;
		}
	}

	public bool Shadow {
		get { return ShadowImage != null ? ShadowImage.Active : false; }

		set {
			if (ShadowImage != null) ShadowImage.Active = value;
		}
	}

	public int EventIndex {
		get;
		set;
	}

	private UIUniMap Map {
		get;
		set;
	}

	public bool EnableCollider {
		get;
		set;
	}

	private IAstarCollider Collider {
		get;
		set;
	}

	private Vector2 NextPosition {
		get;
		set;
	}

	private Vector2 LastPosition {
		get;
		set;
	}

	private Vector2[] Routes {
		get;
		set;
	}

	private string SpecialAnim {
		get;
		set;
	}

	public FieldCharacterData Data { get; private set; }
	public float Priority { get; set; }

	/// <summary>
	/// An eventIndex of -1 makes Contains always return false for this character.
	/// </summary>
	public static FieldCharacter CreateCharacter(CharacterName name, UIUniMap map, IAstarCollider collider, int tx, int ty, int eventIndex = -1)
	{
		var component = new GameObject (name.ToString ()).AddComponent<FieldCharacter> ();
		component.Init (name, map, collider, tx, ty, eventIndex);
		return component;
	}

	public static FieldCharacter CreateCharacter(BinaryReader br, UIUniMap map, IAstarCollider collider)
	{
		// Reads in Write's order: name, tile X, tile Y, Z, event index, direction, special
		// animation and play count, collider flag, shadow flag.
		var name = br.ReadString ().ToEnum<CharacterName> ();
		var x = br.ReadInt32 ();
		var y = br.ReadInt32 ();
		var z = br.ReadSingle ();
		var index = br.ReadInt32 ();
		var result = new GameObject (name.ToString ()).AddComponent<FieldCharacter> ();
		result.Init (name, map, collider, x, y, index);
		// Reassigned because Init sets Z to 11 plus the row, while the saved value may differ.
		result.Z = z;
		result.Dir = br.ReadString ().ToEnum<Direction> ();
		// An empty saved name is ignored, so the animation set by Dir stays.
		result.SetSpecialAnimation (br.ReadString (), br.ReadInt32 ());
		result.EnableCollider = br.ReadBoolean ();
		result.Shadow = br.ReadBoolean ();
		return result;
	}

	public void SetTilePosition(int tx, int ty, Direction dir)
	{
		TilePosition = new Vector2 (tx, ty);
		// Replaces the TileY setter's Z with one that leaves out Priority.
		Z = 11f + TileY;
		Dir = dir;
	}

	public void SetTilePosition(int point, Direction dir)
	{
		// The point number is passed to the switch layer's Find minus one.
		TilePosition = Map.GetLayer (FieldLayer.Switch).Find (point - 1);
		Z = 11f + TileY;
		Dir = dir;
	}

	protected override void RunView ()
	{
		CharaSprite.Run ();
	}

	public override bool Contains (float x, float y)
	{
		// Only characters with a non-negative EventIndex can be hit.
		return EventIndex < 0 ? false : CharaSprite.Contains (x, y);
	}

	public bool Exists(int tx, int ty)
	{
		// Footprint spans Width/2 tiles either side of TileX and Height rows ending at TileY;
		// Width 3, Height 2 at (5,10) covers x 4–6 and y 9–10. Always false while EnableCollider
		// is off.
		return EnableCollider && tx >= TileX - Data.Width / 2 && tx <= TileX + Data.Width / 2 && ty > TileY - Data.Height && ty <= TileY;
	}

	public void SetAnimation(string animation, bool flip = false)
	{
		CharaSprite.Player.ChangeAnim (animation);
		// Resets the play count and clears SpecialAnim so Write stores no special animation.
		CharaSprite.Player.Sprite.PlayCount = 0;
		CharaSprite.Player.ScaleX = flip ? -1 : 1;
		SpecialAnim = string.Empty;
	}

	public void SetSpecialAnimation(string animation, int loop = 0)
	{
		// Empty names leave everything unchanged; names missing from the data throw from
		// GetSpecialAnim.
		if (!string.IsNullOrEmpty (animation)) {
			CharaSprite.Player.ChangeAnim (Data.GetSpecialAnim (animation));
			CharaSprite.Player.Sprite.PlayCount = loop;
			SpecialAnim = animation;
		}
	}

	/// <summary>
	/// Ignores a target equal to the last one requested or to the current tile; LastPosition holds
	/// until SetStay resets it to (-1,-1). Returns true only when a new route starts.
	/// </summary>
	public bool LimitMove(int tx, int ty)
	{
		if ((int)LastPosition.x == tx && (int)LastPosition.y == ty) {
			return false;
		}
		if (TileX == tx && TileY == ty) {
			return false;
		}
		LastPosition = new Vector2 (tx, ty);
		// If a step is still tweening, the search starts from the tile being entered so the new
		// route continues from there without a jump. An empty search keeps the route being walked.
		var routes = IsTransition ? Astar.Search (Collider, (int)NextPosition.x, (int)NextPosition.y, tx, ty, Data.AstarRange) : Astar.Search (Collider, TileX, TileY, tx, ty, Data.AstarRange);
		if (routes.Length > 0) {
			Routes = routes;
			// Stops every coroutine on this component, including an earlier StartMove or
			// StartStop, before starting the new walk.
			StopAllCoroutines ();
			StartCoroutine (StartMove (Data.MoveSpeed));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Waits for any running step tween; a range of -1 uses the whole layer area, e.g. 20×15 tiles
	/// gives 300.
	/// </summary>
	public IEnumerator Move(int tx, int ty, float time = 0, int range = -1)
	{
		while (IsTransition) {
			yield return 0;
		}
		Routes = Astar.Search (Collider, TileX, TileY, tx, ty, range == -1 ? (Map.LayerWidth * Map.LayerHeight) : range);
		if (Routes.Length > 0) {
			// A time of 0 falls back to the data's MoveSpeed.
			yield return StartMove (time == 0 ? Data.MoveSpeed : time);
		}
	}

	public IEnumerator Move(int point, float time = 0)
	{
		var position = Map.GetLayer (FieldLayer.Switch).Find (point - 1);
		yield return Move ((int)position.x, (int)position.y, time);
	}

	public IEnumerator PositionMove(int tx, int ty, float time, Easing.EasingDelegate easing)
	{
		var moved = false;
		// Tweens straight to the tile without A*; the completion callback sets the flag that ends
		// the wait loop.
		To (_o => moved = true, easing, "time", time, "x", Map.ToWorldX (tx), "y", Map.ToWorldY (ty));
		while (!moved) {
			yield return 0;
		}
	}

	public IEnumerator PositionMove(int tx, int ty, float time)
	{
		return PositionMove (tx, ty, time, Easing.Linear);
	}

	public IEnumerator PositionMove(int point, float time, Easing.EasingDelegate easing)
	{
		var position = Map.GetLayer (FieldLayer.Switch).Find (point - 1);
		yield return PositionMove ((int)position.x, (int)position.y, time, easing);
	}

	/// <summary>
	/// Tries the tile beside the target in each given direction, or in every Direction if none are
	/// given, sorts the candidates with FieldDistance, walks to the best one and faces the target
	/// if it arrived.
	/// </summary>
	public IEnumerator MoveTarget(FieldCharacter target, float time = 0.2f, int range = 3, params Direction[] dirs)
	{
		while (IsTransition) {
			yield return 0;
		}
		dirs = dirs.Length == 0 ? (Direction[])Enum.GetValues (typeof(Direction)) : dirs;
		var backupCollider = EnableCollider;
		EnableCollider = false;

		var list = new List<FieldDistance> ();
		Array.ForEach (dirs, dir => {
			var goal = target.TilePosition + dir.Position ();
			if (!Collider.Collision((int)goal.x, (int)goal.y)) {
				var routes = Astar.Search(Collider, TileX, TileY, (int)goal.x, (int)goal.y, range);
				list.Add(new FieldDistance(dir, TilePosition, goal, routes));
			}
		});

		// Restores the collider flag that was switched off for the searches.
		EnableCollider = backupCollider;
		list.Sort ();
		if (list.Count == 0) {
			yield break;
		}
		// Uses the best direction's neighbour tile even when its route stops short; Move then
		// searches again with the same range.
		var nearest = list[0].Direction.Apply (target.TilePosition);
		yield return Move ((int)nearest.x, (int)nearest.y, time, range);
		if (TileX == (int)nearest.x && TileY == (int)nearest.y) {
			// The facing turns toward the target only when the goal tile was reached.
			Dir = list[0].Direction.Reverse ();
		}
	}

	/// <summary>
	/// Each pass sets alpha to 1 and fades it to 0 over 0.2 s; the tween's completion decrements
	/// number, and each pass waits 0.25 s, so the default of 4 gives four fades.
	/// </summary>
	public IEnumerator Flash(int number = 4)
	{
		while (number > 0) {
			ColorA = 1;
			To (_o => number--, Easing.OutExpo, "time", 0.2f, "alpha", 0);
			yield return new CydetecWaitForSeconds (0.25f);
		}
	}

	public void StopLimitMove()
	{
		// Acts only while a route is held and lets the current step finish before SetStay.
		if (Routes != null) {
			StopAllCoroutines ();
			StartCoroutine (StartStop ());
		}
	}

	IEnumerator StartStop()
	{
		while (IsTransition) {
			yield return 0;
		}
		SetStay ();
	}

	IEnumerator StartMove(float time)
	{
		while (IsTransition) {
			yield return 0;
		}
		// The local copy keeps the loop on this route even after Routes is reassigned.
		var routes = Routes;
		for (int i = 0; i < routes.Length; i++) {
			var route = routes [i];
			var tx = (int)route.x;
			var ty = (int)route.y;
			// Faces the next tile as seen from the current one.
			Dir = DirectionExtensions.Toward (dir, TileX, TileY, tx, ty);
			To (_o => {
				// Runs when the step's tween completes: Z comes from the destination row and
				// Priority, then Moved is raised.
				Z = 11f + ty + Priority;
				if (Moved != null) Moved(this, tx, ty, Routes.Length == 0 || route == Routes[Routes.Length - 1]);
			}, Easing.Linear, "x", Map.ToWorldX (tx), "y", Map.ToWorldY (ty), "time", time);
			// LimitMove searches from here while this step is still tweening.
			NextPosition = route;
			while (IsTransition) {
				yield return 0;
			}
		}
		SetStay ();
	}

	private void SetStay()
	{
		// Clearing Routes makes later Dir changes use stay animations, and resetting LastPosition
		// lets LimitMove accept the same target again.
		Routes = null;
		LastPosition = new Vector2 (-1, -1);
		CharaSprite.Player.ChangeAnim (Data.GetStayAnim (Dir));
	}

	public void Write(BinaryWriter bw)
	{
		// Order must match CreateCharacter(BinaryReader).
		bw.Write (Data.characterName.ToString ());
		bw.Write (TileX);
		bw.Write (TileY);
		bw.Write (Z);
		bw.Write (EventIndex);
		bw.Write (Dir.ToString ());
		// A null SpecialAnim is stored as empty, which CreateCharacter skips when restoring; its
		// play count follows.
		bw.Write (SpecialAnim == null ? string.Empty : SpecialAnim);
		bw.Write (CharaSprite.Player.Sprite.PlayCount);
		bw.Write (EnableCollider);
		bw.Write (Shadow);
	}

	private void Init(CharacterName name, UIUniMap map, IAstarCollider collider, int x, int y, int eventIndex)
	{
		Data = FieldCharacterData.Get (name);
		Map = map;
		// The initial Z is 11 plus the row, without Priority.
		Position = new Vector3 (Map.ToWorldX (x), Map.ToWorldY (y), 11f + y);
		// Dir still holds its field default, Down, at this point.
		CharaSprite = UISprite.CreateSpriteView (Data.GetStayAnim (Dir), 0, 0);
		CharaSprite.SetParent (this);
		ShadowImage = Data.CreateShadow ();
		if (ShadowImage != null) ShadowImage.SetParent (this);
		LastPosition = new Vector2 (-1, -1);
		Collider = collider;
		EnableCollider = true;
		// Setting Dir after CharaSprite exists applies the stay animation, since Routes is still
		// null.
		Dir = Direction.Down;
		EventIndex = eventIndex;
		UserInteraction = true;
	}
}
