/*
 * Collision helpers for XNA Rectangles: the signed overlap depth between two rectangles, and the
 * midpoint of a rectangle's bottom edge.
 */
using System;

using Microsoft.Xna.Framework;

namespace PriraRia
{
    public static class RectangleExtensions
    {
        public static Vector2 GetIntersectionDepth(this Rectangle rectA, Rectangle rectB)
        {
            float halfWidthA = rectA.Width / 2.0f;
            float halfHeightA = rectA.Height / 2.0f;
            float halfWidthB = rectB.Width / 2.0f;
            float halfHeightB = rectB.Height / 2.0f;

            Vector2 centerA = new Vector2(rectA.Left + halfWidthA, rectA.Top + halfHeightA);
            Vector2 centerB = new Vector2(rectB.Left + halfWidthB, rectB.Top + halfHeightB);

            float distanceX = centerA.X - centerB.X;
            float distanceY = centerA.Y - centerB.Y;
            float minDistanceX = halfWidthA + halfWidthB;
            float minDistanceY = halfHeightA + halfHeightB;


            // Edges that only touch give a distance equal to the sum of the half sizes, which
            // counts as no overlap and returns zero.
            if(Math.Abs(distanceX) >= minDistanceX || Math.Abs(distanceY) >= minDistanceY)
            {
                return Vector2.Zero;
            }

            // Each sign pushes A away from B. For A = (0,0,10,10) and B = (6,0,10,10), the centers
            // are at X 5 and 11, so distanceX = -6 and minDistanceX = 10. That gives depthX = -10
            // + 6 = -4, meaning A moves 4 left.
            float depthX = distanceX > 0 ? minDistanceX - distanceX : -minDistanceX - distanceX;
            float depthY = distanceY > 0 ? minDistanceY - distanceY : -minDistanceY - distanceY;

            return new Vector2(depthX, depthY);
        }

        public static Vector2 GetBottomCenter(this Rectangle rect)
        {
            return new Vector2(rect.X + (rect.Width / 2f), rect.Bottom);
        }
    }
}
