using System.Windows;
using GameHelper.Model;

namespace GameHelper.Collisions
{
    /// <summary>
    /// 線分当たり判定クラス
    /// </summary>
    public class CollisionSegment : Collision
    {
        public double length; //全体の長さ
        public double width;
        public double Radian; //傾き
        public CollisionSegment(Object owner)
            : base(owner)
        {
        }

        /// <summary>
        /// 両終点座標を返す
        /// </summary>
        public void GetEdgePoints(out Point startPoint, out Point endPoint)
        {
            // The segment is centred on its position, measured from the owner's position, or
            // from the origin when there is no owner.
            Point basePoint = position;
            if (Owner != null)
            {
                basePoint = new Point(Owner.position.X + position.X, Owner.position.Y + position.Y);
            }
            startPoint = new Point();
            endPoint = new Point();

            // Unit direction of the segment, with Radian in radians.
            double x = System.Math.Cos(Radian);
            double y = System.Math.Sin(Radian);

            // length is the full length, split evenly around the base point. Length 10 with Radian
            // 0 at (5, 5) gives (10, 5) and (0, 5).
            double halfLength = length / 2;

            startPoint.X = basePoint.X + x * halfLength;
            startPoint.Y = basePoint.Y + y * halfLength;
            endPoint.X = basePoint.X - x * halfLength;
            endPoint.Y = basePoint.Y - y * halfLength;
        }
    }
}
