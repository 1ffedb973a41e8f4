/*
 * Keeps a Rigidbody level with the player's x position each physics step and feeds the animator a
 * Direction of -1, 0 or 1 from the player's sideways movement. A Player collision switches it to
 * the hit state: a Stop trigger fires, the collider turns off, and Pause no longer halts the
 * animator.
 */
using UnityEngine;

public class MMDABehaviour : MonoBehaviour {

    [SerializeField]
    private Rigidbody targetRigidbody;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private Vector3 hitOffset;

    private Transform playerTransform;

    private Vector3 oldPos;

    private bool isHit;

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            if (animator.speed == 0.0f)
            {
                animator.speed = 1.0f;
            }

            animator.SetTrigger("Stop");
            isHit = true;
            collider.enabled = false;
        }
    }

    private void OnEnable()
    {
        if(GameplayManager.Instance == null || GameplayManager.Instance.PlayerTransform == null)
        {
            return;
        }
        playerTransform = GameplayManager.Instance.PlayerTransform;
        oldPos = playerTransform.transform.position;
        isHit = false;
        collider.enabled = true;
        Unpause();

        animator.SetTrigger("Idle");
    }

    private void OnDisable()
    {
        playerTransform = null;
    }

    private void FixedUpdate()
    {
        if (playerTransform == null)
        {
            return;
        }

        float delta = playerTransform.position.x - oldPos.x;
        // Any nonzero delta rounds away from zero and is clamped, so 0.3 gives 1, -2.7 gives -1,
        // and only 0 gives 0.
        float direction = Mathf.Clamp(delta < 0 ? Mathf.FloorToInt(delta) : Mathf.CeilToInt(delta), -1, 1);
        animator.SetFloat("Direction", direction);

        oldPos = transform.position;
        oldPos.x = playerTransform.position.x;

        if (isHit)
        {
            // The offset is added to the current position on every step, so after a hit the body
            // drifts by hitOffset per FixedUpdate.
            oldPos = oldPos + hitOffset;
        }

        targetRigidbody.MovePosition(oldPos);
    }

    public void Pause()
    {
        if (!isHit)
        {
            animator.speed = 0;
        }
    }

    public void Unpause()
    {
        animator.speed = 1;
    }
}
