/*
 * Pairwise hit tests between collision shapes. IsHit rejects nulls and disabled shapes, picks the
 * circle, rectangle or segment-circle test from the concrete types of both shapes, and recurses
 * along either shape's next chain when that test finds no hit. Each test adds a shape's offset to
 * its owner's position, or to the origin when it has no owner.
 */
using System;
using System.Windows;
using GameHelper.Model;

namespace GameHelper.Collisions
{
    /// <summary>
    /// 当たり判定を取るクラス
    /// </summary>
    public class CollisionHelper
    {
        /// <summary>
        /// Circle–circle, rect–rect and circle–segment pairs (in either order) are tested. Any
        /// other mix, such as rect against circle or segment against segment, stays false for that
        /// pair, and only the chains can still produce a hit.
        /// </summary>
        public static bool IsHit(Collision a, Collision b)
        {
            bool isHit = false;
            if (a == null || b == null)
            {
                return false;
            }
            if (a.IsToCheck == false || b.IsToCheck == false)
            {
                return false;
            }

            //CollisionCircle同士の当たり判定
            if (a is CollisionCircle && b is CollisionCircle)
            {
                isHit = IsHitCircles((CollisionCircle)a, (CollisionCircle)b);
            }
            if (a is CollisionRect && b is CollisionRect)
            {
                isHit = IsHitRect((CollisionRect)a, (CollisionRect)b);
            }
            if (a is CollisionCircle && b is CollisionSegment)
            {
                isHit = IsHitSegmentCircle(a as CollisionCircle, b as CollisionSegment);
            }
            if (b is CollisionCircle && a is CollisionSegment)
            {
                isHit = IsHitSegmentCircle(b as CollisionCircle, a as CollisionSegment);
            }
            // Recursing on b.next and then on a.next pairs every node of one chain with every node
            // of the other. Some pairs are tested more than once, and the first hit ends the
            // search.
            if (b.next != null && !isHit)//同時に二つ以上当たり判定をつけた時の当たり判定補正
            {
                isHit = CollisionHelper.IsHit(a, b.next);
            }
            if (!isHit)
            {
                if (a.next != null)
                {
                    isHit = CollisionHelper.IsHit(a.next, b);
                }
            }

            return isHit;
        }

        /// <summary>
        /// 二つの円の当たり判定
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsHitCircles(CollisionCircle a, CollisionCircle b)
        {
            //当たり判定用に差分を計算
            Point aPoint = new Point(0, 0);
            if (a.Owner != null)
            {
                aPoint = a.Owner.position;
            }

            Point bPoint = new Point(0, 0);
            if (b.Owner != null)
            {
                bPoint = b.Owner.position;
            }

            double Radius = a.radius + b.radius;
            double xv = (a.position.X + aPoint.X) - (b.position.X + bPoint.X);
            double yv = (a.position.Y + aPoint.Y) - (b.position.Y + bPoint.Y);

            // Quick reject when the x or y difference exceeds the summed radius. The squared test
            // below decides the rest and counts touching circles as a hit. Example: radii 3 and 4
            // give 7, and a centre difference of (3, 4) gives 25 <= 49, so it is a hit.
            if (xv > Radius || yv > Radius)
            {
                return false;
            }
            if (xv * xv + yv * yv <= Radius * Radius)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 矩形の当たり判定
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsHitRect(CollisionRect a, CollisionRect b)
        {
            Point aPoint = new Point(0, 0);
            if (a.Owner != null)
            {
                aPoint = a.Owner.position;
            }
            Point bPoint = new Point(0, 0);
            if (b.Owner != null)
            {
                bPoint = b.Owner.position;
            }
            // Absolute boxes: owner position plus shape offset plus indexX/indexY, extending by
            // width and height.
            double x1 = aPoint.X + a.position.X;
            double x2 = bPoint.X + b.position.X;
            double y1 = aPoint.Y + a.position.Y;
            double y2 = bPoint.Y + b.position.Y;
            double left1 = x1 + a.indexX;
            double right1 = x1 + a.indexX + a.width;
            double left2 = x2 + b.indexX;
            double right2 = x2 + b.indexX + b.width;
            double top1 = y1 + a.indexY;
            double bottom1 = y1 + a.indexY + a.height;
            double top2 = y2 + b.indexY;
            double bottom2 = y2 + b.indexY + b.height;

            // The comparisons are strict, so boxes that only share an edge do not hit. For
            // example, a box spanning x 0..10 and one spanning 10..20 fail right1 > left2.
            if (left1 < right2 && right1 > left2 && top1 < bottom2 && bottom1 > top2)
            {
                return true;
            }

            return false;
        }

        public static bool IsHitSegmentCircle(CollisionCircle cir, CollisionSegment seg)
        {

            Point cirPoint = new Point(0, 0);
            double xp;
            double yp;
            if (cir.Owner != null)
            {
                cirPoint = cir.Owner.position;
            }

            xp = cirPoint.X + cir.position.X;
            yp = cirPoint.Y + cir.position.Y;
            //線分の終端座標を求める
            Point p1;
            Point p2;
            seg.GetEdgePoints(out p1, out p2);


            double distance; // varは外から入る円の中心と線分の最短距離
            double bx = p2.X - p1.X;
            double by = p2.Y - p1.Y;
            double xr = p1.X - xp;
            double yr = p1.Y - yp;
            // d is the squared segment length. Zero means both end points coincide, so the
            // distance is taken to p1 alone.
            double d = bx * bx + by * by;
            if (d == 0)
            {//線分が点だった時
                distance = System.Math.Sqrt(xr * xr + yr * yr);
            }
            else
            {
                // t is the projection of the circle centre onto the segment as a fraction from p1
                // (0) to p2 (1), and clamping picks the nearer end when the projection falls
                // outside. Example: p1 (0,0), p2 (10,0), centre (5,3) gives t = 0.5, nearest point
                // (5,0), distance 3. Centre (15,0) gives t = 1.5, clamped to 1, distance 5.
                double td = bx * xr + by * yr;
                double t = -(td / d);

                if (t < 0)
                {
                    t = 0;
                }
                if (t > 1)
                {
                    t = 1;
                }

                xr = t * bx + p1.X;
                yr = t * by + p1.Y;

                distance = System.Math.Sqrt((xr - xp) * (xr - xp) + (yr - yp) * (yr - yp));
            }
            // The segment's width is added to the radius, so it acts as extra thickness around the
            // line.
            if (distance <= cir.radius + seg.width) { return true; }
            return false;
        }
    }
}
