/*
 * View for a background model. It copies the model's image type and position onto the control at
 * construction, and again each time the model raises Moved. The model raises Moved on every Update
 * and every Type change.
 */
using System.Windows;
using System.Windows.Controls;
using YuPandemic.Model.Background;


namespace YuPandemic.Sprite.Background
{
    public partial class BG : UserControl
    {
        public BG(Model.Background.BG bg)
        {
            InitializeComponent();

            SetProperty(bg);
            bg.Moved += new System.EventHandler(model_moved);
        }

        /// <summary>
        /// UserControlに値を設定する
        /// </summary>
        public void SetProperty(Model.Background.BG bg)
        {
            // All images are hidden first, so exactly one is visible for type0 to type3. Any other
            // value, such as num, leaves all of them hidden.
            this.Image0.Visibility = Visibility.Collapsed;
            this.Image1.Visibility = Visibility.Collapsed;
            this.Image2.Visibility = Visibility.Collapsed;
            this.Image3.Visibility = Visibility.Collapsed;
            switch (bg.Type)
            {
                case Model.Background.BG.ImageType.type0:
                    this.Image0.Visibility = Visibility.Visible;
                    break;
                case Model.Background.BG.ImageType.type1:
                    this.Image1.Visibility = Visibility.Visible;
                    break;
                case Model.Background.BG.ImageType.type2:
                    this.Image2.Visibility = Visibility.Visible;
                    break;
                case Model.Background.BG.ImageType.type3:
                    this.Image3.Visibility = Visibility.Visible;
                    break;
            }

            // The model position maps straight to Canvas coordinates, which take effect only when
            // the control sits in a Canvas.
            this.SetValue(Canvas.LeftProperty, bg.position.X);
            this.SetValue(Canvas.TopProperty, bg.position.Y);
        }

        /// <summary>
        /// モデルから更新メソッドが呼ばれた場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void model_moved(object sender, System.EventArgs e)
        {
            // The sender is the model that raised Moved, so this view follows whichever model it
            // was built for.
            this.SetProperty((Model.Background.BG)sender);
        }
    }
}
