/*
 * Plays one of two named swerve clips on a vehicle when a Player-tagged collider enters its
 * trigger, but only after SetSwerving has armed it. A trigger hit, a collision with anything not
 * tagged Ground or Player, or disabling the object all disarm it, so each arming gives at most one
 * swerve.
 */
using UnityEngine;
using System.Collections;

// This behaviour plays a swerving animation on a vehicle
// when the player comes close to it

public class CarSwerving : MonoBehaviour
{
    [SerializeField]
    private string swervingLeftAnimation;

    [SerializeField]
    private string swervingRightAnimation;

    [SerializeField]
    private Animation carAnimation;

    public bool activeSwerving = true;
    private bool isSwerving;

    public void SetSwerving()
    {
        isSwerving = true;
        StartCoroutine(RewindAnimation());
    }

    public void DisableSwerving()
    {
        isSwerving = false;
    }

    private void OnDisable()
    {
        isSwerving = false;
    }

    private void OnEnable()
    {
        // Returns the animated child to its rest pose, so a re-enabled vehicle does not keep the
        // offset left by an earlier swerve.
        carAnimation.transform.localPosition = Vector3.zero;
        carAnimation.transform.localRotation = Quaternion.identity;
    }


    private IEnumerator RewindAnimation()
    {
        // Waits two frames after SetSwerving, then holds the current clip at time zero with speed
        // zero.
        yield return null;
        yield return null;

        carAnimation[carAnimation.clip.name].speed = 0;
        carAnimation[carAnimation.clip.name].time = 0;
        carAnimation.Play();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && isSwerving)
        {
            Vector3 offset = other.transform.position - transform.position;
            offset = offset.normalized;
            // Absolute angle in degrees, 0 to 180, of the world-space direction to the player in
            // the XZ plane. For example, offset (1, 0, 1) gives 45 and plays the left clip, while
            // 88 to 92 plays neither but still disarms.
            float angle = Mathf.Abs(Mathf.Atan2(offset.z, offset.x) * Mathf.Rad2Deg);

            if (angle <= 90 - 2)
            {
                carAnimation.clip = carAnimation[swervingLeftAnimation].clip;
                carAnimation[swervingLeftAnimation].speed = 1;
                carAnimation.Play();
            }
            else if (angle >= 90 + 2)
            {
                carAnimation.clip = carAnimation[swervingRightAnimation].clip;
                carAnimation[swervingRightAnimation].speed = 1;
                carAnimation.Play();
            }
            isSwerving = false;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // Disable swerving if we've hit something else
        if (other.gameObject.tag != "Ground" && other.gameObject.tag != "Player")
        {
            isSwerving = false;
        }
    }
}
