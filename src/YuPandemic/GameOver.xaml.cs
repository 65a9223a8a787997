/*
 * Game-over screen. It shows the final score, hides the game-over image after a full clear, and
 * shows the high-score posting form for a new high score. Clicking anywhere, or clicking the title
 * button, opens a new Title page through the parent PageSwitcher.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Printing;
using System.Windows.Resources;
using System.Windows.Input;
using System.Globalization;

namespace YuPandemic
{
    public partial class GameOver : UserControl
    {
        private int score;
        public int Score
        {
            set
            {
                // For example, 1234567 is shown as 1,234,567 whatever the user's culture.
                score = value;
                // スコアを3桁ずつ「,」追加書式に変える
                ScoreText.Text = score.ToString("N0", CultureInfo.InvariantCulture);
            }
        }

        public bool IsAllClear;
        public bool IsNewHighScore;

        // コンストラクタ
        public GameOver(FrameworkElement parent)
        {
            InitializeComponent();
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Requires the control to be hosted directly in a PageSwitcher.
            PageSwitcher ps = this.Parent as PageSwitcher;
            Title title = new Title();
            ps.Navigate(title);
        }

        private void BtnToTitle_Click(object sender, RoutedEventArgs e)
        {
            PageSwitcher ps = this.Parent as PageSwitcher;
            Title title = new Title();
            ps.Navigate(title);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // IsAllClear and IsNewHighScore are read only when the control loads, so they must be
            // set before it is shown.
            if (IsAllClear)
            {
                GameOver01Image.Visibility = Visibility.Collapsed;
            }
            if (IsNewHighScore)
            {
                HighScoreControl.Visibility = Visibility.Visible; // ハイスコアポスティング画面の表示
                // The posting form gets the plain digits, e.g. "1234567", not the comma-formatted
                // text.
                HighScoreControl.Score = score.ToString(); //スコア格納
            }
        }
    }
}
