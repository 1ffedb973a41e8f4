/*
 * Turns player input and power-up commands into modifier state, movement and animation for the
 * runner. Almost every state is a named modifier held by propertyModifier: actions start or end
 * modifiers by string key, and the Is* properties only ask whether a key is active, so these keys
 * must match the names registered there. An active ChargeModifier blocks lane changes, jumps and
 * ducks, and most player actions end any slow-time modifier. Forward motion goes through
 * lineRunner, while pausing freezes the rigidbody, animator, effects and modifiers together.
 */
using UnityEngine;

/// <summary>
/// Controls the Runner.
/// </summary>
public class LaneRunnerController : MonoBehaviour
{
    /// <summary>
    /// Holds the active modifiers by name; every action and status check in this class goes through
    /// it.
    /// </summary>
    [SerializeField]
    private PropertyModifierScript propertyModifier;

    /// <summary>
    /// Receives the forward speed: movementSpeed on start and zero on stop.
    /// </summary>
    [SerializeField]
    private LineRunner lineRunner;

    /// <summary>
    /// The character container manager.
    /// </summary>
    [SerializeField]
    private CharacterContainerManager characterContainerManager;

    /// <summary>
    /// The smoke particle emitter of the character that was hit by an obstacle.
    /// </summary>
    [SerializeField]
    private ParticleSystem smokeParticleEmitter;
    
    /// <summary>
    /// The fall particle emitter of the character that has reached the pit.
    /// </summary>
    [SerializeField]
    private ParticleSystem fallParticleEmitter;

    /// <summary>
    /// The MoveModifier of the character.
    /// </summary>
    [SerializeField]
    private MoveModifier moveModifier;

    /// <summary>
    /// The jump modifier.
    /// </summary>
    [SerializeField]
    private JumpModifier jumpModifier;

    /// <summary>
    /// The dash movement modifier.
    /// </summary>
    [SerializeField]
    private DashModifier dashModifier;
    
    /// <summary>
    /// Forward speed handed to lineRunner by StartMovement.
    /// </summary>
    [SerializeField]
    private float movementSpeed;

    /// <summary>
    /// Flag that determines if the user has used the last queued command to move
    /// right.
    /// </summary>
    public bool queuedRight;

    /// <summary>
    /// Flag that determines if the user has used the last queued command to move
    /// left.
    /// </summary>
    public bool queuedLeft;
    
    /// <summary>
    /// Set by DoubleJump so it acts only once until something clears the flag.
    /// </summary>
    public bool doubleJumped;

    /// <summary>
    /// Gets a value indicating whether this 
    /// Runner is dashing.
    /// </summary>
    /// <value><c>true</c> if is dashing; otherwise, <c>false</c>.</value>
    public bool IsDashing
    {
        get
        {
            return propertyModifier.HasPropertyModifier("DashModifier");
        }
    }
    
    public bool IsBlinking
    {
        get
        {
            return propertyModifier.HasPropertyModifier("BlinkModifier");
        }
    }
    
    public bool IsDoubleScore
    {
        get
        {
            return propertyModifier.HasPropertyModifier("DoubleScoreModifier");
        }
    }
    
