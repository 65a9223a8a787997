/*
 * Hit effect view centred on the effect position. Its position is set once in the constructor with
 * no Moved subscription, so it does not follow later moves of the model. The storyboard starts
 * when the control loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using YuPandemic.Model.Characters;

namespace YuPandemic.Sprite.Effects
{
    public partial class Hit : UserControl
    {
        private double drawPosY;
        private double drawPosX;

        public Hit(Model.Effect.Effect ef)
        {
            InitializeComponent();
            ef.usercontrol = this;


            // Shifting by half the size in each direction puts the control's centre on the effect
            // position.
            drawPosY = -0.5 * (this.Height); // 描画位置のオフセット
            drawPosX = -0.5 * (this.Width);  // 描画位置のオフセット

            this.SetValue(Canvas.LeftProperty, ef.position.X + drawPosX);
            this.SetValue(Canvas.TopProperty, ef.position.Y + drawPosY);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Storyboard1.Begin();
        }
    }
}
