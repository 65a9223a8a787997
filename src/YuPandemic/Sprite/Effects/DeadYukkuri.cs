/*
 * Corpse effect view. It shows the race image, anchors the control so the effect position is its
 * bottom centre, and plays its storyboard once loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using YuPandemic.Model.Characters;

namespace YuPandemic.Sprite.Effects
{
    public partial class DeadYukkuri : UserControl
    {
        private double drawPosY;
        private double drawPosX;

        public DeadYukkuri(Model.Effect.Effect ef)
        {
            InitializeComponent();
            ef.usercontrol = this;
            // The cast throws unless the effect is a DeadYukkuri, so only that model can be passed
            // here.
            var deadYukkuri = (Model.Effect.DeadYukkuri)ef;

            // Only Race.Marisa shows the Marisa image. Every other race falls through to the Reimu
            // image.
            switch (deadYukkuri.race)
            {
                case Model.Characters.Race.Marisa:
                    imageMarisa.Visibility = Visibility.Visible;
                    imageReimu.Visibility = Visibility.Collapsed;
                    break;
                default:
                    imageMarisa.Visibility = Visibility.Collapsed;
                    imageReimu.Visibility = Visibility.Visible;
                    break;
            }

            // The offsets are set before SetProperty, which adds them to the effect position.
            // Example: an effect at (100, 200) on a 40 by 30 control gets its top-left at (80,
            // 170).
            drawPosY = -(this.Height); // 描画位置のオフセット
            drawPosX = -0.5 * (this.Width);  // 描画位置のオフセット
            SetProperty(ef);
        }


        public void SetProperty(Model.Effect.Effect ef)
        {

            this.SetValue(Canvas.LeftProperty, ef.position.X + drawPosX);
            this.SetValue(Canvas.TopProperty, ef.position.Y + drawPosY);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Storyboard1.Begin();
        }
    }
}
