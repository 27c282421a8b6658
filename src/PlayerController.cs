/*
 * Moves a Spine-animated runner and tracks whether it is running, jumping or dead. Input() stores
 * a direction and a jump request. Each FixedUpdate, HandlePhysics turns these into Rigidbody2D
 * velocity and state changes, and StateAction picks the animation from the state. A jump ends
 * after jumpDuration seconds have passed since jumpStartTime. A running player with no ground
 * under it is killed. Dead() and Revive() switch rendering, smoke, camera and audio. Start must
 * run before Input, because Input uses the Animator cached there.
 */
using System.Collections.Generic;
using Evvezo.Utils;
using DG.Tweening;
using MoreMountains.Tools;
using Spine.Unity;
using UnityEngine;

// -------------------------------- //
// Description: Player controller. //
// -------------- -------------- ---//
public class PlayerController : MonoBehaviour
{
    #region VARIABLES

    #region Action

    // State
    public enum ActionState
    {
        RUN,
        JUMP,
        FALL,
        DEAD,
        UNDEAD
    }

    /// <summary>
    /// The default is RUN, because it is the first enum value (0). HandlePhysics compares the state
    /// as an int, so the enum order matters.
    /// </summary>
    private ActionState _state;

    public ActionState state
    {
        get => _state;
        set
        {
            if (_state == value)
            {
                return;
            }

            _state = value;
        }
    }

    #endregion

    public GameObject shadowAnchor;
    public ParticleSystem smokeTailParticle;

    #region DEBUG

    // Debug
    [Header("Debugging")] public bool isDontDie;

    #endregion

    #region RAYCAST

    // Raycast
    [Header("Raycasting")] public LayerMask groundMask;

    #endregion

    #region ANIMATIONS

    // Animation state name
    [Header("Animations")] [SpineAnimation] public string runAnim;
    [SpineAnimation] public string jumpAnim;

    [SpineAnimation] public string deadAnim;

    #endregion

    #region REFERENCES

    // References
    [Header("References")] public CircleCollider2D primaryCollider;
    public SkeletonAnimation skeletonAnimation;

    [SerializeField] private SkeletonAnimation playAnimation;

    public FollowCamera Cam;

    #endregion

    #region SPEED & TIMINGS

    // Speed & timings
    [Header("Speeds & Timings")] public float runSpeed = 10f;

    public float jumpDuration = .5f;
    public float jumpDirationOffset = .1f;
    public float jumpAnimSpeed = 1f;

    #endregion

    #region CACHE

    // Cache
    private Rigidbody2D rb;
    private bool doJump = false;
    /// <summary>
    /// Written by Input and multiplied by runSpeed in every physics step: for example, (1,0) with
    /// runSpeed 10 gives a velocity of (10,0).
    /// </summary>
    Vector2 direction = new Vector2(0, 0);

    // CenterCast Bounds
    Vector3 centerGroundCastOrigin;

    // Jump start time
    internal float jumpStartTime;

    // Animator
    private Animator anim;

    #endregion

    internal bool speedChangeTempolary;

    public delegate void OnEventActionPlayer();

    public event OnEventActionPlayer EventActionPlayer;
    public Vector2 Direction => direction;

    #endregion

    #region MONOBEHAVIOUR

