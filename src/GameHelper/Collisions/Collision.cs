/*
 * Base for collision shapes. Position is an offset from the owner, and when IsToCheck is false
 * every hit test returns false.
 */
using System.Windows;
using GameHelper.Model;

namespace GameHelper.Collisions
{
    /// <summary>
    /// 当たり判定の基底クラス
    /// </summary>
    public abstract class Collision
    {
        public bool IsToCheck; //当たり判定を取るかどうか
        public Point position;//オブジェクトの基準点からの座標

        /// <summary>
        /// Links further shapes of the same owner. CollisionHelper.IsHit walks this chain.
        /// </summary>
        public Collision next;

        public Object Owner;

        public Collision(Object obj)
        {
            Owner = obj;
            next = null;
            IsToCheck = true;//trueで当たり判定する
        }
    }
}
