/*
 * Circle shape. Its radius is added to the other shape's size during hit tests.
 */
using System.Windows;
using GameHelper.Model;

namespace GameHelper.Collisions
{
    public class CollisionCircle : Collision
    {
        public double radius;//半径

        public CollisionCircle(Object owner) : base(owner) { }
    }
}
