using UnityEngine;
using System.Collections.Generic;

public class PathUnit : MonoBehaviour
{
    public Vector3 targetPos;
    private List<Vector3> targetWay = new List<Vector3>();
    private bool found;
    private int moveNextNode;

    // Use this for initialization
    void Start()
    {
      getWayToTarget();
    }

    // Update is called once per frame
    void Update()
    {
      // Waypoints are visited in list order, moving at 1.2 units per second.
      if (found)
      {
        Vector3 nextPos = targetWay[moveNextNode];
        if (Vector3.Distance(transform.position, nextPos) > 0.1f)
        {
          transform.position = Vector3.MoveTowards(transform.position, nextPos, Time.deltaTime * 1.2f);
          transform.LookAt(nextPos);
        }
        else
        {
          // Within 0.1 units of the last waypoint, movement stops by clearing found.
          if (moveNextNode < targetWay.Count - 1)
          {
            moveNextNode++;
          }
          else
          {
            found = false;
          }
        }
      }
    }

    void getWayToTarget()
    {
      targetWay.Clear();
      // Units walk on the sidewalk grid, without diagonals.
      List<Vector3> way = FindObjectOfType<PathfindingControl>().findPath(transform.position, targetPos, PathfindingGrid.gridType.sidewalk, false);
      if (way != null && way.Count > 0)
      {
        // findPath hands back its cached list, so the waypoints are copied.
        targetWay.AddRange(way);
        moveNextNode = 0;
        found = true;
      }
    }
}
