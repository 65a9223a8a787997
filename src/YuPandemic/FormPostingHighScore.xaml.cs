/*
 * Dialog for posting a score to an online ranking and viewing the results. The caller sets Score,
 * and submitting sends the name and score through Ranking. Ranking's error event re-enables the
 * submit button, and its receive event fills the ranking grid. PostingCanvas holds the entry form
 * and Result holds the ranking view; cancel and close hide both along with the control itself.
 */
using System.Windows;
using System.Windows.Controls;
using GameHelper;

namespace YuPandemic
{
    public partial class FormPostingHighScore : UserControl
    {
        private string score;
        /// <summary>
        /// Write-only. Keeps the text for posting and displays it.
        /// </summary>
        public string Score
        {
            set
            {
                score = value;
                TextBlockScore.Text = value;
            }
        }

        // ランキング管理クラスのインスタンス作りまっせ
        Ranking ranking = new Ranking();

        public FormPostingHighScore()
        {
            InitializeComponent();

            // イベントハンドラをぶら下げる
            ranking.RankingError += new Ranking.RankingErrorHandler(error);
            ranking.RankingReceive += new Ranking.RankingReceiveHandler(receive);

            Result.Visibility = Visibility.Collapsed;
        }

        private void BtnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // An empty name is refused before anything is sent.
            if (TextName.Text == "")
            {
                MessageBox.Show("Input your name.");
                return;
            }
            ranking.PostScore(TextName.Text, score);
            // Disabled so the score cannot be posted twice while a request is pending. Only the
            // error handler turns it back on.
            BtnSubmit.IsEnabled = false;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Stops the ranking request, then hides every part of the dialog.
            ranking.Cancel();
            PostingCanvas.Visibility = Visibility.Collapsed;
            Result.Visibility = Visibility.Collapsed;
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// ランキングネーム登録なしでランキングを見る
        /// </summary>
        public void GetHighScore()
        {
            PostingCanvas.Visibility = Visibility.Collapsed;
            Result.Visibility = Visibility.Visible;
            // Requests the ranking. The grid is filled later by receive.
            ranking.GetScore();
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 通信できなかった時のハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void error(object sender, RankingErrorEventArgs e)
        {
            MessageBox.Show(e.Error);
            // Lets the user retry after a failed post.
            BtnSubmit.IsEnabled = true;
        }

        /// <summary>
        /// 通信で受け取ったデータハンドラ
        /// ここでDataGridにデータをぶち込む
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void receive(object sender, RankingReceiveEventArgs e)
        {
            //ハイスコアを設定する
            DataGridRanking.ItemsSource = e.data;

            // Switches from the entry form to the ranking view once data arrives, for both posted
            // and view-only requests.
            PostingCanvas.Visibility = Visibility.Collapsed;
            Result.Visibility = Visibility.Visible;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            PostingCanvas.Visibility = Visibility.Collapsed;
            Result.Visibility = Visibility.Collapsed;
            this.Visibility = Visibility.Collapsed;
        }
    }
}
