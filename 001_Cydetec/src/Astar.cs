/*
 * Runs an A* search over integer grid cells. Search expands nodes from a cost-sorted open list and
 * asks the IAstarCollider which neighbour cells are blocked. It links each new node to its parent,
 * so CreateRoute can walk back to the start. The open and closed lists are static and shared, so
 * calls must not overlap; both are cleared on entry and again by CreateRoute.
 */
using UnityEngine;
using System.Collections.Generic;
using Cydetec;
public static class Astar
{
    private static Direction[] Directions
    {
        get;
        set;
    }
    private static List<AstarNode> OpenNodes
    {
        get;
        set;
    }
    private static List<AstarNode> CloseNodes
    {
        get;
        set;
    }
    static Astar()
    {
        // Includes every Direction value; a value whose offset is zero lands back on the node
        // being expanded, which is already closed and so is skipped.
        Directions = System.Enum.GetValues(typeof(Direction)) as Direction[];
        OpenNodes = new List<AstarNode>();
        CloseNodes = new List<AstarNode>();
    }
    public static Vector2[] Search(IAstarCollider collider, int x1, int y1, int x2, int y2, int range)
    {
        OpenNodes.Clear();
        CloseNodes.Clear();
        var start = new AstarNode(x1, y1);
        var end = new AstarNode(x2, y2);
        start.SetHeuristicCost(end);
        OpenNodes.Add(start);
        while (OpenNodes.Count > 0)
        {
            // OpenNodes is re-sorted after every insertion, so its front holds the lowest
            // estimated cost.
            var calc = OpenNodes.RemoveFirst();
            CloseNodes.Add(calc);
            if (calc == end)
            {
                return CreateRoute(calc);
            }
            var cost = calc.RouteCost + 1;
            // range caps route length in steps, and zero or below means no cap; with range 3, a
            // node already 3 steps out gives cost 4 and is not expanded.
            if (cost > range && range > 0)
            {
                continue;
            }
            foreach (Direction direction in Directions)
            {
                var position = direction.Apply(calc.Position);
                if (collider.Collision((int)position.x, (int)position.y))
                {
                    continue;
                }
                var node = new AstarNode(position);
                // Contains compares by Position through AstarNode.Equals, so each cell is queued
                // at most once.
                if (OpenNodes.Contains(node) || CloseNodes.Contains(node))
                {
                    continue;
                }
                node.SetParent(calc);
                node.SetHeuristicCost(end);
                OpenNodes.Add(node);
                OpenNodes.Sort();
            }
        }
        // When the goal is unreachable, the closed node with the lowest estimated cost becomes the
        // end of a partial route.
        CloseNodes.Sort();
        return CreateRoute(CloseNodes[0]);
    }

    private static Vector2[] CreateRoute(AstarNode node)
    {
        var list = new List<Vector2>();
        // The start node has no parent and is left out, so a search whose start equals its end
        // returns an empty array.
        while (node.ParentNode != null)
        {
            list.Add(node.Position);
            node = node.ParentNode;
        }
        list.Reverse();
        CloseNodes.Clear();
        OpenNodes.Clear();
        return list.ToArray();
    }
}
