/*
 * Title screen that shows the high score. Its start button replaces it with a new GameScreen
 * through the parent PageSwitcher, and its high-score button calls HighScoreControl.GetHighScore.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace YuPandemic
{
    public partial class Title : UserControl
    {
        public Title()
        {
            InitializeComponent();
            TextBlockHighScore.Text = HighScore._highestScore;
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            BeToGame();
        }

        private void BeToGame()
        {
            // The parent must be a PageSwitcher. That same switcher is passed to the new
            // GameScreen and then navigates to it.
            PageSwitcher pageSwitcher = Parent as PageSwitcher;
            GameScreen gs = new GameScreen(pageSwitcher);
            pageSwitcher.Navigate(gs);
        }

        private void HighScoreButton_Click(object sender, RoutedEventArgs e)
        {
            HighScoreControl.GetHighScore();
        }
    }
}
