/*
 * Drives an object along the joined track: all path bookkeeping is delegated to a LinePathAgent,
 * and the object's rotation is eased toward the agent's orientation each frame. The runner keeps
 * its own speed, so Pause can set the agent to zero and Resume can restore the stored value. Paths
 * arrive from the level code in the same order as its segment list.
 */
using UnityEngine;

/// <summary>
/// Line runner. Requires an instance of the line path agent.
/// </summary>
public class LineRunner : MonoBehaviour {
    /// <summary>
    /// The line path agent that the object will follow.
    /// </summary>
    [SerializeField]
    private LinePathAgent linePathAgent;

    /// <summary>
    /// The speed of the travel.
    /// </summary>
    [SerializeField]
    private float speed = 1.0f;
    
    /// <summary>
    /// Sets the speed.
    /// </summary>
    /// <param name="speed">Speed.</param>
    public void SetSpeed(float speed)
    {
        // Stored apart from the agent's speed so Resume can restore it; calling this while paused
        // also sets the agent moving again.
        this.speed = speed;
        linePathAgent.SetSpeed(speed);
    }
    
    /// <summary>
    /// Awake this instance.
    /// Sets the linepath speed.
    /// </summary>
    void Awake()
    {
        linePathAgent.SetSpeed(speed);

    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update ()
    {
        // Each frame turns the fraction Time.deltaTime of the way toward the target, about 1.7% at
        // 60 fps, so turns are eased rather than snapped.
        transform.rotation = Quaternion.Lerp(transform.rotation, linePathAgent.Orientation, Time.deltaTime);

        // Rotation is eased before the agent moves, so the target orientation comes from the
        // segment index the agent held at the start of the frame.
        linePathAgent.Move();
    }

    /// <summary>
    /// Sets the line path.
    /// </summary>
    /// <param name="linePath">Line path.</param>
    public void SetLinePath(LinePath linePath)
    {
        // Appends the path and positions the runner at once; rotation is set directly so the first
        // frame does not ease in from an unrelated heading.
        linePathAgent.AddLinePath(linePath);
        linePathAgent.UpdatePosition();

        transform.rotation = linePathAgent.Orientation;
    }
    
    /// <summary>
    /// Adds the line path to the runner.
    /// </summary>
    /// <param name="linePath">Line path.</param>
    public void AddLinePath(LinePath linePath)
    {
        this.linePathAgent.AddLinePath(linePath);
    }
    
    /// <summary>
    /// Adds the  line path at the back.
    /// </summary>
    /// <param name="linePath">Line path.</param>
    public void AddLinePathAtBack(LinePath linePath)
    {
        linePathAgent.AddLinePathAtBack(linePath);
    }

    /// <summary>
    /// Removes the line path.
    /// </summary>
    /// <param name="linePath">Line path.</param>
    public void RemoveLinePath(LinePath linePath)
    {
        linePathAgent.RemoveLinePath(linePath);
    }

    /// <summary>
    /// Clears the path.
    /// </summary>
    public void ClearPath()
    {
        linePathAgent.ClearPath();
    }

    /// <summary>
    /// Updates the position to the current level path.
    /// </summary>
    public void UpdatePosition()
    {
        linePathAgent.UpdatePosition();
    }

    /// <summary>
    /// Gets the number of passed segments of the loaded level.
    /// </summary>
    /// <returns>The passed segments.</returns>
    public int GetPassedSegments()
    {
        // Index counts line-segment entries in the agent's path, including any preloaded behind
        // the start, not whole level segments.
        return linePathAgent.Index;
    }

    /// <summary>
    /// Gets the speed.
    /// </summary>
    /// <returns>The speed.</returns>
    public float GetSpeed()
    {
        return speed;
    }

    /// <summary>
    /// Pause this instance.
    /// </summary>
    public void Pause()
    {
        // Only the agent's speed drops to zero; the stored speed is kept for Resume.
        linePathAgent.SetSpeed(0);
    }
    
    /// <summary>
    /// Resume this instance.
    /// </summary>
    public void Resume()
    {
        linePathAgent.SetSpeed(speed);
    }
}
