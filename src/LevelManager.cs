/*
 * Builds and maintains the run's chain of pooled level segments and keeps a LineRunner's path in
 * step with it. levelSegments runs from the rearmost segment to the frontmost, and every change is
 * mirrored on the runner: new front segments through AddLinePath, new back segments through
 * AddLinePathAtBack, removals through RemoveLinePath. CreateLevel clears the old chain, places the
 * start segment, appends safe segments, prepends back segments, then grows the front with
 * AddNextSegment. AddNextSegment picks each next piece from the current last segment's end ID.
 * Segments are fetched from and returned to the object instance manager under the LEVEL_SEGMENT
 * category.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages the level generation and unloading of segments.
/// </summary>
public class LevelManager<T>
{
    /// <summary>
    /// The path of the level object prefabs.
    /// </summary>
    public const string LEVEL_SEGMENT = "LEVEL_SEGMENT";

    /// <summary>
    /// Pool that supplies segment objects by identifier and takes them back on removal.
    /// </summary>
    private AbstractObjectInstanceManager objectInstanceManager;
    /// <summary>
    /// Chooses the identifier of the next forward segment from the end ID of the current last
    /// segment.
    /// </summary>
    private AbstractSegmentSelectionManager<T> segmentSelectionManager;
    /// <summary>
    /// Ordered rear to front: index 0 is the rearmost back segment and the last entry is the newest
    /// forward piece.
    /// </summary>
    private List<AbstractSegment<T>> levelSegments;
    /// <summary>
    /// When set, new segments are parented under it; when null, their parent is left unchanged.
    /// </summary>
    private GameObject parentGameObject;

    /// <summary>
    /// Initializes a new instance of the <see cref="LevelManager{T}"/> class.
    /// </summary>
    /// <param name="objectInstanceManager">Object instance manager.</param>
    /// <param name="segmentSelectionManager">Segment selection manager.</param>
    public LevelManager(AbstractObjectInstanceManager objectInstanceManager,
                        AbstractSegmentSelectionManager<T> segmentSelectionManager)
    {
        this.objectInstanceManager = objectInstanceManager;
        this.segmentSelectionManager = segmentSelectionManager;

        levelSegments = new List<AbstractSegment<T>>();
    }

    /// <summary>
    /// Gets the first segment of the level.
    /// </summary>
    /// <value>The first segment.</value>
    public AbstractSegment<T> FirstSegment
    {
        get
        {
            if(levelSegments == null)
            {
                return null;
            }
            return levelSegments[0];
        }
    }

    /// <summary>
    /// Gets the last segment of the level.
    /// </summary>
    /// <value>The last segment.</value>
    public AbstractSegment<T> LastSegment
    {
        get
        {
            if(levelSegments == null)
            {
                return null;
            }
            return levelSegments[levelSegments.Count - 1];
        }
    }

    /// <summary>
    /// Gets the current map loaded.
    /// </summary>
    /// <value>The current map loaded.</value>
    public string CurrentMapLoaded { get; private set; }

    /// <summary>
    /// Sets the parent game object of the entire level.
    /// </summary>
    /// <param name="parentGameObject">Parent game object.</param>
    public void SetParentGameObject(GameObject parentGameObject)
    {
        this.parentGameObject = parentGameObject;
    }

    /// <summary>
    /// Clears the parent game object.
    /// </summary>
    public void ClearParentGameObject()
    {
        parentGameObject = null;
    }

    /// <summary>
    /// Creates the level.
    /// </summary>
    /// <param name="forwardSegments">Number of segments to be generated forward.</param>
    /// <param name="safeSegments">Number of safety segments after the start segment.</param>
    /// <param name="safeSegmentIdentifier">Safety segment identifier.</param>
    /// <param name="backSegments">Number of segments to be preloaded at the back.</param>
    /// <param name="backSegmentIdentifier">Back segment identifier.</param>
    /// <param name="startSegmentIdentifier">Start segment identifier.</param>
    /// <param name="lineRunner">Line runner to be moved across the level.</param>
    public void CreateLevel(int forwardSegments,
                            int safeSegments,
                            string safeSegmentIdentifier,
                            int backSegments,
                            string backSegmentIdentifier,
                            string startSegmentIdentifier,
                            LineRunner lineRunner)
    {
        // ClearLevel passes no runner, so this step removes nothing from the runner's existing
        // path.
        ClearLevel();

        GameObject startLevelObject = objectInstanceManager.GetObject(LEVEL_SEGMENT, startSegmentIdentifier);

        // A missing start segment aborts level creation before anything is added to the list.
        if(startLevelObject == null )
        {
            throw new System.Exception("Start segment not found.");
        }

        levelSegments.Add(startLevelObject.GetComponent<AbstractSegment<T>>());

        if( lineRunner != null )
        {
            // SetLinePath also snaps the runner to this path and copies its orientation, so the
            // start segment's path is the first one handed to the runner.
            lineRunner.SetLinePath(startLevelObject.GetComponent<AbstractSegment<T>>().linePath);
        }

        if(parentGameObject != null )
        {
            // Only the start segment is moved to the parent's origin; setting the parent on the
            // other segments keeps their world positions.
            startLevelObject.transform.parent = parentGameObject.transform;
            startLevelObject.transform.localPosition = Vector3.zero;
        }

        for(int i = 0 ; i < safeSegments ; i ++ )
        {
            GameObject safetyLevelObject = objectInstanceManager.GetObject(LEVEL_SEGMENT, safeSegmentIdentifier);
            // Each safe segment attaches in front of the current last one, so the list grows
            // forward from the start segment.
            safetyLevelObject.GetComponent<AbstractSegment<T>>().ConnectFrontSegment(LastSegment);

            levelSegments.Add(safetyLevelObject.GetComponent<AbstractSegment<T>>());
            
            if( lineRunner != null )
            {
                lineRunner.AddLinePath(safetyLevelObject.GetComponent<AbstractSegment<T>>().linePath);
            }

            if(parentGameObject != null )
            {
                safetyLevelObject.transform.parent = parentGameObject.transform;
            }
        }

        for(int i = 0 ; i < backSegments ; i ++ )
        {
            GameObject backLevelObject = objectInstanceManager.GetObject(LEVEL_SEGMENT, backSegmentIdentifier);
            // Back segments attach behind the current first entry and are inserted at index 0;
            // with two of them the order becomes back, back, start, then the safe segments.
            backLevelObject.GetComponent<AbstractSegment<T>>().ConnectBackSegment(FirstSegment);

            levelSegments.Insert(0, backLevelObject.GetComponent<AbstractSegment<T>>());
            
            if( lineRunner != null )
            {
                // Adding at the back also raises the agent's travelled distance by the same
                // length, so the runner stays on the start segment.
                lineRunner.AddLinePathAtBack(backLevelObject.GetComponent<AbstractSegment<T>>().linePath);
            }

            if(parentGameObject != null )
            {
                backLevelObject.transform.parent = parentGameObject.transform;
            }
        }

        // Forward segments are added after the safe ones, so selected pieces always follow the
        // whole safety run.
        for(int i = 0 ; i < forwardSegments ; i ++ )
        {
            AddNextSegment(lineRunner);
        }
    }

    /// <summary>
    /// Adds the next segment.
    /// </summary>
    public void AddNextSegment(LineRunner lineRunner)
    {
        // The next identifier depends on LastSegment's end ID, so the list must already hold at
        // least the start segment.
        GameObject levelObject = objectInstanceManager.GetObject(LEVEL_SEGMENT,
                                                                 segmentSelectionManager.GetNextSegment(LastSegment.SegmentEndID));
        levelObject.GetComponent<AbstractSegment<T>>().ConnectFrontSegment(LastSegment);
        
        levelSegments.Add(levelObject.GetComponent<AbstractSegment<T>>());
        
        // Holds the object name of the most recently appended segment.
        CurrentMapLoaded = levelObject.name;
        
        if( lineRunner != null )
        {
            lineRunner.AddLinePath(levelObject.GetComponent<AbstractSegment<T>>().linePath);
        }
        
        if(parentGameObject != null )
        {
            levelObject.transform.parent = parentGameObject.transform;
        }
    }

    /// <summary>
    /// Removes a segment from the level.
    /// </summary>
    /// <param name="segment">Segment.</param>
    /// <param name="lineRunner">Line runner.</param>
    public void RemoveSegment(AbstractSegment<T> segment, LineRunner lineRunner)
    {
        // The object goes back to the pool before it leaves the list; for a segment not in the
        // list, List.Remove does nothing, but the object is still stored.
        objectInstanceManager.StoreObject(LEVEL_SEGMENT, segment.gameObject, 1);
        levelSegments.Remove(segment);

        if(lineRunner != null)
        {
            lineRunner.RemoveLinePath(segment.linePath);
        }
    }

    /// <summary>
    /// Clears the level.
    /// </summary>
    public void ClearLevel()
    {

        // Always removes index 0, so the loop ends once the list is empty.
        while(levelSegments.Count > 0)
        {
            RemoveSegment(levelSegments[0], null);
        }
    }
}
