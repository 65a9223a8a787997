/*
 * Talks to an HTTP ranking server through WebClient's async calls: PostScore uploads one entry as
 * XML and GetScore downloads the list, each storing a new WebClient in the client field. Both
 * completion handlers go through IsAnswered, which drops cancelled replies and replies from any
 * client but the latest, clears the field, and turns a failure into RankingError. Only a good
 * reply reaches Receive, which reads the root's entry children into RankingData and raises
 * RankingReceive with them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace GameHelper
{
    /// <summary>
    /// ランキングの一件。DataGridは二つのプロパティを列として表示する
    /// </summary>
    public class RankingData
    {
        public string Name { get; set; }
        public int Score { get; set; }
    }

    public class RankingErrorEventArgs : EventArgs
    {
        public string Error;//表示するエラーメッセージ
    }

    public class RankingReceiveEventArgs : EventArgs
    {
        public List<RankingData> data;//スコアの高い順
    }

    /// <summary>
    /// オンラインランキングと通信するクラス
    /// </summary>
    public class Ranking
    {
        public delegate void RankingErrorHandler(object sender, RankingErrorEventArgs e);
        public delegate void RankingReceiveHandler(object sender, RankingReceiveEventArgs e);

        public event RankingErrorHandler RankingError;
        public event RankingReceiveHandler RankingReceive;

        /// <summary>
        /// ランキングサーバーのアドレス。既定はこのマシンのスタンドイン
        /// </summary>
        public static string ServerAddress = "http://localhost:8765/ranking";

        /// <summary>
        /// Holds only the call in flight; a new call overwrites it, so the older call's reply no
        /// longer matches in IsAnswered and is dropped.
        /// </summary>
        private WebClient client;//通信中のクライアント

        /// <summary>
        /// Posts one entry, an entry element holding name and score. The server keeps it and
        /// answers with the ranking.
        /// </summary>
        public void PostScore(string name, string score)
        {
            client = new WebClient();
            client.UploadStringCompleted += new UploadStringCompletedEventHandler(client_UploadStringCompleted);
            // The score goes out as the caller's string; a score such as "1,200" is sent as
            // written, and the tests expect it to come back as RankingError.
            XElement entry = new XElement("entry", new XElement("name", name), new XElement("score", score));
            client.UploadStringAsync(new Uri(ServerAddress), entry.ToString());
        }

        public void GetScore()
        {
            client = new WebClient();
            client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
            client.DownloadStringAsync(new Uri(ServerAddress));
        }

        public void Cancel()
        {
            if (client != null)
            {
                client.CancelAsync();
                // A reply already on its way no longer matches client, so it raises nothing.
                client = null;
            }
        }

        private void client_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (IsAnswered(sender, e)) Receive(e.Result);
        }

        private void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (IsAnswered(sender, e)) Receive(e.Result);
        }

        /// <summary>
        /// True when the reply is for the latest call and holds the ranking. A failed call raises
        /// RankingError instead.
        /// </summary>
        private bool IsAnswered(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled || sender != client)
            {
                return false;
            }
            // Clearing the field marks the call finished, so a later Cancel has nothing to cancel.
            client = null;
            if (e.Error != null)
            {
                if (RankingError != null)
                    RankingError(this, new RankingErrorEventArgs { Error = e.Error.Message });
                // Returning false keeps the handlers from reading e.Result, which throws when the
                // call failed.
                return false;
            }
            return true;
        }

        /// <summary>
        /// rankingのentryを受け取った順に読み込む
        /// </summary>
        private void Receive(string xml)
        {
            List<RankingData> data = (from el in XElement.Parse(xml).Elements("entry")
                                      select new RankingData
                                      {
                                          // A missing name element casts to null, while the score
                                          // element must be present and hold an integer or the int
                                          // cast throws.
                                          Name = (string)el.Element("name"),
                                          Score = (int)el.Element("score"),
                                      }).ToList();
            if (RankingReceive != null)
                RankingReceive(this, new RankingReceiveEventArgs { data = data });
        }
    }
}
