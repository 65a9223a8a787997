/*
 * Base for game models. It adds motion fields and a Moved callback that views subscribe to, raised
 * through OnMoved whenever a model updates or changes state.
 */
using System;
using System.Windows;
using GameHelper;
using GameHelper.Model;
using System.Windows.Controls;

namespace YuPandemic.Model
{
    public abstract class BaseObject : GameHelper.Model.Object
    {
        public EventHandler Moved;
        public Point velocity;//速度
        public double speed;//スピード
        public double radian;//座標を回転する用

        //画像を紐付けるとするならここ
        public UserControl usercontrol;

        /// <summary>
        /// Each subclass decides what removal does.
        /// </summary>
        public abstract void Remove();   // 消滅するとき

        /// <summary>
        /// 動いた時のイベント発火用メソッド
        /// </summary>
        /// <param name="sender"></param>
        protected void OnMoved(object sender)
        {
            // With no subscriber, nothing is raised.
            if (this.Moved != null)
                this.Moved(sender, new EventArgs());
        }
        /// <summary>
        /// ゲームフレームワークでの動作用メソッド
        /// </summary>
        public virtual void Update()
        {
            OnMoved(this);
        }
    }
}
