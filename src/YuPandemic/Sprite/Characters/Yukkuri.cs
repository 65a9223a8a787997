/*
 * View for a character. On construction and on every Moved it picks the race image, scales itself
 * by age, toggles the illness marker, and places itself on the grid with a sliding offset. The
 * offset comes from GameScreen's shared frame counter, so all characters step in sync over ten
 * frames.
 */
using System.Windows;
using System.Windows.Controls;
using YuPandemic.Model.Characters;
using System.Windows.Media;


namespace YuPandemic.Sprite.Characters
{
    public partial class Yukkuri : UserControl
    {

        private double drawPosX;
        private double drawPosY;

        public Yukkuri(Model.Characters.Yukkuri yu)
        {
            InitializeComponent();

            // The model keeps a reference to this view and notifies it through Moved.
            yu.usercontrol = this;
            yu.Moved += new System.EventHandler(model_Moved);
            SetProperty(yu);
        }

        public void SetProperty(Model.Characters.Yukkuri yu)
        {
            // Only Race.Marisa uses the Marisa image; any other race shows Reimu.
            if (yu.race == Race.Marisa)
            {
                this.ImageReimu.Visibility = Visibility.Collapsed;
                this.ImageMarisa.Visibility = Visibility.Visible;
            }
            else
            {
                this.ImageReimu.Visibility = Visibility.Visible;
                this.ImageMarisa.Visibility = Visibility.Collapsed;
            }
            // 年齢に合わせたスケーリング
            if (yu.Age < Model.Characters.Yukkuri.AdultAge)
            {
                // Scale grows linearly with age and is anchored at the bottom centre, so a young
                // one grows upward from its base. Age 30 of 60 gives 0.5, and age 0 gives 0.
                ScaleTransform st = new ScaleTransform();
                st.CenterX = this.Width / 2;
                st.CenterY = this.Height;
                st.ScaleX = (1.0 / Model.Characters.Yukkuri.AdultAge) * yu.Age;
                st.ScaleY = (1.0 / Model.Characters.Yukkuri.AdultAge) * yu.Age;
                this.RenderTransform = st;
            }
            else
            {
                // Adults get an explicit 1:1 transform, replacing the last child scale.
                ScaleTransform st = new ScaleTransform();
                st.CenterX = this.Width / 2;
                st.CenterY = this.Height;
                st.ScaleX = 1;
                st.ScaleY = 1;
                this.RenderTransform = st;
            }
            // 病状表示
            if (yu.illness > 0)
            {
                this.CanvasVirus.Visibility = Visibility.Visible;
            }
            else
            {
                this.CanvasVirus.Visibility = Visibility.Collapsed;
            }
            // アニメーション

            int substatus = GameScreen.Instance.substatus % 10; // 表示用サブステータス
            // The offset starts one full cell behind the facing direction and shrinks by a tenth
            // of a cell per frame, so the sprite slides from the previous cell into its current
            // one. Example for UP: substatus 0 draws one SquareH below, 3 draws 0.7 SquareH below,
            // and 9 draws a tenth below. NO keeps a zero offset.
            drawPosX = 0;
            drawPosY = 0;
            switch (yu.way)
            {
                case Model.Characters.Yukkuri.YuWay.UP:
                    drawPosY = -(substatus * (GameScreen.SquareH / 10.0));
                    drawPosY += GameScreen.SquareH;
                    break;
                case Model.Characters.Yukkuri.YuWay.DOWN:
                    drawPosY = (substatus * (GameScreen.SquareH / 10.0));
                    drawPosY -= GameScreen.SquareH;
                    break;
                case Model.Characters.Yukkuri.YuWay.LEFT:
                    drawPosX = -(substatus * (GameScreen.SquareW / 10.0));
                    drawPosX += GameScreen.SquareW;
                    break;
                case Model.Characters.Yukkuri.YuWay.RIGHT:
                    drawPosX = (substatus * (GameScreen.SquareW / 10.0));
                    drawPosX -= GameScreen.SquareW;
                    break;
            }

            // Cell coordinates are turned into pixels with the square size before the slide offset
            // is added.
            this.SetValue(Canvas.LeftProperty, yu.X * GameScreen.SquareW + drawPosX);
            this.SetValue(Canvas.TopProperty, yu.Y * GameScreen.SquareH + drawPosY);
        }

        private void model_Moved(object sender, System.EventArgs e)
        {
            this.SetProperty((Model.Characters.Yukkuri)sender); 
        }
    }
}
