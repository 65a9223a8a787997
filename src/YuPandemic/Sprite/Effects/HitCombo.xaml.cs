/*
 * Builds the visual for a combo-hit effect, places it on a canvas centred on the effect's
 * position, and plays its storyboard once the control is loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using YuPandemic.Model.Effect;

namespace YuPandemic.Sprite.Effects
{
    public partial class HitCombo : UserControl
    {
        private double drawPosY;
        private double drawPosX;

        public HitCombo(Model.Effect.Effect ef)
        {
            InitializeComponent();
            // Links the effect back to this control.
            ef.usercontrol = this;
            // Half the size is subtracted so the position marks the centre; for example, width 40
            // at X 100 gives Left 80.
            drawPosY = -0.5 * Height;
            drawPosX = -0.5 * Width;

            SetValue(Canvas.LeftProperty, ef.position.X + drawPosX);
            SetValue(Canvas.TopProperty, ef.position.Y + drawPosY);
        }

        private void userControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Storyboard1.Begin();
        }
    }
}