    // Init things
    void Start()
    {
        // The random character's skin is applied to playAnimation, while the state animations play
        // on skeletonAnimation.
        int characterIndex = PlayerDataService.Instance.GetPlayerData().randomCharacter();
        playAnimation.skeleton.SetSkin(SingletonMono<MainGameManager>.Instance.mainGameConfigs.characterUnclock[characterIndex]
            .NameSkin);
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        anim.speed = jumpAnimSpeed;
        // Caches the collider centre in local space once; later changes to the collider do not
        // update it.
        CalculateRayBounds(primaryCollider);
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void OnActionPlayer()
    {
        // Raised only when there is a subscriber and the star count is not 3.
        if (EventActionPlayer != null
            && PlayerInput.Instance.data.star != 3
        ) EventActionPlayer();
    }

    /// <summary>
    /// Calculate rayCast bounds
    /// </summary>
    /// <param name="coll">Player Collider</param>
    void CalculateRayBounds(CircleCollider2D coll)
    {
        var colliderBounds = coll.bounds;
        // Only x and y are copied, so the z value of centerGroundCastOrigin keeps whatever value
        // it had before.
        var inverseCenter = transform.InverseTransformPoint(colliderBounds.center);

        centerGroundCastOrigin.x = inverseCenter.x;
        centerGroundCastOrigin.y = inverseCenter.y;
    }

    // Check on ground
    bool OnGround => GroundCast();
    public float JumpDistance { get; internal set; }


    /// <summary>
    /// Check for ground under the player
    /// </summary>
    /// <returns>Is hitting ground?</returns>
    bool GroundCast()
    {
        // if Debug dont die, always on ground
        if (isDontDie)
        {
            return true;
        }

        // Dead and undead players count as grounded, so the fall check in HandlePhysics cannot
        // call Dead again.
        if (state == ActionState.UNDEAD || state == ActionState.DEAD)
        {
            return true;
        }


        // Probes a circle of radius 0.1 at the transform position, not at the cached collider
        // centre.
        var hit = Physics2D.OverlapCircle(transform.position, 0.1f, groundMask);

        if (hit != null)
        {
            return true;
        }

        return false;
    }

    public bool CenterCast(LayerMask mask)
    {
        // Uses the same test as GroundCast, but with a smaller radius of 0.05 and the caller's
        // mask.
        var hit = Physics2D.OverlapCircle(transform.position, .05f, mask);

        if (hit != null)
        {
            return true;
        }

        return false;
    }


    private void FixedUpdate()
    {
        HandlePhysics();
    }

    #endregion

    #region CUSTOM FUNCTIONS

    public void Input(Vector2 direction, bool doJump = false, float jumpDistance = 0f)
    {
        this.direction = direction;
        this.doJump = doJump;

        if (doJump)
        {
            // Every jump resets the duration to 0.5, replacing any value set in the Inspector.
            jumpDuration = .5f;
            Debug.LogWarning("Jump calculate: " + jumpDuration);

            // Speeds up the animation so it fits the jump: jumpAnimSpeed 1 with a duration of 0.5
            // gives an Animator speed of 2.
            anim.speed = jumpAnimSpeed / jumpDuration;
            anim.SetTrigger("jump");
            ScaleShadowWhileJumping();
            SetSmokeParticle(false);
        }
    }

    void ScaleShadowWhileJumping()
    {
        if (!shadowAnchor)
        {
            return;
        }

        var seq = DOTween.Sequence();
        // The shadow grows, holds and shrinks, each step taking a third of the jump: for a 0.5 s
        // jump, each step lasts about 0.167 s.
        seq.Append(shadowAnchor.transform.DOScale(new Vector2(1.65f, 1.65f), jumpDuration / 3f));
        seq.AppendInterval(jumpDuration / 3f);
        seq.Append(shadowAnchor.transform.DOScale(Vector3.one, jumpDuration / 3f));
    }

    void UpdateShadowRotation()
    {
        if (!shadowAnchor)
        {
            return;
        }

        // Counter-rotates the shadow so it cancels the player's rotation.
        shadowAnchor.transform.localEulerAngles = transform.localEulerAngles * -1;
    }

    void SetSmokeParticle(bool isEnable)
    {
        if (!smokeTailParticle)
        {
            return;
        }

        if (isEnable)
        {
            smokeTailParticle.Play();
        }
        else
        {
            smokeTailParticle.Stop();
        }
    }

    // Physics Handling
    void HandlePhysics()
    {
        float newX = direction.x;
        var xAbs = Mathf.Abs(newX);

        float newY = direction.y;
        var yAbs = Mathf.Abs(newY);

        var newLinearVel = rb.velocity;

        // if not on ground
        if (!OnGround && ((int)state < 1 && state != ActionState.DEAD))
        {
            // Only RUN (0) passes the (int)state < 1 test, so a jumping player is never killed
            // here. Dead() also sets the state, which stops the next steps from repeating this.
            Dead();
            return;
        }

        // handle jumping
        if (doJump && (int)state <= 1)
        {
            // A jump is accepted in RUN or JUMP, so a jump requested in mid-air restarts
            // jumpStartTime and extends the jump.
            FollowCamera.Instance.ZoomCamera(-12f, false, jumpDuration / 2f, false, Ease.Linear, true);
            jumpStartTime = Time.time;
            state = ActionState.JUMP;
            doJump = false;
        }

        // The first branch only keeps RUN as it is; a DEAD or UNDEAD state goes through neither
        // branch.
        if ((int)state < 1)
        {
            state = ActionState.RUN;
        }

        else if (state == ActionState.JUMP)
        {
            // For example, with a start at 3.0 s, at 3.5 s with a 0.5 s duration the player goes
            // back to RUN and the smoke trail starts again.
            var jumpTimeSpan = Time.time - jumpStartTime;
            if (jumpTimeSpan >= jumpDuration)
            {
                state = ActionState.RUN;

                SetSmokeParticle(true);
            }
        }

        // Handle left- right direction
        newLinearVel = direction * runSpeed;
        // Inside FixedUpdate, Time.deltaTime is the fixed timestep, so this adds up time spent
        // moving at any non-zero velocity.
        if (newLinearVel != Vector2.zero)
        {
            GameManager.Instance.timeplaysong += Time.deltaTime;
        }

        // DEAD
        if (state == ActionState.DEAD)
        {
            // Only DEAD stops the body; UNDEAD keeps moving at the input speed.
            newLinearVel = Vector2.zero;
        }

        rb.velocity = newLinearVel;

        // ANIMATION STATE

        if (PlayerInput.Instance.data.star != 3) StateAction();
    }

    /// <summary>
    /// Player actions corresponding to the state
    /// </summary>
    void StateAction()
    {
        // Runs in every physics step, so the animation name is set again even when the state has
        // not changed.
        switch (state)
        {
            case ActionState.RUN:
            case ActionState.UNDEAD:
                skeletonAnimation.AnimationName = runAnim;
                break;
            case ActionState.JUMP:
                skeletonAnimation.AnimationName = jumpAnim;
                break;
            case ActionState.DEAD:
                // While the player is dead, both the stored input rotation and the skeleton are
                // matched to the camera's rotation in every step.
                PlayerInput.Instance.newRotation =
                    Quaternion.Euler(FollowCamera.Instance.transform.eulerAngles);
                skeletonAnimation.transform.rotation =
                    Quaternion.Euler(FollowCamera.Instance.transform.eulerAngles);
                skeletonAnimation.AnimationName = deadAnim;
                break;
        }
    }

    #endregion


    public void Dead()
    {
        state = ActionState.DEAD;
        // Sets the analytics flag for every death.
        SingletonMono<MainGameManager>.Instance.mainGameConfigs.ENABLE_LOG_ANALYTICS = true;
        // The event is sent only when the selected song id is 0.
        if (PlayerDataService.Instance.GetPlayerData().settingPlayerData.song == 0)
        {
            var songId = PlayerDataService.Instance.GetPlayerData().settingPlayerData.song;
            var songName = ConfigManager.Instance.configSongData.GetSongDataById(songId).songName;       
            SingletonMono<AnalycticService>.Instance.LogEvent("Song1Steps", new Dictionary<string, object>
            {
                { "SongName", songName },
                { "Taps", PlayerInput.Instance.pointIndex },
                { "Stars", PlayerInput.Instance.data.star }
            });
        }
        skeletonAnimation.loop = false;
        // Broadcasts a "Dead" game event, then stops the song, the smoke, the help tween and the
        // player's visuals.
        MMEventManager.TriggerEvent(new MMGameEvent("Dead"));
        RoadManager.Instance.CurAudio.Stop();
        SetSmokeParticle(false);
        PlayerInput.Instance.HelpTween.Kill(false);
        FollowCamera.Instance.TransferBackgroundColor(false, true);
        skeletonAnimation.gameObject.GetComponent<MeshRenderer>().enabled = false;
        shadowAnchor.gameObject.SetActive(false);
        PlayerInput.Instance.ShowChatBox();
    }

    /// <summary>
    /// The state is not changed here, so StateAction shows the animation for whatever state is
    /// current when Revive is called.
    /// </summary>
    public void Revive()
    {
        int characterIndex = PlayerDataService.Instance.GetPlayerData().randomCharacter();
        playAnimation.skeleton.SetSkin(SingletonMono<MainGameManager>.Instance.mainGameConfigs.characterUnclock[characterIndex]
            .NameSkin);

        FollowCamera.Instance.ZoomCamera(-10f, false, 1f, false, Ease.OutCirc, false);
        StateAction();
        SetSmokeParticle(true);
        skeletonAnimation.gameObject.GetComponent<MeshRenderer>().enabled = true;
        shadowAnchor.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resetting the slots to the setup pose and applying the current animation state makes the new
    /// skin show on the next render, without waiting for the next animation update.
    /// </summary>
    public void ChangeNewSkin(string skinName)
    {
        var skeleton = skeletonAnimation.Skeleton;

        skeleton.SetSkin(skinName);
        skeleton.SetSlotsToSetupPose();
        skeletonAnimation.AnimationState.Apply(skeleton);
    }
}
