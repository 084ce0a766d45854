/*
 * Builds lists of TweenParam entries that move an object along a path by tweening X and Y
 * separately, each with a time window, start and end value, easing and local or global offset. The
 * shapes are an ellipse-like loop, a polyline, a line through its midpoint (optionally and back),
 * and a closed Catmull-Rom spline sampled into short straight pieces. The polyline and spline
 * share time among pieces by length, so speed stays roughly even; catmullRom and catmullRomEx are
 * the math behind the spline.
 */
using System.Collections.Generic;
using UnityEngine;

public class TweenHelper
{
    /// <summary>
    /// Evaluates the uniform Catmull-Rom cubic on one axis between p2 and p3, with p1 and p4
    /// shaping the tangents. At t = 0 the bracket is 2 * p2, giving p2; at t = 1 the p1, p2 and p4
    /// terms cancel and the bracket is 2 * p3, giving p3.
    /// </summary>
    private static float catmullRomEx(float p1, float p2, float p3, float p4, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        return 0.5f * (
            2.0f * p2 +
            (p3 - p1) * t +
            (2.0f * p1 - 5.0f * p2 + 4 * p3 - p4) * t2 +
            (3.0f * p2 - 3.0f * p3 + p4 - p1) * t3);
    }

    /// <summary>
    /// Moves the outer control points so each lies at distance |p3 - p2| from its neighbour,
    /// keeping only its direction, which keeps tangents in scale with the segment. Example: p2 =
    /// (0,0), p3 = (1,0), p1 = (-4,0) gives len 1, and p1 becomes (-1,0). If p1 equals p2,
    /// Normalize yields a zero vector and p1 collapses onto p2.
    /// </summary>
    private static Vector2 catmullRom(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, float t)
    {
        Vector2 d = new Vector2(p3.x - p2.x, p3.y - p2.y);
        float len = d.magnitude;
        d = new Vector2(p1.x - p2.x, p1.y - p2.y);
        d.Normalize();
        Vector2 m1 = d * len;
        p1.x = p2.x + m1.x;
        p1.y = p2.y + m1.y;
        d = new Vector2(p4.x - p3.x, p4.y - p3.y);
        d.Normalize();
        Vector2 m2 = d * len;
        p4.x = p3.x + m2.x;
        p4.y = p3.y + m2.y;
        return new Vector2(catmullRomEx(p1.x, p2.x, p3.x, p4.x, t),
            catmullRomEx(p1.y, p2.y, p3.y, p4.y, t));
    }

    public static List<TweenParam> createCircle(float fullTime, float x, float y,
        float w, float h)
    {
        // Uses local offsets by default.
        return createCircle(fullTime, x, y, w, h, false);
    }

    /// <summary>
    /// Splits fullTime into four quarters. X runs x-w, x, x+w, x, x-w while Y runs y, y+h, y, y-h,
    /// y, and sine easeIn and easeOut alternate so each axis slows at its extremes. The result is
    /// an ellipse-like loop around (x, y) with radii w and h that starts and ends at (x-w, y).
    /// Example: fullTime 4 gives windows 0-1, 1-2, 2-3 and 3-4.
    /// </summary>
    public static List<TweenParam> createCircle(float fullTime, float x, float y,
        float w, float h, bool global)
    {
        float d = fullTime / 4f;
        OffsetType ofType = global ? OffsetType.GLOBAL : OffsetType.LOCAL;
        List<TweenParam> animSprites = new List<TweenParam>();
        animSprites.Add(new TweenParam() { type = TweenType.X, initTime = 0, endTime = d,
            initValue = x - w, endValue = x, easing = Easing.Sine.easeIn, offsetType = ofType});
        animSprites.Add(new TweenParam() { type = TweenType.X, initTime = d, endTime = 2 * d,
            initValue = x, endValue = x + w, easing = Easing.Sine.easeOut, offsetType = ofType});
        animSprites.Add(new TweenParam() { type = TweenType.X, initTime = 2 * d, endTime = 3 * d,
            initValue = x + w, endValue = x, easing = Easing.Sine.easeIn, offsetType = ofType });
        animSprites.Add(new TweenParam() { type = TweenType.X, initTime = 3 * d, endTime = 4 * d,
            initValue = x, endValue = x - w, easing = Easing.Sine.easeOut, offsetType = ofType});
        animSprites.Add(new TweenParam() { type = TweenType.Y, initTime = 0, endTime = d,
            initValue = y, endValue = y + h, easing = Easing.Sine.easeOut, offsetType = ofType});
        animSprites.Add(new TweenParam() { type = TweenType.Y, initTime = d, endTime = 2 * d,
            initValue = y + h, endValue = y, easing = Easing.Sine.easeIn, offsetType = ofType});
        animSprites.Add(new TweenParam() { type = TweenType.Y, initTime = 2 * d, endTime = 3 * d,
            initValue = y, endValue = y - h, easing = Easing.Sine.easeOut, offsetType = ofType});
        animSprites.Add(new TweenParam() { type = TweenType.Y, initTime = 3 * d, endTime = 4 * d,
            initValue = y - h, endValue = y, easing = Easing.Sine.easeIn, offsetType = ofType});
        return animSprites;
    }

