using UnityEngine;

// This behaviour defines the vehicle attribute and handle
// the movement behaviour of the vehicle

public class VehicleMoving : MonoBehaviour
{
    public bool IsPaused { get; set;}
    public bool activeMoving;

    private bool isMoving;

    public void SetMoving()
    {
        isMoving = true;
    }

    private void OnEnable()
    {
        isMoving = false;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        IsPaused = false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Stop when hitting another vehicle or fixed object in the world
        if (collision.gameObject.tag != "Ground" && collision.gameObject.tag != "Player")
        {
            isMoving = false;
        }
    }

    private void FixedUpdate()
    {
        if (isMoving && !IsPaused)
        {
            rigidbody.MovePosition(transform.position + transform.TransformDirection(Vector3.forward) * 2.5f * Time.deltaTime);
        }
    }
}
