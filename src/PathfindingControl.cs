/*
 * Keeps the scene's grid tiles and three Pathfinding instances, one each for sidewalk, road and
 * building-area travel, and turns world positions into routes. Awake calls setConfig, which marks
 * blocked tiles in each instance. findPath then maps start and end to tiles by raycast, asks the
 * instance for the requested type, and converts coordinate pairs back into tile world positions.
 * Routes are cached until setObstacle or removeObstacle clears the cache.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathfindingControl : MonoBehaviour {
    /// <summary>
    /// Tiles read by setConfig and getNodeGrid; if empty when setConfig runs, an error is logged
    /// and the component disabled.
    /// </summary>
    public List<PathfindingGrid> grid = new List<PathfindingGrid>();
    public int grid_width = 10;
    public int grid_height = 10;
    public LayerMask gridMask;
    /// <summary>
    /// Only non-empty routes are added, and the list grows until an obstacle change clears it.
    /// </summary>
    private List<WaySaved> saved = new List<WaySaved>();
    private Pathfinding _pathfindingWalk;
    private Pathfinding _pathfindingRoad;
    private Pathfinding _pathfindingBuild;
    private bool configured;
    /// <summary>
    /// One cached route, keyed by exact start and end positions, grid type and diagonal flag.
    /// </summary>
    public class WaySaved
    {
      public Vector3 start;
      public Vector3 end;
      public PathfindingGrid.gridType type;
      public bool diagonals;
      public List<Vector3> path;
      public WaySaved(Vector3 _start, Vector3 _end, PathfindingGrid.gridType _type, bool _diagonals, List<Vector3> _path)
      {
        path = _path;
        start = _start;
        end = _end;
        type = _type;
        diagonals = _diagonals;
      }
    }
    /// <summary>
    /// The filters group as (A &amp;&amp; B) || C: a tile blocks walking unless its type or type2
    /// is sidewalk and it is walkable, and blocks building or road travel unless its type is that
    /// kind and it is walkable. For example, a walkable road tile with type2 sidewalk stays open to
    /// both walking and road travel.
    /// </summary>
    public void setConfig()
    {
      if (!configured)
      {
        if (grid.Count == 0)
        {
          Debug.LogError("Pathfinding não foi gerado corretamente");
          this.enabled = false;
        }
        _pathfindingWalk = new Pathfinding(grid_width, grid_height);
        _pathfindingRoad = new Pathfinding(grid_width, grid_height);
        _pathfindingBuild = new Pathfinding(grid_width, grid_height);
        foreach (PathfindingGrid item in grid.FindAll(i => ((i.type != PathfindingGrid.gridType.sidewalk) && (i.type2 != PathfindingGrid.gridType.sidewalk) || (!i.walkable))))
        {
          _pathfindingWalk.SetObstacle(item.x, item.y, true);
        }
        foreach (PathfindingGrid item in grid.FindAll(i => ((i.type != PathfindingGrid.gridType.buidingArea) || (!i.walkable))))
        {
          _pathfindingBuild.SetObstacle(item.x, item.y, true);
        }
        foreach (PathfindingGrid item in grid.FindAll(i => ((i.type != PathfindingGrid.gridType.road) || (!i.walkable))))
        {
          _pathfindingRoad.SetObstacle(item.x, item.y, true);
        }
        configured = true;
      }
    }

    // Use this for initialization
    void Awake()
    {
      setConfig();
    }

    /// <summary>
    /// Returns null when either end is off the grid or on an unwalkable tile, and an empty list
    /// when no route exists; empty results are not cached, so they are searched again each call.
    /// </summary>
    public List<Vector3> findPath(Vector3 posStart, Vector3 posTarget, PathfindingGrid.gridType typePath, bool diagonals)
    {
      // Cached paths match on exact start, end, type and diagonals. The
      // cached list itself is returned, so callers must not modify it.
      int itemSaved = saved.FindIndex(i => i.start == posStart && i.end == posTarget && i.type == typePath && i.diagonals == diagonals);
      if (itemSaved > -1)
      {
        return saved[itemSaved].path;
      }
      PathfindingGrid start = getNode(posStart);
      PathfindingGrid end = getNode(posTarget);
      if (start == null)
      {
        Debug.LogWarning("Elemento fora da Grid");
        return null;
      }
      if (end == null)
      {
        Debug.LogWarning("Alvo fora da Grid");
        return null;
      }
      List<Vector3> result = new List<Vector3>();
      // Stays empty if typePath matches none of the checks below.
      List<int[]> path = new List<int[]>();
      if (typePath == PathfindingGrid.gridType.buidingArea)
        path = _pathfindingBuild.FindPath(start.x, start.y, end.x, end.y, diagonals);
      if (typePath == PathfindingGrid.gridType.road)
        path = _pathfindingRoad.FindPath(start.x, start.y, end.x, end.y, diagonals);
      if (typePath == PathfindingGrid.gridType.sidewalk)
        path = _pathfindingWalk.FindPath(start.x, start.y, end.x, end.y, diagonals);
      if (path.Count > 0)
      {
        foreach (int[] itemResult in path)
        {
          // Each pair is turned into its tile's world position by a linear search of grid.
          result.Add(getNodeGrid(itemResult[0], itemResult[1]).thisTransform.position);
        }
        saved.Add(new WaySaved(posStart, posTarget, typePath, diagonals, result));
      }
      return result;
    }

    /// <summary>
    /// Starts half a unit above posNode so a point resting on a tile still hits it; returns null
    /// when nothing is hit or the tile is unwalkable.
    /// </summary>
    public PathfindingGrid getNode(Vector3 posNode)
    {
      posNode.y += 0.5f;
      RaycastHit hit;
      PathfindingGrid myNode = null;
      if (Physics.Raycast(posNode, Vector3.down, out hit, 20, gridMask))
      {  // In this case, I made an arbitrary assumption that no objects further than 20 units below the object are relevant targets.
        myNode = hit.collider.GetComponent<PathfindingGrid>();
        if (!myNode.walkable)
        {
          return null;
        }
      }
      return myNode;
    }
    /// <summary>
    /// Same raycast as getNode, but keeps unwalkable tiles.
    /// </summary>
    public PathfindingGrid getNodeT(Vector3 posNode)
    {
      posNode.y += 0.5f;
      RaycastHit hit;
      PathfindingGrid myNode = null;
      if (Physics.Raycast(posNode, Vector3.down, out hit, 20, gridMask))
      {  // In this case, I made an arbitrary assumption that no objects further than 20 units below the object are relevant targets.
        myNode = hit.collider.GetComponent<PathfindingGrid>();
      }
      return myNode;
    }

    /// <summary>
    /// Returns null when no tile has these coordinates.
    /// </summary>
    public PathfindingGrid getNodeGrid(int posX, int posY)
    {
      return grid.Find(i => i.x == posX && i.y == posY);
    }

    /// <summary>
    /// Blocks the tile only in the instance for type, but clearing walkable makes getNode reject it
    /// for every type.
    /// </summary>
    public void setObstacle(int posX, int posY, PathfindingGrid.gridType type)
    {
      PathfindingGrid node = getNodeGrid(posX, posY);
      node.walkable = false;
      // Cached routes may cross or avoid this tile, so they are found again.
      saved.Clear();
      if (type == PathfindingGrid.gridType.buidingArea)
        _pathfindingBuild.SetObstacle(posX, posY, true);
      if (type == PathfindingGrid.gridType.road)
        _pathfindingRoad.SetObstacle(posX, posY, true);
      if (type == PathfindingGrid.gridType.sidewalk)
        _pathfindingWalk.SetObstacle(posX, posY, true);
    }
    /// <summary>
    /// Reopens the tile only in the instance for type; the others keep what setConfig or earlier
    /// calls set.
    /// </summary>
    public void removeObstacle(int posX, int posY, PathfindingGrid.gridType type)
    {
      PathfindingGrid node = getNodeGrid(posX, posY);
      node.walkable = true;
      // Cached routes may cross or avoid this tile, so they are found again.
      saved.Clear();
      if (type == PathfindingGrid.gridType.buidingArea)
        _pathfindingBuild.SetObstacle(posX, posY, false);
      if (type == PathfindingGrid.gridType.road)
        _pathfindingRoad.SetObstacle(posX, posY, false);
      if (type == PathfindingGrid.gridType.sidewalk)
        _pathfindingWalk.SetObstacle(posX, posY, false);
    }
}
