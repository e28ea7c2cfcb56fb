/*
 * A candidate approach to a tile beside a target, ordered so List.Sort in
 * FieldCharacter.MoveTarget puts the best first. It compares how close each route's last tile ends
 * to its goal, truncated to an int, then route length. An empty route is measured from its start
 * tile.
 */
using UnityEngine;
using System;

public class FieldDistance: IComparable<FieldDistance>
{
	public FieldDistance(Direction dir, Vector2 start, Vector2 goal, Vector2[] routes)
	{
		Direction = dir;
		Start = start;
		Goal = goal;
		Routes = routes;
	}

	public Direction Direction { get; private set; }
	private Vector2[] Routes { get; set; }
	private Vector2 Start { get; set; }
	private Vector2 Goal { get; set; }
	/// <summary>
	/// Valid only for a non-empty route; CompareTo checks the length before reading it.
	/// </summary>
	private Vector2 Last { get { return Routes [Routes.Length - 1]; }}

	public int CompareTo(FieldDistance other)
	{
		if (Routes.Length == 0) {
			if (other.Routes.Length == 0) return 0;
			var delta = (int)(Vector2.Distance (Start, Goal) - Vector2.Distance (other.Last, other.Goal));
			// A truncated tie sorts this empty route first, e.g. distances 2.5 and 2.1 give
			// (int)0.4 = 0 and return -1.
			if (delta == 0) return -1;
			return delta;
		} else if (other.Routes.Length == 0 && other.Start == other.Goal) {
			return 1;
		} else if (other.Routes.Length == 0) {
			return (int)(Vector2.Distance (Last, Goal) - Vector2.Distance (other.Start, other.Goal));
		}
		var sa = (int)(Vector2.Distance (Last, Goal) - Vector2.Distance (other.Last, other.Goal));
		if (sa == 0) {
			// At equal truncated distance the shorter route comes first.
			return Routes.Length - other.Routes.Length;
		}
		return sa;
	}
}
