/*
 * Runs the 2D and 3D grid finders, first on the map they start with and then on small maps the
 * tests assign. The tests check that a path starts and ends at the requested cells, its node
 * count, a cell it must pass through, and a null result when the goal cannot be reached.
 */
using Xunit;

public class AStarTests
{
    [Fact]
    public void GridSearch2DGoesRoundTheWall()
    {
        var path = new AStar2D.AStarFinder().findPath(0, 0, 4, 3);

        Assert.NotNull(path);
        Assert.Equal((0, 0), (path[0].x, path[0].y));
        Assert.Equal((4, 3), (path[path.Count - 1].x, path[path.Count - 1].y));
        Assert.Contains(path, n => n.x == 2 && n.y == 4);
        Assert.Equal(10, path.Count);
    }

    [Fact]
    public void GridSearch2DReportsNoneWhenTheGoalIsWalledOff()
    {
        var finder = new AStar2D.AStarFinder();
        // The array is symmetric, so x,y and y,x indexing give the same grid. Taking 1 as open,
        // cell (2,2) is open but (1,2), (2,1) and (1,1) are all 0, so no path exists. Cells (0,0),
        // (1,0) and (2,0) are all 1, which gives the three-node path.
        finder.map = AStar2D.Map2D.newMap(new int[,] { { 1, 1, 1 }, { 1, 0, 0 }, { 1, 0, 1 } });
        Assert.Null(finder.findPath(0, 0, 2, 2));
        Assert.Equal(3, finder.findPath(0, 0, 2, 0).Count);
    }

    [Fact]
    public void GridSearch3DGoesRoundTheWall()
    {
        var path = new AStar3D.AStarFinder().findPath(0, 0, 0, 4, 4, 4);

        Assert.NotNull(path);
        Assert.Contains(path, n => n.x == 2 && n.y == 4 && n.z == 4);
        Assert.Equal(13, path.Count);
    }

    [Fact]
    public void GridSearch3DReadsFlagsAsXYZAndStopsAtWalls()
    {
        // Flags index as [x, y, z]. The open cells (0,0,0), (1,0,0), (2,0,0) and (2,0,1) form a
        // single chain of four nodes ending at the goal.
        var flags = new int[3, 1, 2];
        flags[0, 0, 0] = 1; flags[1, 0, 0] = 1; flags[2, 0, 0] = 1; flags[2, 0, 1] = 1;
        var finder = new AStar3D.AStarFinder();
        finder.map = AStar3D.Map3D.newMap(flags);

        Assert.Equal(4, finder.findPath(0, 0, 0, 2, 0, 1).Count);
        // Clearing (1,0,0) cuts the only link in that chain, so the same search must now fail.
        flags[1, 0, 0] = 0;
        finder.map = AStar3D.Map3D.newMap(flags);
        Assert.Null(finder.findPath(0, 0, 0, 2, 0, 1));
    }
}
