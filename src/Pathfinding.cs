using System;
using System.Collections.Generic;

/// <summary>
/// A* search on a grid of width by height cells, each open or closed.
/// </summary>
public class Pathfinding
{
    private readonly int width, height;
    private readonly bool[,] obstacles;

    public Pathfinding(int width, int height)
    {
      this.width = width;
      this.height = height;
      obstacles = new bool[width, height];
    }

    public void SetObstacle(int x, int y, bool isObstacle)
    {
      obstacles[x, y] = isObstacle;
    }

    /// <summary>
    /// The cells of a shortest route from start to end, both included, as {x, y} in walking order,
    /// with diagonal steps only when diagonals is true. Empty when there is no route.
    /// </summary>
    public List<int[]> FindPath(int startX, int startY, int endX, int endY, bool diagonals)
    {
      List<int[]> path = new List<int[]>();
      if (!isOpen(startX, startY) || !isOpen(endX, endY))
        return path;
      int start = startY * width + startX, end = endY * width + endX;
      float[] cost = new float[width * height];
      int[] cameFrom = new int[width * height];
      Array.Fill(cost, float.MaxValue);
      cost[start] = 0;
      PriorityQueue<int, float> open = new PriorityQueue<int, float>();
      open.Enqueue(start, 0);
      while (open.TryDequeue(out int current, out _))
      {
        if (current == end)
        {
          for (int cell = end; cell != start; cell = cameFrom[cell])
            path.Add(new[] { cell % width, cell / width });
          path.Add(new[] { startX, startY });
          path.Reverse();
          return path;
        }
        int x = current % width, y = current / width;
        for (int dx = -1; dx <= 1; dx++)
        {
          for (int dy = -1; dy <= 1; dy++)
          {
            bool diagonal = dx != 0 && dy != 0;
            if ((dx == 0 && dy == 0) || (diagonal && !diagonals) || !isOpen(x + dx, y + dy))
              continue;
            int next = current + dy * width + dx;
            float nextCost = cost[current] + (diagonal ? 1.4142135f : 1f);
            if (nextCost < cost[next])
            {
              cost[next] = nextCost;
              cameFrom[next] = current;
              open.Enqueue(next, nextCost + estimate(x + dx, y + dy, endX, endY, diagonals));
            }
          }
        }
      }
      return path;
    }

    private bool isOpen(int x, int y)
    {
      return x >= 0 && y >= 0 && x < width && y < height && !obstacles[x, y];
    }

    /// <summary>
    /// Never more than the real cost: Manhattan distance, or octile distance with diagonals.
    /// </summary>
    private static float estimate(int x, int y, int endX, int endY, bool diagonals)
    {
      int dx = Math.Abs(endX - x), dy = Math.Abs(endY - y);
      if (!diagonals)
        return dx + dy;
      return Math.Max(dx, dy) + 0.4142135f * Math.Min(dx, dy);
    }
}