    public static List<TweenParam> createLines(float time, List<Vector2> points,
        bool global, bool closeToEnd)
    {
        return createLines(time, points, null, global, closeToEnd);
    }

    /// <summary>
    /// The first pass measures each segment and the total length; the second gives each segment
    /// time in proportion to its length. With closeToEnd the loop runs one step further, and i - n
    /// wraps the last segment back to points[0]. Example: open points (0,0), (3,0), (3,4) with time
    /// 7 give lengths 3 and 4, time / full = 1, and windows 0-3 and 3-7.
    /// </summary>
    public static List<TweenParam> createLines(float time, List<Vector2> points,
        List<EasingCallback> easings, bool global, bool closeToEnd)
    {
        List<TweenParam> animSprites = new List<TweenParam>();
        OffsetType ofType = global ? OffsetType.GLOBAL : OffsetType.LOCAL;
        float full = 0;
        List<float> lens = new List<float>();
        int n = points.Count;
        for (int i = 1; i < (closeToEnd ? n + 1 : n); ++i)
        {
            Vector2 from = points[i - 1];
            Vector2 to = i < n ? points[i] : points[i - n];
            Vector2 d = new Vector2(to.x - from.x, to.y - from.y);
            float len = d.magnitude;
            lens.Add(len);
            full += len;
        }
        float _time = time / full;
        float initTime = 0f;
        for (int i = 1; i < (closeToEnd ? n + 1 : n); ++i)
        {
            Vector2 from = points[i - 1];
            Vector2 to = i < n ? points[i] : points[i - n];
            // easings[i - 1] applies to segment i - 1 on both axes. A null list or a missing entry
            // falls back to linear easing.
            EasingCallback easing = null != easings && (i - 1) < easings.Count
                ? easings[i - 1]
                : Easing.Linear.easeNone;
            float _local_time = lens[i - 1] * _time;
            animSprites.Add(new TweenParam() { type = TweenType.X,
                initTime = initTime, endTime = initTime + _local_time,
                initValue = from.x, endValue = to.x, offsetType = ofType,
                easing = easing});
            animSprites.Add(new TweenParam() { type = TweenType.Y,
                initTime = initTime, endTime = initTime + _local_time,
                initValue = from.y, endValue = to.y, offsetType = ofType,
                easing = easing});
            initTime += _local_time;
        }
        return animSprites;
    }

