/*
 * A configurable trigger volume that reacts when an accepted activator, either the object set in
 * activator or anything tagged activatorTag, enters or leaves. It can send string commands to up
 * to five targets, to a carried inventory item, to itself and to the activator, and it also
 * handles enter/exit commands, a camera angle tweak, a per-bot sound and an icon balloon. With
 * useButton on, the actions wait for a Use press while the activator is inside; otherwise they run
 * on entry when the inventory condition holds. The trigger answers commands of its own too
 * (Enable, Disable, Sound, Open, Close, Move, Execute). The field go holds the activator currently
 * inside, and CheckCondition and the re-entry logic in Enable and Disable read it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every command it sends goes through CallaNixObject.ExecuteCommand with the enum member's name as
/// a string; commandsArray is inherited from that base.
/// </summary>
public class TriggerCommands : CallaNixObject
{
    [System.Serializable]
    public class Condition
    {
        public bool check;
        public GameObject inventoryItem;
        public commEnum itemCommand;
        public GameObject dependTarget;
    }

    [System.Serializable]
    public class CameraTweak
    {
        public bool use;
        public GameObject targetCamera;
        public float horizontalAngle;
        public bool resetOnExit = true;
    }

    /// <summary>
    /// Names are passed as strings to IconsBalloon.EnableIcon, so renaming a member changes which
    /// icon is requested.
    /// </summary>
    public enum BalloonMessage
    {
        Angry,
        BlueCard,
        BlueKey,
        Jump,
        RedCard,
        RedKey,
        RunLeft,
        RunRight,
        Switch,
        Throw,
        Wheel,
        Dog,
        None
    };

    /// <summary>
    /// Members are sent via ToString as command names, so they must match what receivers accept;
    /// None always means skip.
    /// </summary>
    public enum commEnum
    {
        None,
        Enable,
        Disable,
        Play,
        Stop,
        Open,
        Close,
        ZoomIn,
        ZoomOut,
        Switch,
        Use,
        Remove,
        Sound,
        Activate,
        Deactivate,
        ZoomTo,
        Kill,
        Execute,
        Move
    };

    public Condition condition;

    /// <summary>
    /// Sent to a CallaNixObject on this same object, which can be this trigger itself, after the
    /// target and item commands.
    /// </summary>
    public commEnum triggerCommand;

    public bool dependencyGizmos = true;

    /// <summary>
    /// An object counts as activator if it is this exact object or carries this tag; either match
    /// is enough.
    /// </summary>
    public GameObject activator;
    public string activatorTag = "Player";
    /// <summary>
    /// Sent to the activator currently inside, last in doActions.
    /// </summary>
    public commEnum activatorCommand;

    /// <summary>
    /// Pairs are processed in order 1 to 5; a pair runs only when both its target and its command
    /// are set.
    /// </summary>
    public GameObject target1;
    public commEnum command1;
    public GameObject target2;
    public commEnum command2;
    public GameObject target3;
    public commEnum command3;
    public GameObject target4;
    public commEnum command4;
    public GameObject target5;
    public commEnum command5;

    /// <summary>
    /// When true, actions wait for a Use press while inside, and entry shows the Use button on the
    /// UI controls.
    /// </summary>
    public bool useButton = false;
    /// <summary>
    /// Gates only the enter and exit commands; doActions always applies CheckCondition on its own.
    /// </summary>
    public bool verifyCondition = false;

    // use these for trigger instead regular entersTrigger/exitTrigger methods
    public GameObject enterTarget;
    public commEnum enterCommand;
    public GameObject exitTarget;
    public commEnum exitCommand;

    public CameraTweak cameraTweak;

    // audio
    public AudioClip[] sounds = new AudioClip[3];
    public float soundVolume = 0.6f;
    public bool inTrigger = false;
    /// <summary>
    /// Latch that stops one held press from firing the actions again every frame.
    /// </summary>
    public bool useButtonPressed = false;
    public GameObject go;
    public bool playAudio = false;
    /// <summary>
    /// Counts down to 0 in Update, and a sound may play only when it is exactly 0, so repeatAfter
    /// sets the quiet gap.
    /// </summary>
    public float repeatTimer = 0f;
    public float repeatAfter = 10f;
    /// <summary>
    /// When limitedRepeat is true, each play lowers repeatCount, and sounds stop once it reaches 0.
    /// </summary>
    public bool limitedRepeat = false;
    public int repeatCount = 3;

    public bool showBalloon = false;
    public BalloonMessage balloonMessage = BalloonMessage.None;
    private GameObject iconsBalloon;

    private GameObject controls;

    /// <summary>
    /// Move offsets from the position captured at Start, so repeated moves with the same offset
    /// land on the same spot instead of stacking.
    /// </summary>
    private Vector3 initialPos;
    private CommandData commData;
    private float tweenTime;
    private Hashtable optional;  

    /// <summary>
    /// Raises the draw gizmos event.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawCube(new Vector3(transform.position.x, transform.position.y, transform.position.z), new Vector3(0.3f, 0.3f, 0.3f));
        // Reads the collider's bounds, so the object needs a collider for the gizmo to draw.
        Gizmos.DrawWireCube(transform.position, transform.collider.bounds.size);
        // gizmos dependency
        if (dependencyGizmos)
        {
            float sphereSize = 0.15f;
            Gizmos.color = Color.white;
            if (target1)
            {
                Gizmos.DrawLine(transform.position, target1.transform.position);
                Gizmos.DrawSphere(target1.transform.position, sphereSize);
            }
            if (target2)
            {
                Gizmos.DrawLine(transform.position, target2.transform.position);
                Gizmos.DrawSphere(target2.transform.position, sphereSize);
            }
            if (target3)
            {
                Gizmos.DrawLine(transform.position, target3.transform.position);
                Gizmos.DrawSphere(target3.transform.position, sphereSize);
            }
            if (target4)
            {
                Gizmos.DrawLine(transform.position, target4.transform.position);
                Gizmos.DrawSphere(target4.transform.position, sphereSize);
            }
            if (target5)
            {
                Gizmos.DrawLine(transform.position, target5.transform.position);
                Gizmos.DrawSphere(target5.transform.position, sphereSize);
            }
        }
        Gizmos.DrawIcon(transform.position, "rb/tcIcon.png", true);
    }

    // Use this for initialization
    void Awake()
    {
        // Commands this trigger itself answers, matching the public methods below.
        commandsArray = new string[7] {"Enable", "Disable", "Sound", "Open", "Close", "Move", "Execute"};

        optional = new Hashtable();
        // Applied to every Move tween.
        optional.Add("ease", LeanTweenType.easeOutQuad);         // add optional params
    }

    void Start()
    {
        // Looked up once; entry and exit with useButton on call UIControls on this object, so the
        // tagged object must exist by then.
        controls = GameObject.FindGameObjectWithTag("Controls");
        iconsBalloon = GameObject.Find("IconsBalloon");

        initialPos = transform.position;
        commData = gameObject.GetComponent<CommandData>();

        if (commData)
        {
            // Tween duration is cached here, so later changes to CommandData.tweenTime are not
            // seen by Move.
            tweenTime = commData.tweenTime;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // check inTrigger flag and press Use button with mouse, keyboard, multitouch or normal touch
        if (inTrigger && useButton && !useButtonPressed)
        {
            // Either the Fire2 input or the start of a press on the virtual U button counts as
            // Use.
            if (Input.GetButtonDown("Fire2") || (VCButtonBase.GetInstance("U") != null && VCButtonBase.GetInstance("U").PressBeganThisFrame))
            {
                if (VCButtonBase.GetInstance("U") != null)
                {
                    // Consumes the press so it is not read as a new one again.
                    VCButtonBase.GetInstance("U").PressBeganThisFrame = false;
                }
                useButtonPressed = true;
                Debug.Log("U Button pressed > " + Time.time);

                if (CheckCondition())
                {
                    doActions();
                }
            }
        }
        // The latch releases once the virtual button's hold time falls below 0.01 s, meaning it is
        // up, or at once when no such button exists.
        if (VCButtonBase.GetInstance("U") != null && VCButtonBase.GetInstance("U").HoldTime < 0.01)
        {
            useButtonPressed = false;
        }
        if (VCButtonBase.GetInstance("U") == null)
        {
            useButtonPressed = false;
        }

        if (repeatTimer > 0f)
        {
            // Clamped at 0 so the equality test in the sound checks can succeed.
            repeatTimer -= Time.deltaTime;
            if (repeatTimer < 0f)
            {
                repeatTimer = 0f;
            }
        }
    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnTriggerEnter(Collider col)
    {
        if (CheckActivator(col.gameObject))
        {
            if (useButton)
            {
                controls.GetComponent<UIControls>().ActivateUseButton(true);
            }

            // Stored before the checks below, because CheckCondition and doActions read the
            // activator through go.
            go = col.gameObject;
            inTrigger = true;

            // use this for trigger instead regular entersTrigger/exitTrigger methods
            if (enterTarget)
            {
                // Example: with verifyCondition on and the item missing, the enter command is
                // skipped.
                if (verifyCondition == false || (verifyCondition == true && CheckCondition()))
                {
                    if (enterCommand != commEnum.None)
                    {
                        // The enter target must carry a CallaNixObject component.
                        enterTarget.GetComponent<CallaNixObject>().ExecuteCommand(enterCommand.ToString(), null);
                    }
                }
            }

            // tweak camera
            if (cameraTweak.use)
            {
                if (cameraTweak.targetCamera)
                {
                    CameraController controller = cameraTweak.targetCamera.GetComponent<CameraController>();
                    if (controller)
                    {
                        controller.deltaAngle = cameraTweak.horizontalAngle;
                    }
                }
            }
        }

        // normal trigger implementation, with condition
        if ((CheckActivator(col.gameObject)) && CheckCondition() && useButton == false)
        {
            doActions();
        }

        // play audio
        if ((CheckActivator(col.gameObject)) && playAudio && repeatTimer == 0f && CheckRepeatLimit())
        {
            if (go.GetComponent<BotCtrl>())
            {
                int botid = go.GetComponent<BotCtrl>().id;

                Debug.LogWarning("id=" + botid + ", sounds.Length=" + sounds.Length);

                if (botid >= 0 && botid < sounds.Length && sounds[botid])
                {
                    PlayClipAtPnt(sounds[botid], transform.position, soundVolume, 1f);
                    repeatTimer = repeatAfter;
                    if (limitedRepeat)
                    {
                        repeatCount--;
                    }
                }
            }
        }

        // show icons balloon
        if ((CheckActivator(col.gameObject)) && showBalloon)
        {
            if (iconsBalloon)
            {
                iconsBalloon.GetComponent<IconsBalloon>().EnableIcon(balloonMessage.ToString());
            }
            // Set by any balloon trigger and cleared on exit by the same one.
            Registry.showIconsBalloon = true;
        }
    }

    /// <summary>
    /// Raises the trigger exit event.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnTriggerExit(Collider col)
    {
        // use this for trigger instead regular entersTrigger/exitTrigger methods
        if (CheckActivator(col.gameObject))
        {
            if (useButton)
            {
                controls.GetComponent<UIControls>().ActivateUseButton(false);
            }

            // Cleared before the exit command, while go is still set, so CheckCondition can read
            // the leaving activator.
            inTrigger = false;

            if (exitTarget)
            {
                if (verifyCondition == false || (verifyCondition == true && CheckCondition()))
                {
                    if (exitCommand != commEnum.None)
                    {
                        exitTarget.GetComponent<CallaNixObject>().ExecuteCommand(exitCommand.ToString(), null);
                    }
                }
            }

            // reset camera
            if (cameraTweak.use && cameraTweak.resetOnExit)
            {
                if (cameraTweak.targetCamera)
                {
                    CameraController controller = cameraTweak.targetCamera.GetComponent<CameraController>();
                    if (controller)
                    {
                        // Resets to 0 rather than to the earlier value, so overlapping tweaks do
                        // not stack.
                        controller.deltaAngle = 0f;
                    }
                }
            }

            // show icon balloon
            if ((CheckActivator(col.gameObject)) && showBalloon)
            {
                Registry.showIconsBalloon = false;
            }

            // Cleared last because the exit command's condition check above still needs it.
            go = null;
        }
    }


    /// <summary>
    /// Executes actions
    /// </summary>
    void doActions()
    {
        // execute actions
        if (target1 && command1 != commEnum.None)
        {
            if (target1.GetComponent<CallaNixObject>())
            {
                target1.GetComponent<CallaNixObject>().ExecuteCommand(command1.ToString(), null);
            }
            else
            {
                Debug.LogWarning("'" + gameObject.name + "' has no Components, derived from CallaNixObject class.");
            }
        }

        if (target2 && command2 != commEnum.None && target2.GetComponent<CallaNixObject>())
        {
            target2.GetComponent<CallaNixObject>().ExecuteCommand(command2.ToString(), null);
        }

        if (target3 && command3 != commEnum.None && target3.GetComponent<CallaNixObject>())
        {
            target3.GetComponent<CallaNixObject>().ExecuteCommand(command3.ToString(), null);
        }

        if (target4 && command4 != commEnum.None && target4.GetComponent<CallaNixObject>())
        {
            target4.GetComponent<CallaNixObject>().ExecuteCommand(command4.ToString(), null);
        }

        if (target5 && command5 != commEnum.None && target5.GetComponent<CallaNixObject>())
        {
            target5.GetComponent<CallaNixObject>().ExecuteCommand(command5.ToString(), null);
        }

        // execute item's command
        if (condition.check && condition.inventoryItem && condition.itemCommand != commEnum.None)
        {
            // The dependTarget is handed over only for Use; any other item command receives null.
            if (condition.dependTarget && condition.itemCommand == commEnum.Use)
            {
                condition.inventoryItem.GetComponent<CallaNixObject>().ExecuteCommand(condition.itemCommand.ToString(), condition.dependTarget);
            }
            else
            {
                condition.inventoryItem.GetComponent<CallaNixObject>().ExecuteCommand(condition.itemCommand.ToString(), null);
            }
        }

        if (triggerCommand != commEnum.None)
        {
            Debug.Log("triggerCommand=" + triggerCommand + "(" + triggerCommand.ToString() + ")");
            GetComponent<CallaNixObject>().ExecuteCommand(triggerCommand.ToString(), null);
        }

        if (go && activatorCommand != commEnum.None)
        {
            Debug.Log("activatorCommand=" + activatorCommand + "(" + activatorCommand.ToString() + ")");
            if (go.GetComponent<CallaNixObject>())
            {
                go.GetComponent<CallaNixObject>().ExecuteCommand(activatorCommand.ToString(), null);
            }
            else
            {
                Debug.LogWarning("'" + gameObject.name + "' has no Components, derived from CallaNixObject class.");
            }
        }
    }


    // check if game object is touched activator
    bool CheckActivator(GameObject go)
    {
        bool res = false;

        // Unity's equality makes a null go match when activator is also unset.
        if ((go == activator) || (go && go.tag == activatorTag))
        {
            res = true;
        }

        return res;
    }

    /// <summary>
    /// Checks the trigger condition
    /// </summary>
    /// <returns><c>true</c>, if condition was checked, <c>false</c> otherwise.</returns>
    bool CheckCondition()
    {
        if (condition.check)
        {
            // When check is on, go must be set and carry an Inventory; when check is off this
            // returns true without reading go.
            if (condition.inventoryItem && go.GetComponent<Inventory>().ItemExists(condition.inventoryItem))
                return true;
            else
                return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Enable this instance.
    /// </summary>
    public void Enable()
    {
        // If an activator is still recorded when the trigger is enabled again, the entry logic
        // replays as if it had just walked in.
        gameObject.SetActive(true);
        // if triggered again, then doActions
        if (go)
        {
            if (CheckActivator(go))
            {
                OnTriggerEnter(go.collider);
            }
        }
    }

    /// <summary>
    /// Disable this instance.
    /// </summary>
    public void Disable()
    {
        gameObject.SetActive(false);
        // it's for proper "disable" command changing
        if (go)
        {
            if (CheckActivator(go))
            {
                // Replays the exit logic, so the Use button is hidden, the camera reset and go
                // cleared while the trigger is inactive.
                OnTriggerExit(go.collider);
            }
        }
    }
  
    /// <summary>
    /// Something makes 'sound'.
    /// </summary>
    public void Sound()
    {
        // Plays this object's own AudioSource only while an activator is recorded.
        if (CheckActivator(go))
        {
            if (audio)
            {
                audio.Play();
            }
        }
    }

    /// <summary>
    /// Open this instance.
    /// </summary>
    public void Open()
    {
        // Opening means switching the trigger off, and Close switches it back on.
        Disable();
    }

    /// <summary>
    /// Close this instance.
    /// </summary>
    public void Close()
    {
        Enable();
    }

    /// <summary>
    /// Move this instance with delta
    /// </summary>
    public void Move()
    {
        if (commData)
        {
            LeanTween.cancel(gameObject);
            // Example: initialPos (2, 0, 0) with an offset of (0, 3, 0) tweens to (2, 3, 0). A
            // zero offset only cancels the running tween, leaving the object where it is.
            if (commData.position != Vector3.zero)
            {
                Vector3 to = initialPos + commData.position;
                LeanTween.move(gameObject, to, tweenTime, optional);
            }
        }
        else
        {
            Debug.LogWarning("CommandData component not found on '" + gameObject.name + "'");
        }
    }

    /// <summary>
    /// Executes actions
    /// </summary>
    public void Execute()
    {
        // Runs the actions at once, then checks the sound and the balloon against Registry.player
        // instead of go.
        doActions();

        // play audio
        if (CheckActivator(Registry.player) && playAudio && repeatTimer == 0f && CheckRepeatLimit())
        {
            if (Registry.player.GetComponent<BotCtrl>())
            {
                int botid = Registry.player.GetComponent<BotCtrl>().id;

                if (botid >= 0 && botid < sounds.Length && sounds[botid])
                {
                    PlayClipAtPnt(sounds[botid], transform.position, soundVolume, 1f);
                    repeatTimer = repeatAfter;
                    if (limitedRepeat)
                    {
                        repeatCount--;
                    }
                }
            }
        }

        // show icons balloon
        if (CheckActivator(Registry.player) && showBalloon)
        {
            if (!iconsBalloon)
            {
                // Looked up again in case it was missing at Start.
                iconsBalloon = GameObject.Find("IconsBalloon");
            }
            if (iconsBalloon)
            {
                iconsBalloon.GetComponent<IconsBalloon>().EnableIcon(balloonMessage.ToString());
            }
            Registry.showIconsBalloon = true;
        }

    }

    /// <summary>
    /// Play clip at specified position
    /// </summary>
    /// <returns>The clip</returns>
    /// <param name="clip">Clip.</param>
    /// <param name="pos">Position.</param>
    AudioSource PlayClipAt(AudioClip clip, Vector3 pos)
    {
        // Plays the clip at full volume on a throwaway object that is destroyed once the clip's
        // length has passed.
        GameObject tempGO = new GameObject("TempAudio"); // create the temp object
        tempGO.transform.position = pos; // set its position
        AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
        aSource.clip = clip; // define the clip
        aSource.Play(); // start the sound
        Destroy(tempGO, clip.length); // destroy object after clip duration
        return aSource; // return the AudioSource reference
    }

    /// <summary>
    /// Plays the audio clip at position with parameters
    /// </summary>
    /// <returns>The clip at point.</returns>
    /// <param name="clip">Clip.</param>
    /// <param name="position">Position.</param>
    /// <param name="volume">Volume.</param>
    /// <param name="pitch">Pitch.</param>
    GameObject PlayClipAtPnt(AudioClip clip, Vector3 position, float volume, float pitch)
    {
        GameObject tempGo = new GameObject();
        tempGo.transform.position = position;   // set position of new obj.
        tempGo.AddComponent<AudioSource>();     //set up audiosource
        tempGo.audio.pitch = pitch;             // set clip parameters
        tempGo.audio.PlayOneShot(clip, volume); // play the clip once only
        // Lifetime is scaled by pitch: a 2 s clip at pitch 2 ends after 1 s.
        Destroy(tempGo, clip.length / pitch);  // after time has been played destroy this instance

        return tempGo;
    }

    /// <summary>
    /// Check repeat limit
    /// </summary>
    bool CheckRepeatLimit()
    {
        bool res = false;

        // Example: with limitedRepeat on and repeatCount 3, the sound plays three times and then
        // never again.
        if ((limitedRepeat && repeatCount > 0) || limitedRepeat == false)
        {
            res = true;
        }

        return res;
    }
}
