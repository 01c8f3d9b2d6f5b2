/*
 * Tests pathfinding on small text maps that the host builds with one character per tile, x running
 * along each string and y across the strings, laid out on the x-z plane. Routes come back as lists
 * of tile positions for one grid type, and the tests compare them as text. They also check that a
 * tile closed or opened through host commands changes later answers, that a unit walks a route in
 * the expected time, and that gizmos draw one icon per tile.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PathfindingTests : HostTest
{
    // A city block: buildings around, a sidewalk on each side of a road, a crossing at 2,2,
    // and a blocked sidewalk tile at 4,3.
    static readonly string[] city = { "bbbbbb", "sssssb", "rrcrrb", "ssssSb", "bbbbbb" };

    /// <summary>
    /// Grid y maps to world z, and the height stays 0.
    /// </summary>
    static Vector3 at(int x, int y) => new Vector3(x, 0, y);

    string route(int x1, int y1, int x2, int y2, PathfindingGrid.gridType type, bool diagonals = false)
    {
        List<Vector3> way = host.map.findPath(at(x1, y1), at(x2, y2), type, diagonals);
        // No list prints as null and an empty list as an empty string, which keeps the two failure
        // results apart.
        return way == null ? "null" : string.Join(" ", way.Select(p => $"{p.x},{p.z}"));
    }

    [Fact]
    public void FindPathFollowsEachGridTypeAndAnswersRepeatsFromTheCache()
    {
        host.buildMap(city);
        Assert.Equal("0,1 1,1 2,1 2,2 2,3 1,3 0,3", route(0, 1, 0, 3, PathfindingGrid.gridType.sidewalk));
        Assert.Equal("0,2 1,2 2,2 3,2 4,2", route(0, 2, 4, 2, PathfindingGrid.gridType.road));
        // Building tiles follow row 0 and then column 5; with diagonals, the step from 4,0 to 5,1
        // saves a tile.
        Assert.Equal("0,0 1,0 2,0 3,0 4,0 5,0 5,1 5,2", route(0, 0, 5, 2, PathfindingGrid.gridType.buidingArea));
        Assert.Equal("0,0 1,0 2,0 3,0 4,0 5,1 5,2 5,3 5,4", route(0, 0, 5, 4, PathfindingGrid.gridType.buidingArea, true));
        // An unreachable goal, here a building tile on the sidewalk grid, gives an empty list,
        // while a blocked start or a goal off the map gives null.
        Assert.Equal("", route(0, 1, 5, 2, PathfindingGrid.gridType.sidewalk));
        Assert.Equal("null", route(4, 3, 0, 3, PathfindingGrid.gridType.sidewalk));
        Assert.Equal("null", route(0, 1, 9, 9, PathfindingGrid.gridType.sidewalk));
        List<Vector3> first = host.map.findPath(at(0, 1), at(0, 3), PathfindingGrid.gridType.sidewalk, false);
        // The same arguments return the same list instance from the cache.
        Assert.Same(first, host.map.findPath(at(0, 1), at(0, 3), PathfindingGrid.gridType.sidewalk, false));
    }

    [Fact]
    public void ClosingAndOpeningATileChangesTheRoutesThatFollow()
    {
        host.buildMap(city);
        Assert.Equal("0,1 1,1 2,1 2,2 2,3 1,3 0,3", route(0, 1, 0, 3, PathfindingGrid.gridType.sidewalk));
        host.run("block 2 1 sidewalk");
        // Without diagonals, 2,1 is the top sidewalk's only link to the crossing, so closing it
        // leaves no route.
        Assert.Equal("", route(0, 1, 0, 3, PathfindingGrid.gridType.sidewalk));
        host.run("open 2 1 sidewalk");
        Assert.Equal("0,1 1,1 2,1 2,2 2,3 1,3 0,3", route(0, 1, 0, 3, PathfindingGrid.gridType.sidewalk));
    }

    [Fact]
    public void AUnitWalksAlongTheSidewalksToItsTarget()
    {
        host.buildMap(city);
        // The sidewalk route through the crossing is five tiles long, so 3.5 to 5 seconds allows
        // about 1 to 1.4 tiles per second.
        Vector3 stopped = host.walk(at(0, 1), at(3, 3), out float seconds);
        Assert.True(Vector3.Distance(stopped, at(3, 3)) <= 0.1f);
        Assert.InRange(seconds, 3.5f, 5f);
    }

    [Fact]
    public void GizmosShowEachTileTypeAndBlockedTiles()
    {
        // R gives the wayBlock icon, as a blocked tile does.
        host.buildMap(new[] { "bRs" });
        host.run("gizmos");
        Assert.Equal(new[] { "Icon building.png at (0.00, 0.00, 0.00)", "Icon wayBlock.png at (1.00, 0.00, 0.00)", "Icon sidewalk.png at (2.00, 0.00, 0.00)" },
            output.ToString().Trim().Split('\n').Select(line => line.Trim()));
    }
}
