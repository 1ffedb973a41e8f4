/*
 * Turns a swipe of the first touch into a lane move, jump or duck on LaneRunnerController, and
 * maps the arrow keys to the same actions. Touch positions are scaled to fractions of the screen.
 * A swipe fires once it passes 0.1 of that space, or when the touch ends or pauses, and only after
 * a press that no UI widget handled.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour {

    [SerializeField]
    private LaneRunnerController laneRunnerController;
    private float moveSpeed;

    private Vector2 firstPosition;
    private bool hasMoved = false;
    private bool acceptCommand = true;
    /// <summary>
    /// Set by OnPress and cleared by CallMovement, so each such press allows at most one swipe
    /// action.
    /// </summary>
    bool isNotUI = false;

	// Use this for initialization
	void Start () {
        // UICamera passes presses that no widget handles to fallThrough, which is what makes
        // OnPress fire here.
        UICamera.fallThrough = gameObject;
	}

    void OnPress(bool isDown)
    {
        if (!isNotUI && isDown)
            isNotUI = true;
    }

    void OnDestroy()
    {
        UICamera.fallThrough = null;
    }

    // Update is called once per frame
    void Update () {

        // Only touch 0 is read, and acceptCommand allows one action per touch until the next
        // Began.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                firstPosition = touch.position;
                firstPosition.x = firstPosition.x / Screen.width;
                firstPosition.y = firstPosition.y / Screen.height;
                acceptCommand = true;
                hasMoved = false;
            }else if (touch.phase == TouchPhase.Moved)
            {
                if (acceptCommand)
                {
                    Vector2 currentPosition = touch.position;
                    currentPosition.x = currentPosition.x / Screen.width;
                    currentPosition.y = currentPosition.y / Screen.height;
                    hasMoved = true;
                    // From (0.5, 0.5) to (0.58, 0.56) the distance is exactly 0.1, not above it,
                    // so nothing fires yet; on a 1080-pixel-wide screen, 0.1 is 108 pixels across.
                    if (Vector2.Distance(currentPosition, firstPosition) > 0.1f)
                    {
                        CallMovement((currentPosition - firstPosition).normalized);
                        acceptCommand = false;
                        hasMoved = false;
                    }
                }

            }else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Canceled)
            {
                // A drag that never crossed the threshold still fires when the touch ends or stops
                // moving; a tap with no movement does nothing.
                if (hasMoved)
                {
                    if (acceptCommand)
                    {
                        Vector2 currentPosition = touch.position;
                        currentPosition.x = currentPosition.x / Screen.width;
                        currentPosition.y = currentPosition.y / Screen.height;
                        
                        CallMovement((currentPosition - firstPosition).normalized);
                    }
                    acceptCommand = false;
                }
                
                
            }
        }

        // Only the first key in this order counts each frame, and keys skip the isNotUI check.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            laneRunnerController.MoveLeft();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            laneRunnerController.MoveRight();
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            laneRunnerController.Jump();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            laneRunnerController.Duck();
        }
    }

    void CallMovement(Vector2 direction)
    {
        // Atan2 gives -180 to 180 degrees with 0 to the right: (0, 1) is 90 and jumps, (-1, 0) is
        // 180 and moves left, and exactly 30 counts as right.
        float angle = (Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        if (!isNotUI)
            return;
        isNotUI = false;

        if (angle <= 30 && angle >= -30)
        {
            laneRunnerController.MoveRight();
        }else if (angle < 150 && angle > 30)
        {
            laneRunnerController.Jump();
        }else if (angle < -30 && angle > -150)
        {
            laneRunnerController.Duck();
        }else if (angle <= -150 || angle >= 150)
        {
            laneRunnerController.MoveLeft();
        }
    }

    
}