    /// <summary>
    /// Moves from points[0] to points[1] through their midpoint in two legs, sine easeIn and then
    /// easeOut, so motion speeds up to the middle and slows into the end. Only the first two points
    /// are read, and the last entry ends at time / 2.
    /// </summary>
    public static List<TweenParam> createEasingLine(float time, Vector2[] points, bool global)
    {
        Vector2 from = points[0];
        Vector2 to = points[1];
        float avX = (to.x + from.x) / 2;
        float avY = (to.y + from.y) / 2;
        OffsetType ofType = global ? OffsetType.GLOBAL : OffsetType.LOCAL;
        List<TweenParam> animSprites = new List<TweenParam>();
        animSprites.Add(new TweenParam() { type = TweenType.X, initTime = 0,
            endTime = time / 4, initValue = from.x, endValue = avX,
            easing = Easing.Sine.easeIn, offsetType = ofType });
        animSprites.Add(new TweenParam() { type = TweenType.Y, initTime = 0,
            endTime = time / 4, initValue = from.y, endValue = avY,
            easing = Easing.Sine.easeIn, offsetType = ofType });
        animSprites.Add(new TweenParam() { type = TweenType.X, initTime = time / 4,
            endTime = time / 2, initValue = avX, endValue = to.x,
            easing = Easing.Sine.easeOut, offsetType = ofType });
        animSprites.Add(new TweenParam() { type = TweenType.Y, initTime = time / 4,
            endTime = time / 2, initValue = avY, endValue = to.y,
            easing = Easing.Sine.easeOut, offsetType = ofType });
        return animSprites;
    }

    // простая сложная последовательность из 4х прямых
    public static List<TweenParam> createEasingLine2(float time, float[] points, bool global)
    {
        // Reads the array as x0, y0, x1, y1, so it needs at least four entries.
        return createEasingLine2(time, new Vector2[] {
            new Vector2(points[0], points[1]),
            new Vector2(points[2], points[3]), }, global);
    }

    // простая сложная последовательность из 4х прямых
    public static List<TweenParam> createEasingLine2(float time, Vector2[] points, bool global)
    {
        // Runs the same two legs as createEasingLine and then comes back along the line through
        // the midpoint, so the path ends where it began. Example: time 8 gives windows 0-2, 2-4,
        // 4-6 and 6-8.
        Vector2 from = points[0];
        Vector2 to = points[1];
        float avX = (to.x + from.x) / 2;
        float avY = (to.y + from.y) / 2;
        OffsetType ofType = global ? OffsetType.GLOBAL : OffsetType.LOCAL;
        List<TweenParam> animSprites = new List<TweenParam>();
        animSprites.Add(new TweenParam() { type = TweenType.X, initTime = 0,
            endTime = time / 4, initValue = from.x, endValue = avX,
            easing = Easing.Sine.easeIn, offsetType = ofType });
        animSprites.Add(new TweenParam() { type = TweenType.Y, initTime = 0,
            endTime = time / 4, initValue = from.y, endValue = avY,
            easing = Easing.Sine.easeIn, offsetType = ofType });
        animSprites.Add(new TweenParam() { type = TweenType.X, initTime = time / 4,
            endTime = time / 2, initValue = avX, endValue = to.x,
            easing = Easing.Sine.easeOut, offsetType = ofType });
        animSprites.Add(new TweenParam() { type = TweenType.Y, initTime = time / 4,
            endTime = time / 2, initValue = avY, endValue = to.y,
            easing = Easing.Sine.easeOut, offsetType = ofType });
        animSprites.Add(new TweenParam() { type = TweenType.X, initTime = time / 2,
            endTime = time * 3f / 4f, initValue = to.x, endValue = avX,
            easing = Easing.Sine.easeIn, offsetType = ofType });
        animSprites.Add(new TweenParam() { type = TweenType.Y, initTime = time / 2,
            endTime = time * 3f / 4f, initValue = to.y, endValue = avY,
            easing = Easing.Sine.easeIn, offsetType = ofType });
        animSprites.Add(new TweenParam() { type = TweenType.X, initTime = time * 3f / 4f,
            endTime = time, initValue = avX, endValue = from.x,
            easing = Easing.Sine.easeOut, offsetType = ofType });
        animSprites.Add(new TweenParam() { type = TweenType.Y, initTime = time * 3f / 4f,
            endTime = time, initValue = avY, endValue = from.y,
            easing = Easing.Sine.easeOut, offsetType = ofType });
        return animSprites;
    }

