/*
 * Character model on a grid. X and Y are cell coordinates that the sprite multiplies by the square
 * size, and way is the step direction. Each Update ages it by one up to AdultAge, lowers illness
 * by one down to zero, then raises Moved for the view.
 */
using GameHelper;
using GameHelper.Collisions;
using System.Windows;

namespace YuPandemic.Model.Characters
{
    public class Yukkuri : BaseObject
    {
        public enum YuWay { NO, UP, DOWN, LEFT, RIGHT }

        public const int AdultAge = 60;

        public Race race;

        //始点座標
        private int x;
        public int X
        {
            get { return x; }
            set { x = value; }
        }
        private int y;
        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        public int illness;
        public int Age;
        public YuWay way;


        public Yukkuri() { }
        public override void Remove()
        {
        }

        public override void Update()
        {

            Age = (Age < AdultAge) ? ++Age : AdultAge;// 成長

            illness = (illness > 0) ? --illness : 0; // 免疫の低下

            OnMoved(this);
        }
    }
}
