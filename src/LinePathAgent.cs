/*
 * Moves its object along a flat list of Path entries, one for each line segment of every LinePath
 * added, using a single distance measured from the start of that list. UpdatePosition turns this
 * distance into a segment Index and a position by walking the entries' cached lengths, and Move
 * advances the distance by speed times frame time. Prepending entries or removing passed ones
 * changes distanceTravelled by the same length, so the object does not jump. Position is a
 * straight interpolation between each entry's end points, so curves are followed as chords.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Agent that has the ability to travel along the path.
/// Must be attached to a segment for accurate trails.
/// </summary>
public class LinePathAgent : MonoBehaviour
{
    /// <summary>
    /// The index of the current line segment.
    /// </summary>
    /// <value>The index.</value>
    public int Index{ get; private set; }

    /// <summary>
    /// The ideal orientation of the object.
    /// </summary>
    /// <value>The orientation.</value>
    public Quaternion Orientation
    {
        get
        {
            if(pathList.Count == 0)
            {
                return transform.rotation;
            }
            return pathList[Mathf.Min(Index, pathList.Count - 1)].Orentation;
        }
    }
    
    /// <summary>
    /// The pathList containing the total path.
    /// </summary>
    private List<Path> pathList = new List<Path>();

    /// <summary>
    /// Total path distance based on all previous pathLines.
    /// </summary>
    private float totalPathDistance = 0;

    /// <summary>
    /// Distance travelled by the path. Incremented by speed and time.
    /// </summary>
    private float distanceTravelled = 0;

    /// <summary>
    /// Movement speed.
    /// </summary>
    [SerializeField]
    private float movementSpeed = 1.0f;

    /// <summary>
    /// Adds a line path to the segment to extend path generation.
    /// Pushes the segment at the back of the current list.
    /// </summary>
    /// <param name="linePath">Line path to be added.</param>
    public void AddLinePath(LinePath linePath)
    {

        // Entries are appended in array order, so the new path continues past the current end.
        for(int i = 0 ; i < linePath.lineSegments.Length ; i++)
        {
            pathList.Add(new Path(linePath, i));
            totalPathDistance += linePath.lineSegments[i].distance;
        }
    }

    /// <summary>
    /// Adds the line path at the back for generating a previous segment.
    /// </summary>
    /// <param name="linePath">Line path.</param>
    public void AddLinePathAtBack(LinePath linePath)
    {
        // Walks the array backwards and inserts each entry at 0, so the segments keep their order
        // in front of the existing ones.
        for(int i = linePath.lineSegments.Length - 1 ; i >= 0 ; i--)
        {
            pathList.Insert(0, new Path(linePath, i));
            totalPathDistance += linePath.lineSegments[i].distance;
            // Raising distanceTravelled by each prepended length keeps the object at the same spot
            // on the path.
            distanceTravelled += linePath.lineSegments[i].distance;
        }
    }

    /// <summary>
    /// Removes the line path from the start.
    /// </summary>
    /// <param name="linePath">Line path.</param>
    public void RemoveLinePath(LinePath linePath)
    {
        // overAllDistance is the end distance of entry i along the list as it currently stands.
        float overAllDistance = 0;
        for(int i = 0 ; i < pathList.Count ; i++)
        {
            overAllDistance += pathList[i].GetDistance();
            if(pathList[i].ParentLinePath(linePath))
            {
                // Only entries already fully passed reduce distanceTravelled, and the running end
                // distance is reduced too, so later entries are measured after the removal. With
                // entries of 4, 6 and 5 and a travelled distance of 12, removing the first leaves
                // 8, which is still 2 into the third entry.
                if(distanceTravelled >= overAllDistance)
                {
                    distanceTravelled -= pathList[i].GetDistance();
                    overAllDistance -= pathList[i].GetDistance();
                    if(distanceTravelled < 0)
                    {
                        distanceTravelled = 0;
                    }
                }
                totalPathDistance -= pathList[i].GetDistance();
                pathList.RemoveAt(i);
                // Steps back after RemoveAt so the entry that moved into slot i is checked as
                // well.
                i--;
            }
        }
        // Recomputes Index and position from the adjusted distance.
        UpdatePosition();
    }

    /// <summary>
    /// Clears the path.
    /// </summary>
    public void ClearPath()
    {
        totalPathDistance = 0;
        distanceTravelled = 0;
        this.Index = 0;
        pathList.Clear();
    }

    /// <summary>
    /// Move this instance.
    /// </summary>
    public void Move()
    {
        if(pathList.Count == 0)
        {
            return;
        }
        // Distance advances by speed times frame time; at speed 10 and 60 fps that is about 0.17
        // per frame.
        distanceTravelled += movementSpeed * Time.deltaTime;
        UpdatePosition();
    }

    /// <summary>
    /// Moves to a specified distance in the entire path.
    /// </summary>
    /// <param name="distance">Distance.</param>
    public void MoveToDistance(float distance)
    {
        if(pathList.Count == 0)
        {
            return;
        }
        this.distanceTravelled = distance;
        UpdatePosition();
    }
    
    /// <summary>
    /// Sets the speed of the runner.
    /// </summary>
    /// <param name="movementSpeed">Movement speed.</param>
    public void SetSpeed(float movementSpeed)
    {
        // Negative speeds are clamped to zero, so the agent never moves backwards.
        this.movementSpeed = Mathf.Clamp(movementSpeed, 0, float.MaxValue);
    }

    /// <summary>
    /// Updates the position of the agent. Based on the distance travelled.
    /// </summary>
    public void UpdatePosition()
    {
        float distanceToTravel = distanceTravelled;
        // Index restarts at 0 on each call and ends either at the entry holding the distance or at
        // pathList.Count when the distance is at or past the end.
        Index = 0;
        while(distanceToTravel >= 0 && Index < pathList.Count )
        {
            // A zero-length entry never passes this test and is skipped, which keeps the division
            // below from dividing by zero. For example, with lengths 4 and 6 and 7 travelled, the
            // first entry is passed, 3 remains in the second, and the lerp is at 3 / 6 = 0.5.
            if( distanceToTravel - pathList[Index].GetDistance() < 0 )
            {
                transform.position =
                    Vector3.Lerp(pathList[Index].FromPoint,
                                 pathList[Index].ToPoint,
                                 distanceToTravel / pathList[Index].GetDistance());
                break;
            }
            else
            {
                distanceToTravel -= pathList[Index].GetDistance();
                Index++;
            }
        }
        
        //End of path.
        if(pathList.Count <= Index && pathList.Count > 0)
        {
            // Once the distance reaches or passes the total, the object is held at the last
            // entry's end.
            transform.position = pathList[pathList.Count - 1].ToPoint;
        }
        else if( distanceTravelled == 0 && pathList.Count > 0 )
        {
            // At a distance of exactly zero, this overrides the loop's result and puts the object
            // on the first entry's start, for example when leading entries have zero length.
            transform.position = pathList[0].FromPoint;
        }
    }

    /// <summary>
    /// Path class holds the line path and the index of the line segment that this path is in reference.
    /// </summary>
    private class Path
    {
        /// <summary>
        /// The line path.
        /// </summary>
        private LinePath linePath;

        /// <summary>
        /// The index of the segment from this points reference.
        /// </summary>
        private int segmentIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="Path"/> class.
        /// </summary>
        /// <param name="linePath">Line path.</param>
        /// <param name="segmentIndex">Segment index.</param>
        public Path(LinePath linePath, int segmentIndex)
        {
            // Holds a reference to the LinePath rather than copies of its points, so points and
            // lengths are read live from its current transform and segment data.
            this.segmentIndex = segmentIndex;
            this.linePath = linePath;
        }

        /// <summary>
        /// Gets the from point.
        /// </summary>
        /// <value>From point.</value>
        public Vector3 FromPoint
        {
            get
            {
                // A destroyed LinePath also compares equal to null under Unity's equality
                // operator, which yields the origin here.
                if(linePath == null )
                {
                    return Vector3.zero;
                }
                return linePath.transform.TransformPoint(
                    linePath.lineSegments[segmentIndex].GetFromPoint(linePath));
            }
        }

        /// <summary>
        /// Gets to point.
        /// </summary>
        /// <value>To point.</value>
        public Vector3 ToPoint
        {
            get
            {
                if(linePath == null)
                {
                    return Vector3.zero;
                }
                return linePath.transform.TransformPoint(linePath.lineSegments[segmentIndex].toPoint);
            }
        }

        /// <summary>
        /// Gets the orentation.
        /// </summary>
        /// <value>The orentation.</value>
        public Quaternion Orentation
        {
            get
            {
                if( linePath == null )
                {
                    return Quaternion.identity;
                }
                return linePath.lineSegments[segmentIndex].lookAtOrientation;
            }
        }

        /// <summary>
        /// Parents the line path.
        /// </summary>
        /// <returns><c>true</c>, if line path was parented, <c>false</c> otherwise.</returns>
        /// <param name="linePath">Line path.</param>
        public bool ParentLinePath(LinePath linePath)
        {
            // Reference comparison, so only entries created from this exact LinePath match.
            return this.linePath == linePath;
        }

        /// <summary>
        /// Gets the distance.
        /// </summary>
        /// <returns>The distance.</returns>
        public float GetDistance()
        {
            return linePath.lineSegments[segmentIndex].distance;
        }
    }
}
