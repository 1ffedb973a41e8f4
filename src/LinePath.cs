/*
 * Stores one track piece's path as an array of straight or curved LineSegments in the object's
 * local space and answers point and orientation queries in world space. UpdateLineDistances caches
 * each segment's length and heading, and the distance-based lookups depend on those cached values,
 * so it has to run again after the points change.
 */
using UnityEngine;

/// <summary>
/// Holds data for a line path.
/// </summary>
public class LinePath : MonoBehaviour 
{
    /// <summary>
    /// The total length of the line.
    /// </summary>
    public float totalDistance;

     /// <summary>
     /// List of line segments.
     /// </summary>
    public LineSegment[] lineSegments = new LineSegment[]{ 
        new LineSegment(){ 
            controllPoint = Vector3.zero,
            fromPoint = Vector3.left * 5.0f,
            toPoint = Vector3.right * 5.0f
        }};
    
     /// <summary>
     /// Number of parts to dissect each segment to compute line accuracy.
     /// </summary>
    public int partsPerSegment = 2;
    
    /// <summary>
    /// Gets the normalized point in the line.
    /// </summary>
    /// <returns>The normalized point.</returns>
    /// <param name="t">Normalized point [0 , 1] in float.</param>
    public Vector3 GetNormalizedPoint(float t)
    {
        // Each segment gets an equal share of t whatever its length. With 4 segments, t = 0.6 maps
        // to segment 2 at 0.4, and t = 1 is clamped to segment 3 at 1.
        float segmentPoint = t * lineSegments.Length;
        int index = Mathf.Min(Mathf.FloorToInt(segmentPoint), lineSegments.Length - 1);

        return transform.TransformPoint(lineSegments[index].GetPoint(this, segmentPoint - index));
    }

    /// <summary>
    /// Gets the position based on the numeric distance of the point to the start.
    /// </summary>
    /// <returns>The position in line.</returns>
    /// <param name="distanceCovered">Distance covered to the start.</param>
    public Vector3 GetPositionInLine(float distanceCovered)
    {
        float distance = 0;
        // Walks the cumulative lengths to find the first segment whose end lies at or past
        // distanceCovered. With lengths 3 and 5, a distance of 4 lands in segment 1 at 1 - (8 - 4)
        // / 5 = 0.2.
        for(int i = 0 ; i < lineSegments.Length ; i++)
        {
            distance += lineSegments[i].distance;
            if(distanceCovered <= distance)
            {
                return transform.TransformPoint(
                    lineSegments[i].GetPoint(this, 1 - ((distance - distanceCovered)/lineSegments[i].distance)));
            }
        }
        // Past the end of the path, this falls back to the last segment's toPoint, in world space.
        return transform.TransformPoint(lineSegments[lineSegments.Length - 1].toPoint);
    }

    /// <summary>
    /// Gets the orientation in line.
    /// </summary>
    /// <returns>The orientation in line.</returns>
    /// <param name="distanceCovered">Distance covered in the path.</param>
    public Quaternion GetOrientationInLine(float distanceCovered)
    {
        float distance = 0;
        for(int i = 0 ; i < lineSegments.Length ; i++)
        {
            distance += lineSegments[i].distance;
            if(distanceCovered <= distance)
            {
                // Orientation is constant within a segment, so it changes in steps at segment
                // boundaries.
                return lineSegments[i].lookAtOrientation;
            }
            
        }
        return lineSegments[lineSegments.Length - 1].lookAtOrientation;
    }

    /// <summary>
    /// Updates the line distances.
    /// </summary>
    public void UpdateLineDistances()
    {
        totalDistance = 0;
        for(int i = 0 ; i < lineSegments.Length ; i++ )
        {
            // Every segment is measured with partsPerSegment chords, and the total is the sum of
            // those cached lengths.
            lineSegments[i].UpdateDistance(this, partsPerSegment);
            totalDistance += lineSegments[i].distance;
        }
    }
}
