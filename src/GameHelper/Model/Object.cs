using System.Windows;
using GameHelper.Collisions;

namespace GameHelper.Model
{
    /// <summary>
    /// ゲーム上の当たり判定などをとるモデルの基底クラス
    /// </summary>
    public class Object
    {
        /// <summary>
        /// Collision shapes add their own offset to this point.
        /// </summary>
        public Point position;//座標

        public Collision collision;//あたり判定オブジェクト
    }
}
