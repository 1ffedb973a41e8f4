using UnityEngine;

// This is the derived behaviour of the AbstractSegment class
// for a basic game obstacle. Its where you need to specify
// the segmentID to use for each object

public class ObstacleSegment : AbstractSegment<int>
{
    // Serialized values
    [SerializeField]
    private int segmentID;

    [SerializeField]
    private int endSegmentID;

    // Overridden (sealed in the base class)
    // behaviour to return the segmentID
    public override int SegmentID
    {
        get
        {
            return segmentID;
        }
    }

    // Returns the end segment id
    public override int SegmentEndID
    {
        get
        {
            return endSegmentID;
        }
    }
}
