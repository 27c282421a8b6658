/*
 * Keeps the camera following a target in x and y each frame while easing its rotation toward
 * newRotate, and offers tweened zoom along z, background colour changes and rotation steps.
 * startValue holds the resting z; until a zoom with startGame true records it, its starting value
 * of -200 makes every other zoom do nothing. Camera background changes fetch the Camera component
 * on demand, so they can run before Start. A milestone colour change also zooms in and back, and a
 * zoom can toggle the player's chat box and chain a second zoom when it ends.
 */
using DG.Tweening;
using MoreMountains.Tools;
using UnityEngine;

public class FollowCamera : Singleton<FollowCamera>
{

    public Transform target;            // The object the camera should follow
    public Vector3 offset;
    public Color[] backgroundColor;
    /// <summary>
    /// Slot 0 is the death colour; random picks come only from slot 1 upward.
    /// </summary>
    public Color[] newbackgroundColor;  // random background which have decided
    private int lastColor;
    private Camera cam;
    private Animator anim;
    private Quaternion startRotation;
    [HideInInspector]
    public Quaternion newRotate;
    public ResultCtrl resultCtrl;
    public float duration = 20f;
    public float rotateSpeed = 1f;
    public float moveSpeed = 0.1f;
    private Color saveBackgroundColor = Color.clear;
    /// <summary>
    /// -200 means no resting z has been recorded yet.
    /// </summary>
    private float startValue = -200;
    private float r;

    //for Error
    private Vector2 oldPos = Vector2.zero;
    private Vector2 offsetVector = Vector2.zero;

    // Use this for initialization
    private void Start()
    {
        anim = GetComponent<Animator>();
        cam = GetComponent<Camera>();
        cam.clearFlags = CameraClearFlags.Color;
        newRotate = transform.rotation;
        oldPos = target.position;
    }

    private void Update()
    {
        // Step is smoothDeltaTime times distance times 50, so the camera closes a fixed share of
        // the gap: at 0.01 s per frame half of it, and at 0.02 s or more it snaps onto the target.
        transform.position = Vector3.MoveTowards(transform.position,
            new Vector3(
                target.position.x,
                target.transform.position.y,
                transform.position.z),
            Time.smoothDeltaTime * Vector3.Distance(transform.position, new Vector3(
                target.position.x,
                target.transform.position.y,
                transform.position.z)) * 50);

        // Each frame covers rotateSpeed times deltaTime of the remaining angle, slowing as it
        // nears newRotate.
        transform.rotation = Quaternion.Lerp(transform.rotation, newRotate, rotateSpeed * Time.deltaTime);

    }

    public void ZoomCamera(float targetDistance, bool startGame, float timeDuration, bool showChatBox, Ease inputease, bool returnStartValue, float timereturn = 0)
    {
        if (startGame)
        {
            startValue = this.transform.position.z;
        }
        // Non-start zooms are ignored until a resting z exists.
        if (startValue == -200)
        {
            return;
        }
        // Without startGame, completion hides the player chat box if the text box parent is
        // active, sets that parent to showChatBox, and can tween back to startValue over the same
        // duration.
        transform.DOMoveZ(targetDistance, timeDuration).SetEase(inputease).OnComplete(() =>
        {
            if (startGame)
            {
                startValue = this.transform.position.z;
            }
            else
            {
                if (PlayerInput.Instance.myTextBox.transform.parent.gameObject.activeSelf)
                {
                    PlayerInput._instance.playerChatBox.gameObject.SetActive(false);
                }
                PlayerInput.Instance.myTextBox.transform.parent.gameObject.SetActive(showChatBox);
                if (showChatBox)
                {
                    // The chained call passes showChatBox false, so the chain stops after this
                    // second zoom.
                    ZoomCamera(-20, false, 0.5f, false, Ease.InExpo, false);
                }

                if (returnStartValue)
                {
                    transform.DOMoveZ(startValue, timeDuration).SetEase(inputease);
                }
            }
        });
    }

    public void SetUpBackgroundColorByID(int worldID)
    {
        if (cam == null)
        {
            cam = GetComponent<Camera>();
        }
        // Saving the colour lets a later random pick avoid repeating it.
        cam.backgroundColor = backgroundColor[worldID];
        saveBackgroundColor = backgroundColor[worldID];
    }

    public void TransferBackgroundColor(bool randomColor, bool die = false)
    {
        if (cam == null)
        {
            cam = GetComponent<Camera>();
        }
        if (!die)
        {
            if (randomColor) //this Game needs
            {
                Color tempColor;
                // Random.Range excludes its int maximum, so picks run from slot 1 to the last; the
                // loop needs a colour there that differs from the saved one.
                do
                {
                    tempColor = newbackgroundColor[UnityEngine.Random.Range(1, newbackgroundColor.Length)];
                }
                while (tempColor == saveBackgroundColor);
                saveBackgroundColor = tempColor;
                // Zooms to z -12 over one second, then back to the resting z.
                ZoomCamera(-12, false, 1f, false, Ease.Linear, true, 4f);
            }
            // With randomColor false this fades back to the saved colour, such as the world
            // colour.
            cam.DOColor(saveBackgroundColor, 1f);
        }
        else
        {

            cam.DOColor(newbackgroundColor[0], 1f);
        }
    }

    public void ResetVision()
    {
        transform.position = Vector3.zero;
    }

    // Can extend it to however you want
    public void Shake()
    {
        anim.SetTrigger("shake");
    }

    public void RotateCamera(float angle, Vector3 axis, bool reset = false)
    {
        r = 0;
        startRotation = transform.rotation;
        if (reset)
        {
            // A reset always takes the given angle about the forward axis.
            newRotate = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else
        {
            // Repeating the same angle adds 45 degrees: calls with 90 give 90, then 135, then 90
            // again.
            if (newRotate != Quaternion.AngleAxis(angle, Vector3.forward))
            {
                newRotate = Quaternion.AngleAxis(angle, Vector3.forward);
            }
            else
            {
                newRotate = Quaternion.AngleAxis((angle + 45), Vector3.forward);
            }
        }
    }
}
