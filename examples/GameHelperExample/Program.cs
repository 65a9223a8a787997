using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using GameHelper;
using GameHelper.Collisions;

namespace GameHelperExample
{
    /// <summary>
    /// GameHelperExample x y [server name score]: places a circle of radius 1 at (x, y) and checks
    /// it against a circle of radius 2 at the origin and a vertical segment of length 10 at x = 10.
    /// Given a ranking server, it then posts name and score and prints the ranking.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameHelper.Model.Object player = new GameHelper.Model.Object();
            player.position = new Point(double.Parse(args[0], CultureInfo.InvariantCulture), double.Parse(args[1], CultureInfo.InvariantCulture));
            CollisionCircle circle = new CollisionCircle(player);
            circle.radius = 1;

            CollisionCircle fixedCircle = new CollisionCircle(null);
            fixedCircle.radius = 2;

            GameHelper.Model.Object wall = new GameHelper.Model.Object();
            wall.position = new Point(10, 0);
            CollisionSegment segment = new CollisionSegment(wall);
            segment.length = 10;
            segment.Radian = Math.PI / 2;

            Console.WriteLine("circle: {0}", CollisionHelper.IsHit(circle, fixedCircle) ? "hit" : "no hit");
            Console.WriteLine("segment: {0}", CollisionHelper.IsHit(circle, segment) ? "hit" : "no hit");
            if (args.Length < 5)
            {
                return 0;
            }

            Ranking.ServerAddress = args[2];
            Ranking ranking = new Ranking();
            ManualResetEvent answered = new ManualResetEvent(false);
            int result = 0;
            ranking.RankingError += delegate(object sender, RankingErrorEventArgs e)
            {
                Console.WriteLine("ranking error: {0}", e.Error);
                result = 1;
                answered.Set();
            };
            ranking.RankingReceive += delegate(object sender, RankingReceiveEventArgs e)
            {
                foreach (RankingData entry in e.data)
                {
                    Console.WriteLine("{0}\t{1}", entry.Score, entry.Name);
                }
                answered.Set();
            };
            ranking.PostScore(args[3], args[4]);
            answered.WaitOne();
            return result;
        }
    }
}
