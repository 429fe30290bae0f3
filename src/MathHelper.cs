/*
 * 2D helpers for segment intersection in slope-intercept form, a bounding-box containment test,
 * and point-to-segment distance from triangle side lengths. GetIntersection returns Vector2.zero
 * for every no-result case, so a real crossing at the origin looks the same as no crossing.
 */
using UnityEngine;

public class MathHelper
{
    /// <summary>
    /// 获取线段相交点
    /// </summary>
    /// <param name="lineAStart"></param>
    /// <param name="lineAEnd"></param>
    /// <param name="lineBStart"></param>
    /// <param name="lineBEnd"></param>
    /// <param name="isCheckInside">是否校验交点在线段内</param>
    /// <returns></returns>
    public static Vector2 GetIntersection(Vector2 lineAStart, Vector2 lineAEnd, Vector2 lineBStart, Vector2 lineBEnd, bool isCheckInside = true)
    {
        float ax1 = lineAStart.x, ay1 = lineAStart.y;
        float ax2 = lineAEnd.x, ay2 = lineAEnd.y;
        float bx1 = lineBStart.x, by1 = lineBStart.y;
        float bx2 = lineBEnd.x, by2 = lineBEnd.y;
        // Two vertical or two horizontal lines, whether overlapping or apart, all return zero
        // before any slope is computed.
        if (ax1 == ax2 && bx1 == bx2 && ax1 == bx1)
        {
            return Vector2.zero; //重复的垂线
        }

        if (ay1 == ay2 && by1 == by2 && ay1 == by1)
        {
            return Vector2.zero; //重复的平行线
        }

        if (ax1 == ax2 && bx1 == bx2)
        {
            return Vector2.zero;
        }

        if (ay1 == ay2 && by1 == by2)
        {
            return Vector2.zero;
        }

        //包括四个种情况：垂直，平行，常规线段，重复线段
        float tempResultX;
        float tempResultY;
        // With one line vertical, x is that line's x and y comes from the other line's y = kx + b.
        // For A vertical at x=2 and B from (0,0) to (4,4): bk=1, bb=0, giving (2,2).
        if (ax1 == ax2)
        {
            float bk = (by2 - by1) / (bx2 - bx1);
            float bb = -bk * bx1 + by1;
            tempResultX = ax1;
            tempResultY = bb + bk * ax1;
        }
        else if (bx1 == bx2)
        {
            float ak = (ay2 - ay1) / (ax2 - ax1);
            float ab = -ak * ax1 + ay1;
            tempResultX = bx1;
            tempResultY = ab + ak * bx1;
        }
        else
        {
            float ak = (ay2 - ay1) / (ax2 - ax1);
            float ab = -ak * ax1 + ay1;
            float bk = (by2 - by1) / (bx2 - bx1);
            float bb = -bk * bx1 + by1;
            // Equal slopes mean the lines are parallel or overlapping, so there is no single
            // crossing.
            if (bk == ak)
            {
                return Vector2.zero; //平行线
            }
            // Solves ak*x+ab = bk*x+bb. For A from (0,0) to (2,2) (ak=1, ab=0) and B from (0,2) to
            // (2,0) (bk=-1, bb=2): x=(0-2)/(-2)=1 and y=1.
            tempResultX = (ab - bb) / (bk - ak);
            tempResultY = bb + bk * tempResultX;
        }

        // The point must lie inside both segments' bounding boxes. The Vector3 results convert to
        // Vector2 and drop z.
        if (isCheckInside)
        {
            if (IsInsideLine(lineAStart, lineAEnd, new Vector2(tempResultX, tempResultY)) &&
                IsInsideLine(lineBStart, lineBEnd, new Vector2(tempResultX, tempResultY)))
            {
                return new Vector3(tempResultX, tempResultY, 0);
            }
            else
            {
                return Vector2.zero;
            }
        }

        return new Vector3(tempResultX, tempResultY, 0);
    }

    //is point inside the line ab
    public static bool IsInsideLine(Vector2 lineStart, Vector2 lineEnd, Vector2 point)
    {
        // Inclusive range checks in either endpoint order, so this tests only the bounding box. It
        // suits points already known to be on the line.
        return (point.x >= lineStart.x && point.x <= lineEnd.x || point.x >= lineEnd.x && point.x <= lineStart.x) &&
               (point.y >= lineStart.y && point.y <= lineEnd.y || point.y >= lineEnd.y && point.y <= lineStart.y);
    }

    //return the line -> start and end distance
    //这里不能用Vector3，需要用Vector2
    public static double PointToLine(Vector2 point1, Vector2 point2, Vector2 position)
    {
        // a is the segment length, and b and c are the distances from each endpoint to the point.
        double a = Vector2.Distance(point1, point2);
        double b = Vector2.Distance(point1, position);
        double c = Vector2.Distance(point2, position);
        // A point on an endpoint gives 0, and a zero-length segment gives the distance to its
        // single point.
        if (c <= 0.000001 || b <= 0.000001)
        {
            return 0;
        }

        if (a <= 0.000001)
        {
            return b;
        }

        // An obtuse or right angle at point1 makes point1 the nearest spot, so the distance is b.
        // The next check does the same for point2.
        if (c * c >= a * a + b * b)
        {
            return b;
        }

        if (b * b >= a * a + c * c)
        {
            return c;
        }

        // Otherwise Heron's area s gives the height 2s/a. For (0,0), (4,0) and point (2,3): a=4,
        // b=c≈3.606, p≈5.606, s=6, result 3.
        double p = (a + b + c) / 2;
        double s = System.Math.Sqrt(p * (p - a) * (p - b) * (p - c));
        return 2 * s / a;
    }
}
