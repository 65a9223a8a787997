/*
 * Pins down CollisionHelper.IsHit for circles, rectangles and segments. The builders hang each
 * shape on an owner at a point, as a shape's centre is its owner's position plus its own offset,
 * and an ownerless shape sits at its offset, the origin here. Cases cover touching versus separate
 * shapes, distances to segments, chained next shapes, null or disabled shapes and both argument
 * orders.
 */
using System;
using System.Windows;
using GameHelper.Collisions;
using Xunit;

namespace GameHelper.Tests
{
    public class CollisionHelperTests
    {
        private static GameHelper.Model.Object At(double x, double y)
        {
            GameHelper.Model.Object owner = new GameHelper.Model.Object();
            owner.position = new Point(x, y);
            return owner;
        }

        private static CollisionCircle Circle(GameHelper.Model.Object owner, double radius)
        {
            CollisionCircle circle = new CollisionCircle(owner);
            circle.radius = radius;
            return circle;
        }

        private static CollisionRect Rect(double x, double y, double width, double height)
        {
            CollisionRect rect = new CollisionRect(At(x, y));
            rect.width = width;
            rect.height = height;
            return rect;
        }

        private static CollisionSegment Segment(GameHelper.Model.Object owner, double length, double radian)
        {
            CollisionSegment segment = new CollisionSegment(owner);
            segment.length = length;
            segment.Radian = radian;
            return segment;
        }

        [Fact]
        public void ObjectsHitWhenTheirShapesMeet()
        {
            // Each centre is the owner's position plus the shape's own offset.
            GameHelper.Model.Object player = At(10, 10);
            player.collision = Circle(player, 1);
            player.collision.position = new Point(2, 0);
            GameHelper.Model.Object enemy = At(20, 10);
            enemy.collision = Circle(enemy, 2);
            enemy.collision.position = new Point(-5, 0);

            // Centres (12,10) and (15,10) are 3 apart, equal to radii 1 + 2, so they touch; moving
            // the enemy to x = 21 puts its centre at 16, 4 apart.
            Assert.True(CollisionHelper.IsHit(player.collision, enemy.collision));
            enemy.position.X = 21;
            Assert.False(CollisionHelper.IsHit(player.collision, enemy.collision));
        }

        [Theory]
        [InlineData(7, 0, true)]    // touching: distance equals the sum of the radii
        [InlineData(8, 0, false)]   // apart, found by the squared distance
        [InlineData(-8, 0, false)]  // apart, found by the quick rejection
        public void CirclesHitWhenTheCentresAreWithinTheSumOfTheRadii(double x, double y, bool expected)
        {
            // Circle(null, 3) has no owner and stays at the origin, so x alone is the distance
            // between centres.
            Assert.Equal(expected, CollisionHelper.IsHit(Circle(null, 3), Circle(At(x, y), 4)));
        }

        [Theory]
        [InlineData(5, 5, true)]    // overlapping
        [InlineData(10, 0, false)]  // sharing only the right edge
        [InlineData(0, 10, false)]  // sharing only the bottom edge
        public void RectanglesHitOnlyWhenTheyOverlap(double x, double y, bool expected)
        {
            // The first rectangle spans 0 to 10 on each axis; one starting at exactly 10 shares
            // only an edge, which does not count.
            Assert.Equal(expected, CollisionHelper.IsHit(Rect(0, 0, 10, 10), Rect(x, y, 10, 10)));
        }

        [Fact]
        public void RectangleCornerIsOffsetByItsIndex()
        {
            CollisionRect moved = Rect(0, 0, 10, 10);
            // indexX shifts the first rectangle to span 10 to 20, so the one from 5 to 10 only
            // touches it and the one from 15 to 25 overlaps.
            moved.indexX = 10;
            Assert.False(CollisionHelper.IsHit(moved, Rect(5, 0, 5, 10)));
            Assert.True(CollisionHelper.IsHit(moved, Rect(15, 0, 10, 10)));
        }

        [Theory]
        [InlineData(0, 3, 10, true)]    // above the middle, within radius
        [InlineData(0, 4, 10, false)]   // above the middle, out of reach
        [InlineData(7, 2, 10, true)]    // past the end: nearest point is the end (5, 0)
        [InlineData(7, 3, 10, false)]   // past the end, though within reach of the line beyond it
        [InlineData(-7, 3, 10, false)]  // the same past the other end
        [InlineData(0, 3, 0, true)]     // zero-length segment: a point
        [InlineData(3, 3, 0, false)]
        public void CircleAgainstSegmentMeasuresToTheNearestPointOnIt(double x, double y, double length, bool expected)
        {
            // At angle 0 and length 10 the segment runs from (-5,0) to (5,0); at (7,2) the nearest
            // point (5,0) is sqrt(8) ≈ 2.83 away, under radius 3, while (7,3) gives sqrt(13) ≈
            // 3.61.
            CollisionSegment segment = Segment(null, length, 0);
            Assert.Equal(expected, CollisionHelper.IsHit(Circle(At(x, y), 3), segment));
            Assert.Equal(expected, CollisionHelper.IsHit(segment, Circle(At(x, y), 3)));
        }

        [Fact]
        public void SegmentWidthWidensItAndItsOwnerAndOffsetMoveIt()
        {
            // The vertical segment at x = 20 misses the circle, whose edge is at 21; width 1
            // closes that gap of 1, so width counts in full toward the reach and touching is a
            // hit.
            CollisionSegment segment = Segment(At(20, 0), 10, Math.PI / 2);
            CollisionCircle circle = Circle(At(24, 0), 3);
            Assert.False(CollisionHelper.IsHit(circle, segment));
            segment.width = 1;
            Assert.True(CollisionHelper.IsHit(circle, segment));
            // Its own offset moves it on from the owner's position, to x = 30.
            segment.position = new Point(10, 0);
            Assert.False(CollisionHelper.IsHit(circle, segment));
        }

        [Fact]
        public void ShapesChainedOnNextAreCheckedOnBothSides()
        {
            // far sits at (100,100), but its chained circle has no owner and sits at the origin, 1
            // from near's centre, so the hit is found through next in either order.
            CollisionCircle far = Circle(At(100, 100), 1);
            far.next = Circle(null, 1);
            CollisionCircle near = Circle(At(1, 0), 1);

            Assert.True(CollisionHelper.IsHit(near, far));
            Assert.True(CollisionHelper.IsHit(far, near));
            far.next = null;
            Assert.False(CollisionHelper.IsHit(near, far));
        }

        [Fact]
        public void NullShapesAndShapesNotToCheckNeverHit()
        {
            CollisionCircle a = Circle(null, 1);
            CollisionCircle b = Circle(null, 1);
            Assert.False(CollisionHelper.IsHit(a, null));
            Assert.False(CollisionHelper.IsHit(null, b));
            b.IsToCheck = false;
            Assert.False(CollisionHelper.IsHit(a, b));
            Assert.False(CollisionHelper.IsHit(b, a));
        }

        [Fact]
        public void PairsIsHitDoesNotHandleNeverHit()
        {
            // The radius-5 circle at the rectangle's corner overlaps it, yet the expected answer
            // is false for this pair of shape kinds.
            Assert.False(CollisionHelper.IsHit(Circle(null, 5), Rect(0, 0, 10, 10)));
        }
    }
}
