/*
 * Provides the search node for Astar, identified by its grid Position. Equality and == compare
 * positions only, CompareTo orders nodes by heuristic plus start cost, and SetParent chains nodes
 * so a route can be rebuilt from the goal back to the start.
 */
using UnityEngine;
using System;
public class AstarNode : IComparable<AstarNode>
{
    public AstarNode(int x, int y)
        : this(new Vector2((float)x, (float)y))
    {
    }

    public AstarNode(Vector2 position)
    {
        Position = position;
        StartCost = 0f;
        HeuristicCost = 0f;
        ParentNode = null;
    }

    public Vector2 Position
    {
        get;
        set;
    }
    public int RouteCost
    {
        get;
        set;
    }
    public float StartCost
    {
        get;
        set;
    }
    public float HeuristicCost
    {
        get;
        set;
    }
    public AstarNode ParentNode
    {
        get;
        set;
    }

    public void SetParent(AstarNode parent)
    {
        ParentNode = parent;
        // Each step adds only 0.1 while the heuristic counts whole cells, so distance to the goal
        // dominates ordering: 3 steps from the start and 2 from the goal gives 2 + 0.3 = 2.3.
        StartCost = parent.StartCost + 0.1f;
        // RouteCost counts whole steps, and it is the value Astar checks against its range limit.
        RouteCost = parent.RouteCost + 1;
    }

    public int CompareTo(AstarNode node)
    {
        // A zero heuristic means the node sits on the goal, so it sorts ahead and the goal reaches
        // the front of the open list.
        if (HeuristicCost == 0)
        {
            return -1;
        }
        if (node.HeuristicCost == 0)
        {
            return 1;
        }
        var cost1 = HeuristicCost + StartCost;
        var cost2 = node.HeuristicCost + node.StartCost;
        if (cost1 == cost2)
        {
            return 0;
        }
        return (cost1 < cost2) ? -1 : 1;
    }

    public override bool Equals(object obj)
    {
        AstarNode node = obj as AstarNode;
        if ((object)node == null)
        {
            return false;
        }
        return this == node;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public override string ToString()
    {
        return string.Format("x = {0}, y = {1}, cost = {2}", (int)Position.x, (int)Position.y,
            (this.HeuristicCost + this.StartCost));
    }

    public void SetHeuristicCost(AstarNode node)
    {
        // Manhattan distance, matching four-way movement.
        HeuristicCost = Mathf.Abs(Position.x - node.Position.x) + Mathf.Abs(Position.y - node.Position.y);
    }

    public static bool operator ==(AstarNode n1, AstarNode n2)
    {
        if (ReferenceEquals(n1, n2))
        {
            return true;
        }
        if ((object)n1 == null || (object)n2 == null)
        {
            return false;
        }
        return (n1.Position == n2.Position);
    }

    public static bool operator !=(AstarNode n1, AstarNode n2)
    {
        return (n1 == n2) == false;
    }
}
