/*
 * Checks three things about AABB and AABBPool. Sweeps cut a move along one axis to the gap before
 * another box, unless the boxes do not overlap on the other two axes. Rays report whether they hit
 * a box. The pool hands its boxes out again once all of them have been used.
 */
using UnityEngine;
using Xunit;

public class AABBTests
{
    [Fact]
    public void SweepStopsAMovingBoxAtAnotherBox()
    {
        AABB wall = AABB.NewAABB(5, 0, 0, 6, 1, 1);
        AABB box = AABB.NewAABB(3.5f, 0, 0, 4.5f, 1, 1);

        // The wall starts at x 5 and the box ends at x 4.5, so a +1 move would overlap and is cut
        // to the 0.5 gap; a -2 move heads away from the wall and comes back whole.
        Assert.Equal(0.5f, wall.CalculateXOffset(box, 1f));
        Assert.Equal(-2f, wall.CalculateXOffset(box, -2f));
        // The floor tops out at y 0 and the box bottom is at 0.2, so a -0.5 drop is cut to -0.2;
        // five decimal places allow for float rounding of 0.2f.
        Assert.Equal(-0.2f, AABB.NewAABB(0, -1, 0, 1, 0, 1).CalculateYOffset(AABB.NewAABB(0, 0.2f, 0, 1, 1, 1), -0.5f), 5);
        // The wall starts at z 2 and the box ends at z 1.75, so a +1 move becomes 0.25.
        Assert.Equal(0.25f, AABB.NewAABB(0, 0, 2, 1, 1, 3).CalculateZOffset(AABB.NewAABB(0, 0, 0.75f, 1, 1, 1.75f), 1f));
    }

    [Fact]
    public void SweepIgnoresBoxesThatDoNotOverlapOnTheOtherAxes()
    {
        AABB wall = AABB.NewAABB(5, 0, 0, 6, 1, 1);
        // These boxes share only an edge face with the wall on y (then on z), and the full move
        // comes back, so touching faces do not count as overlap.
        Assert.Equal(1f, wall.CalculateXOffset(AABB.NewAABB(3.5f, 1, 0, 4.5f, 2, 1), 1f));
        Assert.Equal(1f, wall.CalculateXOffset(AABB.NewAABB(3.5f, 0, 1, 4.5f, 1, 2), 1f));
    }

    [Fact]
    public void ARayHitsABoxFarFromItsOriginAndMissesOneBesideItsPath()
    {
        AABB box = AABB.NewAABB(5, 0, 0, 6, 1, 1);
        Assert.True(box.IntersectWithRay(new Ray(new Vector3(0f, 0.5f, 0.5f), Vector3.right)));
        Assert.True(box.IntersectWithRay(new Ray(Vector3.zero, new Vector3(5.5f, 0.5f, 0.5f))));
        Assert.False(box.IntersectWithRay(new Ray(new Vector3(0.1f, 0.1f, 0.1f), new Vector3(0.1f, 1f, 0.1f))));
    }

    [Fact]
    public void PoolReusesItsBoxesRoundTheRing()
    {
        var pool = new AABBPool(2);
        AABB first = pool.GetAABB(0, 0, 0, 1, 1, 1);
        pool.GetAABB(0, 0, 0, 2, 2, 2);
        // With two boxes in the pool, the third request returns the first box again, refilled with
        // the new bounds, so its MaxX now reads 3.
        Assert.Same(first, pool.GetAABB(1, 1, 1, 3, 3, 3));
        Assert.Equal(3f, first.MaxX);
    }
}