    public bool IsChangingLane
    {
        get
        {
            return propertyModifier.HasPropertyModifier("MoveModifier");
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance ignores obstacles.
    /// </summary>
    /// <value><c>true</c> if is ignores obstacles; otherwise, <c>false</c>.</value>
    public bool IsInvunurable
    {
        // Set true by HeadStart and Charge and false by Dash.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is paused.
    /// </summary>
    /// <value><c>true</c> if is paused; otherwise, <c>false</c>.</value>
    public bool IsPaused
    {
        get
        {
            return _isPaused;
        }
        set
        {
            _isPaused = value;
            if(_isPaused)
            {
                // Velocity is saved before the body turns kinematic, so the unpause branch can
                // give the runner back its motion.
                savedCurrentVelocity = rigidbody.velocity;
                rigidbody.isKinematic = true;
                // Animator speed zero freezes the animation where it is rather than resetting it.
                characterContainerManager.CharacterAnimator.speed = 0;
                characterContainerManager.CharacterVFX.Pause();
                propertyModifier.PauseModifiers();
            }
            else
            {
                rigidbody.isKinematic = false;
                rigidbody.velocity = savedCurrentVelocity;
                characterContainerManager.CharacterAnimator.speed = 1.0f;
                characterContainerManager.CharacterVFX.Unpause();
                propertyModifier.UnpaseModifiers();
            }
        }
    }
    private Vector3 savedCurrentVelocity;
    private bool _isPaused;

    void Awake()
    {
        // Runs the unpause branch: the body becomes non-kinematic, gets back the still-zero saved
        // velocity, and the animator speed is set to 1.
        IsPaused = false;
        moveModifier.Reset();
    }
    
    /// <summary>
    /// Reset this instance for every game resarts.
    /// </summary>
    public void Reset()
    {
        // Clears every modifier and animator trigger so nothing from the previous run fires after
        // a restart, and forces OnGround true.
        propertyModifier.ClearPropertyModifiers();
        moveModifier.Reset();
        characterContainerManager.CharacterVFX.Reset();
        
        characterContainerManager.CharacterAnimator.ResetTrigger("Idle");
        characterContainerManager.CharacterAnimator.ResetTrigger("Jump");
        characterContainerManager.CharacterAnimator.ResetTrigger("Slide");
        characterContainerManager.CharacterAnimator.ResetTrigger("Run");
        characterContainerManager.CharacterAnimator.ResetTrigger("Hit");
        characterContainerManager.CharacterAnimator.SetBool("OnGround", true);

        IsPaused = false;

        // Leaves the runner at speed zero in Idle; StartMovement is needed to run again.
        StopMovement(false);
    }
    
    /// <summary>
    /// Moves the character.
    /// </summary>
    public void StartMovement()
    {
        lineRunner.SetSpeed(movementSpeed);
        characterContainerManager.CharacterAnimator.SetTrigger("Run");
    }
    
    /// <summary>
    /// Stop character's movement.
    /// </summary>
    /// <param name="isHit">If set to <c>true</c> is hit.</param>
    public void StopMovement(bool isHit)
    {
        // Stopping also clears all modifiers, so active power-ups end with the run.
        lineRunner.SetSpeed(0);
        propertyModifier.ClearPropertyModifiers();

        // All triggers are reset first so only Hit or Idle remains pending.
        characterContainerManager.CharacterAnimator.ResetTrigger("Idle");
        characterContainerManager.CharacterAnimator.ResetTrigger("Jump");
        characterContainerManager.CharacterAnimator.ResetTrigger("Slide");
        characterContainerManager.CharacterAnimator.ResetTrigger("Run");
        characterContainerManager.CharacterAnimator.ResetTrigger("Hit");

        characterContainerManager.CharacterAnimator.SetTrigger(isHit ? "Hit" : "Idle");

        rigidbody.velocity = Vector3.zero;
    }

    /// <summary>
    /// Attempts to move the character to the left. If the character is on an action that
    /// disables movements for that period of time, it queues the command after the action
    /// is finished.
    /// </summary>
    public void MoveLeft()
    {
        // Charging blocks lane changes entirely, and the command is not queued.
        if(propertyModifier.HasPropertyModifier("ChargeModifier"))
        {
            return;
        }
    
        // Starts a one-lane move when the runner is not at lane 0 and no lane change is running.
        // If a change is running, the request is queued and replaces any queued right move; at
        // lane 0 with no change running, it is ignored.
        if(moveModifier.CurrentPositionIndex > 0 && !propertyModifier.HasPropertyModifier("MoveModifier"))
        {
            moveModifier.SetMovemenTargets( moveModifier.CurrentPositionIndex , moveModifier.CurrentPositionIndex - 1 );
            propertyModifier.StartPropertyModifier("MoveModifier");
            StopSlowTime();
        }
        else if( propertyModifier.HasPropertyModifier("MoveModifier") )
        {
            queuedRight = false;
            queuedLeft = true;
        }
    }
    /// <summary>
    /// Attempts to move the character to the right. If the character is on an action that
    /// disables movements for that period of time, it queues the command after the action
    /// is finished.
    /// </summary>
    public void MoveRight()
    {
        if(propertyModifier.HasPropertyModifier("ChargeModifier"))
        {
            return;
        }
        
        // The rightmost lane is LaneCount - 1; with 3 lanes, numbered 0 to 2, a move right is
        // allowed from lane 0 or 1.
        if(moveModifier.CurrentPositionIndex < moveModifier.LaneCount - 1  && !propertyModifier.HasPropertyModifier("MoveModifier"))
        {
            moveModifier.SetMovemenTargets(moveModifier.CurrentPositionIndex, moveModifier.CurrentPositionIndex + 1);
            propertyModifier.StartPropertyModifier("MoveModifier");
            StopSlowTime();
        }
        else if( propertyModifier.HasPropertyModifier("MoveModifier") )
        {
            queuedRight = true;
            queuedLeft = false;
        }
    }
    
    /// <summary>
    /// Cancels the movement.
    /// </summary>
    public void CancelChangeLane()
    {
        if(IsChangingLane)
        {
            propertyModifier.EndPropertyModifier("MoveModifier");
            // Ends the modifier, cancels the movement, and clears the ChangeLane trigger so that
            // animation does not play afterwards.
            moveModifier.CancelMovement();
            characterContainerManager.CharacterAnimator.ResetTrigger("ChangeLane");
            StopSlowTime();
        }
    }

    /// <summary>
    /// Jump this instance. Executes the jump modifier.
    /// </summary>
    public void Jump()
    {
        if(propertyModifier.HasPropertyModifier("ChargeModifier"))
        {
            return;
        }

        // A jump pressed while already jumping, with the DoubleJump skill equipped, also activates
        // the ability button; the jump modifier is started either way.
        if(propertyModifier.HasPropertyModifier("JumpModifier") && GameData.Instance.EquipedSkill("DoubleJump"))
        {
            UICustomManager.Instance.Get<RunnerAbilityUseButtonCustom>().ActivateAbility();            
        }

        // Jumping ends a duck first, so this call never leaves both active.
        if(propertyModifier.HasPropertyModifier("DuckModifier"))
        {
            propertyModifier.EndPropertyModifier("DuckModifier");
        }

        propertyModifier.StartPropertyModifier("JumpModifier");
        // OnGround false drives the animator's airborne state; StopJump sets it back.
        characterContainerManager.CharacterAnimator.SetBool("OnGround", false);
        StopSlowTime();
        SoundManager.GetInstance().PlayJump();
    }

    /// <summary>
    /// Attempts to execute the double jump function when the character is already
    /// jumping.
    /// </summary>
    public void DoubleJump()
    {
        // Acts once per flag: the first call ends the current jump through StopJump, and later
        // calls return early.
        if(doubleJumped)
        {
            return;
        }
        doubleJumped = true;
        StopJump();
    }

    /// <summary>
    /// Executes the cosmic charge.
    /// </summary>
    public void CosmicCharge()
    {
        if(GameData.Instance.EquipedSkill("CosmicCharge"))
        {
            Charge();
        }
    }

    /// <summary>
    /// Stop jump.
    /// </summary>
    public void StopJump()
    {
        // OnGround is set true in every case, but the jump modifier is left running when no jump
        // is active or while charging.
        characterContainerManager.CharacterAnimator.SetBool("OnGround", true);
        if(!propertyModifier.HasPropertyModifier("JumpModifier") ||
            propertyModifier.HasPropertyModifier("ChargeModifier"))
        {
            return;
        }
        propertyModifier.EndPropertyModifier("JumpModifier");
    }

    /// <summary>
    /// Duck this instance.
    /// </summary>
    public void Duck()
    {
        if(propertyModifier.HasPropertyModifier("DuckModifier") || propertyModifier.HasPropertyModifier("ChargeModifier"))
        {
            return;
        }

        // In the air, the jump force is changed by -3.5 before ducking starts; on the ground, only
        // the duck starts.
        if(propertyModifier.HasPropertyModifier("JumpModifier"))
        {
            jumpModifier.ChangeJumpForce(-3.5f);

            propertyModifier.StartPropertyModifier("DuckModifier");
        }
        else
        {
            propertyModifier.StartPropertyModifier("DuckModifier");
        }
        SoundManager.GetInstance().PlaySlide();
        StopSlowTime();
    }

    /// <summary>
    /// Starts the slow time.
    /// </summary>
    public void StartSlowTime()
    {
        if(propertyModifier.HasPropertyModifier("SlowTimeModifier"))
        {
            return;
        }

        propertyModifier.StartPropertyModifier("SlowTimeModifier");
    }
    
    /// <summary>
    /// Ends the slow time.
    /// </summary>
    public void StopSlowTime()
    {
        // Most actions call this, so any lane change, jump, duck or dash ends slow time.
        if(!propertyModifier.HasPropertyModifier("SlowTimeModifier"))
        {
            return;
        }

        propertyModifier.EndPropertyModifier("SlowTimeModifier");
    }

    /// <summary>
    /// Fly command. Has no effect.
    /// </summary>
    public void Fly()
    {

    }

    /// <summary>
    /// Fall command. Has no effect.
    /// </summary>
    public void Fall()
    {

    }

    /// <summary>
    /// Executes the dash command with the head start duration.
    /// </summary>
    public void HeadStart()
    {
        // Nothing happens while a dash or head start is already running, so a head start cannot
        // extend a dash.
        if(propertyModifier.HasPropertyModifier("DashModifier"))
        {
            return;
        }
        
        // Head start and dash share the DashModifier and differ in the duration set beforehand and
        // in invulnerability: a head start makes the runner invulnerable, and a dash clears it.
        dashModifier.SetHeadStartDuration();
        propertyModifier.StartPropertyModifier("DashModifier");
        IsInvunurable = true;
        StopSlowTime();
    }

    /// <summary>
    /// Dash this instance.
    /// </summary>
    public void Dash()
    {
        if(propertyModifier.HasPropertyModifier("DashModifier"))
        {
            return;
        }
        
        dashModifier.SetDashDuration();
        propertyModifier.StartPropertyModifier("DashModifier");
        IsInvunurable = false;
        StopSlowTime();
    }
    
    /// <summary>
    /// Executes the blink command.
    /// </summary>
    public void Blink()
    {
        // Blink replaces a running dash instead of waiting for it, and it starts even if a blink
        // is already active.
        if(propertyModifier.HasPropertyModifier("DashModifier"))
        {
            propertyModifier.EndPropertyModifier("DashModifier");
        }
        propertyModifier.StartPropertyModifier("BlinkModifier");
    }
    
    /// <summary>
    /// Starts the double score modifier.
    /// </summary>
    public void DoubleScore()
    {
        if(propertyModifier.HasPropertyModifier("DoubleScoreModifier"))
        {
            return;
        }
        
        propertyModifier.StartPropertyModifier("DoubleScoreModifier");
    }

    /// <summary>
    /// Starts the magnet modifier.
    /// </summary>
    public void Magnet()
    {
        if(propertyModifier.HasPropertyModifier("MagnetModifier"))
        {
            return;
        }

        propertyModifier.StartPropertyModifier("MagnetModifier");
    }

    /// <summary>
    /// Executes the Charge command.
    /// </summary>
    public void Charge()
    {
        if(propertyModifier.HasPropertyModifier("ChargeModifier"))
        {
            return;
        }

        propertyModifier.StartPropertyModifier("ChargeModifier");
        // Charge sets invulnerability, and while it is active, lane changes, jumps and ducks are
        // blocked.
        IsInvunurable = true;
    }

    /// <summary>
    /// Starts the gravity shoes.
    /// </summary>
    public void GravityShoes()
    {
        if(propertyModifier.HasPropertyModifier("GravityShoesModifier"))
        {
            return;
        }

        propertyModifier.StartPropertyModifier("GravityShoesModifier");
    }

    /// <summary>
    /// Starts the smog modifier.
    /// </summary>
    public void Smog()
    {
        if(propertyModifier.HasPropertyModifier("SmogModifier"))
        {
            return;
        }

        propertyModifier.StartPropertyModifier("SmogModifier");
    }
    
    /// <summary>
    /// Hides the character.
    /// </summary>
    public void HideCharacter()
    {
        // Only the renderer's object is hidden; movement and modifiers continue.
        characterContainerManager.CharacterRenderer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the character.
    /// </summary>
    public void ShowCharacter()
    {
        characterContainerManager.CharacterRenderer.gameObject.SetActive(true);
   }

    /// <summary>
    /// Emits the smoke.
    /// </summary>
    public void EmitSmoke()
    {
        // Turning the object off and straight back on runs its enable again, so the effect can
        // restart even while an earlier burst is still showing.
        smokeParticleEmitter.gameObject.SetActive(false);
        smokeParticleEmitter.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Emits the fall..
    /// </summary>
    public void EmitFall()
    {
        // Same off-and-on restart as EmitSmoke, for the fall effect.
        fallParticleEmitter.gameObject.SetActive(false);
        fallParticleEmitter.gameObject.SetActive(true);
    }
}
