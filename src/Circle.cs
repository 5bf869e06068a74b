/*
 * Circle with a center and a radius, used for overlap tests against axis-aligned rectangles.
 */
using System;
using Microsoft.Xna.Framework;

namespace PriraRia
{
    struct Circle
    {
        public Vector2 Center;
        public float Radius;

        public Circle(Vector2 position, float radius)
        {
            Center = position;
            Radius = radius;
        }

        /// <summary>
        /// Checks only whether the rectangle's center lies within Radius of Center on each axis
        /// separately, which is a square test, not a circular one.
        /// </summary>
        public bool Contains(Rectangle rectangle)
        {
            if (Math.Abs(rectangle.Center.X - Center.X) < Radius && Math.Abs(rectangle.Center.Y - Center.Y) < Radius)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clamps Center onto the rectangle to find its nearest point, then compares squared
        /// distances. For center (0,0), radius 10 and x from 5 to 15, that gives 25 &lt; 100, a
        /// hit. Exact contact does not count.
        /// </summary>
        public bool Intersects(Rectangle rectangle)
        {
            Vector2 closestPoint = new Vector2(MathHelper.Clamp(Center.X, rectangle.Left, rectangle.Right),
                                               MathHelper.Clamp(Center.Y, rectangle.Top, rectangle.Bottom));
            Vector2 direction = Center - closestPoint;
            float distanceSquared = direction.LengthSquared();
            return distanceSquared < Radius * Radius;
        }
    }
}
