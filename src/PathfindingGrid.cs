/*
 * Grid tile holding coordinates, two type labels and a walkable flag that PathfindingControl
 * reads, and drawing an editor icon for its state.
 */
using UnityEngine;

public class PathfindingGrid : MonoBehaviour
{
  public enum gridType
  {
    buidingArea,
    road,
    sidewalk
  }
  public int x, y;
  public gridType type, type2;
  public Build buildReference;
  public Transform thisTransform;
  public bool walkable = true;

  // Use this for initialization
  void Awake()
  {
    // Cached transform that findPath reads to turn tile coordinates into world positions.
    thisTransform = this.transform;
  }

  /// <summary>
  /// The icon follows type alone; every blocked tile shows the same blocked icon.
  /// </summary>
  void OnDrawGizmos()
  {
    switch (type)
    {
      case gridType.buidingArea:
        if (walkable)
          Gizmos.DrawIcon(this.transform.position, "building.png", true);
        else
          Gizmos.DrawIcon(this.transform.position, "wayBlock.png", true);
        break;
      case gridType.road:
        if (walkable)
          Gizmos.DrawIcon(this.transform.position, "road.png", true);
        else
          Gizmos.DrawIcon(this.transform.position, "wayBlock.png", true);
        break;
      case gridType.sidewalk:
        if (walkable)
          Gizmos.DrawIcon(this.transform.position, "sidewalk.png", true);
        else
          Gizmos.DrawIcon(this.transform.position, "wayBlock.png", true);
        break;
    }
  }
}
