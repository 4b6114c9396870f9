/// <summary>
/// Filter of RouteNode.GetNearestNode, passed as an int; callers pass a literal 0 for ALL.
/// </summary>
public enum NodeSearchMode
{
    ALL,
    ONLY_WALKABLE,
    ONLY_UNWALKABLE
}
