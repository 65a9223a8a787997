/*
 * Axis-aligned rectangle shape. Its box starts indexX, indexY past the owner-plus-offset point and
 * extends width by height toward the positive axes.
 */
using System.Windows;
using GameHelper.Model;

namespace GameHelper.Collisions
{
    public class CollisionRect : Collision
    {
        public double indexX;//始点座標からの始端座標
        public double indexY;
        public double width;//矩形の幅
        public double height;//高さ

        /// <summary>
        /// CollisionRectのコンストラクタ
        /// </summary>
        public CollisionRect(Object owner) : base(owner) { }

    }
}