    /// <summary>
    /// Uses local offsets and one sample per 0.1 units of segment length.
    /// </summary>
    public static List<TweenParam> createSpline(float time, List<Vector2> points)
    {
        return createSpline(time, points, false, 0.1f);
    }

    /// <summary>
    /// Treats the points as a closed loop, so each point starts a segment to the next one. Each
    /// segment is sampled at ceil(length / lengthPerPart) values of t, from 0 up to but not
    /// including 1. The samples form one polyline that gets length-timed tweens as in createLines,
    /// and no entry sets an easing.
    /// </summary>
    public static List<TweenParam> createSpline(float time, List<Vector2> points,
        bool global, float lengthPerPart)
    {
        if (points.Count < 2)
        {
            Debug.LogError("createSpline - not enough points");
        }

        List<TweenParam> ret = new List<TweenParam>();
        float full = 0;
        List<float> lens = new List<float>();

        List<Vector2> points2 = new List<Vector2>();

        int n = points.Count;
        Vector2? prevPoint = null;
        for (int i = 0; i < n; ++i)
        {
            // Indices wrap around the list; subtracting n once is enough because i + 2 < 2n
            // whenever n >= 2.
            Vector2 p1 = i - 1 >= 0 ? points[i - 1] : points[n - 1];
            Vector2 p2 = points[i];
            Vector2 p3 = i + 1 < n ? points[i + 1] : points[i + 1 - n];
            Vector2 p4 = i + 2 < n ? points[i + 2] : points[i + 2 - n];
            var d = new Vector2(p3.x - p2.x, p3.y - p2.y);

            // Example: a segment of length 0.35 with lengthPerPart 0.1 gives 4 steps at t = 0,
            // 0.25, 0.5 and 0.75. The point at t = 1 is the next segment's t = 0 sample. A
            // zero-length segment adds no samples.
            int steps = (int)System.Math.Ceiling(d.magnitude / lengthPerPart);

            for (int step = 0; step < steps; ++step)
            {
                float t = (float)step / steps;
                var p = catmullRom(new Vector2(p1.x, p1.y), new Vector2(p2.x, p2.y),
                    new Vector2(p3.x, p3.y), new Vector2(p4.x, p4.y), t);
                // The first sample has no predecessor, so lens holds one entry fewer than points2,
                // and lens[i - 1] is the distance from points2[i - 1] to points2[i].
                if (prevPoint.HasValue)
                {
                    d = new Vector2(p.x - prevPoint.Value.x, p.y - prevPoint.Value.y);
                    full += d.magnitude;
                    lens.Add(d.magnitude);
                }
                points2.Add(p);
                prevPoint = p;
            }
        }

        OffsetType ofType = global ? OffsetType.GLOBAL : OffsetType.LOCAL;
        // This is seconds per unit of sampled length; each piece gets len times this, so the
        // windows add up to time.
        float _global_time = time / full;
        float _init_time = 0f;
        // The last segment stops short of t = 1, so the final piece ends at the last sample before
        // points[0] and no tween returns to it.
        for (int i = 1; i < points2.Count; ++i)
        {
            Vector2 to = points2[i];
            Vector2 p = points2[i - 1];
            float len = lens[i - 1];
            float _local_time = len * _global_time;
            ret.Add(new TweenParam()
            {
                type = TweenType.X,
                initTime = _init_time,
                endTime = _init_time + _local_time,
                initValue = p.x,
                endValue = to.x,
                offsetType = ofType
            });
            ret.Add(new TweenParam()
            {
                type = TweenType.Y,
                initTime = _init_time,
                endTime = _init_time + _local_time,
                initValue = p.y,
                endValue = to.y,
                offsetType = ofType
            });
            _init_time += _local_time;
        }

        return ret;
    }
}
