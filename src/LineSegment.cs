/*
 * Describes one piece of a line path, either a straight lerp or a curve through a single control
 * point, and computes its sampled length and heading. Segments chain together: every segment after
 * the first starts at the previous segment's toPoint, so segmentIndex must match its position in
 * the owning LinePath's array. Curves are evaluated by splitting the three points into Catmull-Rom
 * spans, with the end neighbours clamped.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Representation of line segment. Provides list of data that may aid
/// in the generation of segments. canno be used independently.
/// </summary>
[System.Serializable]
public class LineSegment 
{
    /// <summary>
    /// The type of the segment.
    /// </summary>
    public SegmentType type; 

    /// <summary>
    /// From point.
    /// </summary>
    public Vector3 fromPoint;

    /// <summary>
    /// To point.
    /// </summary>
    public Vector3 toPoint;
    
    /// <summary>
    /// Controll point used in curvestypes.
    /// </summary>
    public Vector3 controllPoint;

    /// <summary>
    /// Index as per the orientation in the path list.
    /// </summary>
    public int segmentIndex;

    /// <summary>
    /// The distance of the line.
    /// </summary>
    public float distance;
    
    /// <summary>
    /// The look at orientation of the track.
    /// </summary>
    public Quaternion lookAtOrientation;
    
    /// <summary>
    /// Segment Type.
    /// </summary>
    public enum SegmentType{Straight, Curve}

    /// <summary>
    /// Catmulls the rom math. A Math formula that works for Catmull Rom lerps.
    /// </summary>
    /// <returns>The a point in the line.</returns>
    /// <param name="points">List of 4 points for the spline.</param>
    /// <param name="t">Normalized value of the distance travelled so far.</param>
    private static Vector3 CatmullRomSplineFormula(Vector3[] points, float t)
    {
        // Uniform Catmull-Rom: returns points[1] at t = 0 and points[2] at t = 1, with points[0]
        // and points[3] shaping the tangents.
        return 0.5f * (
                (2 * points[1]) +
                (-points[0] + points[2]) * t +
                (2 * points[0] - 5 * points[1] + 4 * points[2] - points[3]) *
                Mathf.Pow(t, 2) +
                (-points[0] + 3 * points[1] - 3 * points[2] + points[3]) *
                Mathf.Pow(t, 3)
                );
    }

    /// <summary>
    /// Gets the point in the line based on the numeric distance of the point in
    /// the line path away starting from the beginning of the line path.
    /// </summary>
    /// <returns>The point.</returns>
    /// <param name="lineObject">Line object.</param>
    /// <param name="t">Normalized value between 0 and 1.</param>
    public Vector3 GetPoint(LinePath lineObject, float t)
    {
        if(type == SegmentType.Straight)
        {
            // Straight segments interpolate linearly from the resolved start to toPoint.
            return Vector3.Lerp(GetFromPoint(lineObject), toPoint, t);
        }
        // The curve passes through the start at t = 0, controllPoint at t = 0.5 and toPoint at t =
        // 1.
        return CatmullRomLerp(new Vector3[]{GetFromPoint(lineObject), controllPoint, toPoint }, t);
    }

    /// <summary>
    /// Gets the from point in line. The point in the line that directs the
    /// head of the line. Used to determine the path line in relation to connecting
    /// segments.
    /// </summary>
    /// <returns>The from point.</returns>
    /// <param name="lineObject">Line object.</param>
    public Vector3 GetFromPoint(LinePath lineObject)
    {
        // Only the first segment uses its own fromPoint; later segments ignore it, so joins
        // between segments always meet.
        if(segmentIndex == 0)
        {
            return fromPoint;
        }
        return lineObject.lineSegments[segmentIndex - 1].toPoint;
    }

    /// <summary>
    /// Updates the distance of the segment.
    /// </summary>
    /// <param name="lineObject">Line object.</param>
    /// <param name="resolutionPerSegment">Resolution per segment.</param>
    public void UpdateDistance(LinePath lineObject, int resolutionPerSegment)
    {
        distance = 0;
        // Sums resolutionPerSegment world-space chords; with 2 parts the samples are at t = 0, 0.5
        // and 1. Straight segments come out exact, and curves are measured as the sum of their
        // chords.
        for(int i = 1 ; i <= resolutionPerSegment ; i++)
        {
            distance += 
                Vector3.Distance(lineObject.transform.TransformPoint(GetPoint(lineObject, (i - 1)/(float)resolutionPerSegment)),
                                 lineObject.transform.TransformPoint(GetPoint(lineObject, i /(float)resolutionPerSegment)));
        }
        // The heading points from the segment's start to its end, not along the curve's tangent.
        lookAtOrientation = Quaternion.LookRotation(lineObject.transform.TransformPoint(GetPoint(lineObject, 1)) -
                                                    lineObject.transform.TransformPoint(GetPoint(lineObject, 0)));
    }

    private Vector3 CatmullRomLerp(Vector3[] points, float t)
    {
        // Scales t over the two spans between the three points; for example, t = 0.25 gives 0.5,
        // which is span 0 at 0.5.
        float longFormValue = t * (points.Length - 1);
        int index = Mathf.FloorToInt(longFormValue);
        
        List<Vector3> neighboorPointList = new List<Vector3>();
        // Collects five neighbours from index - 1 to index + 3, repeating the first or last point
        // where the range runs off the array; the formula uses only the first four. For t = 1,
        // index is 2, the neighbours are the control point and then toPoint repeated, the local t
        // is 0, and the result is toPoint.
        int startIndex = index - 1;
        int endIndex = index + 4;
        for(int i = startIndex ; i < endIndex ; i++ )
        {
            if(i < 0)
            {
                neighboorPointList.Add(points[0]);
            }
            else if(i >= points.Length )
            {
                neighboorPointList.Add(points[points.Length - 1]);
            }
            else
            {
                neighboorPointList.Add(points[i]);
            }
        }
        
        return CatmullRomSplineFormula(neighboorPointList.ToArray(), longFormValue - index);
    }
}
