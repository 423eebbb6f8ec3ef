/*
 * Moves one enemy between waypoint zones with a NavMeshAgent and freezes it while a camera sees
 * it. Each unpaused frame, visible raycasts toward the active camera and sets isActive, and seen
 * copies that into the static Seenbot and Activebot flags, which all bots share. AnimUpdate then
 * plays or halts animation, and an active bot of type 1 or 2 walks to random waypoints of zone
 * CurZone, changing zone after countWPNeed picks. Triggers tagged Room, Camera and light set the
 * room, freeze the bot, or push it back a zone. Zap freezes it for ControlCam.Instance.ZapTime
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class botcontroller : MonoBehaviour
{
    private ControlCam cc;

    [HideInInspector]
    public NavMeshAgent agent;

    [Header("References")]
    public GameObject[] WPzone;
    public Animation anim;
    public Animator animator;
    public GameObject[] angryObjects;

    [Header("Stats")]
    public int type;

    public int currentRoom;
    public BotModel Model;

    public bool isOnCamera;

    public bool isActive;

    /// <summary>
    /// True for the length of Zapped. While set, visible returns at once and leaving a camera
    /// volume does not reactivate the bot.
    /// </summary>
    public bool isZapped;
    private enum AnimationState
    {
        Walk, Run, ScreamRun, Stay, Scream
    }

    [Header("unsorted")]
    public Transform[] WP;

    public Transform CurrWP;
    public Transform Player;
    public Transform[] TrWP;
    public GameObject[] PlayerWP;
    public GameObject[] TrWPcnst;
    public Transform CurrWPT;
    public bool translate;
    /// <summary>
    /// Waypoint picks made in the current zone; reaching countWPNeed changes zone and resets this
    /// to 0.
    /// </summary>
    public int countWp;
    public int countWPNeed;
    public int transcount;
    public bool choose;
    public float botspeed;
    /// <summary>
    /// Set by a light trigger with spotcount 500. spotcount drops by one every unpaused frame, so
    /// spot clears roughly 500 frames later, and only on an active frame. While spot holds, seen
    /// raises no Activebot flags.
    /// </summary>
    private bool spot;
    private int spotcount;
    public int CurZone;
    /// <summary>
    /// Counts unpaused frames and paces type 2 waypoint picks.
    /// </summary>
    public int timerchange;

    /// <summary>
    /// Needs a NavMeshAgent on this object and a valid WPzone[CurZone]; starts the bot at a random
    /// waypoint of that zone.
    /// </summary>
    void Awake()
    {
        cc = FindObjectOfType<ControlCam>();

        agent = GetComponent<NavMeshAgent>();
        WP = WPzone[CurZone].GetComponentsInChildren<Transform>();
        CurrWP = WP[Random.Range(0, WP.Length)];
    }

    /// <summary>
    /// Repeats the Awake setup, so that replay can rebuild zone 0 waypoints after it resets
    /// CurZone.
    /// </summary>
    void StartC()
    {
        cc = FindObjectOfType<ControlCam>();

        agent = GetComponent<NavMeshAgent>();
        WP = WPzone[CurZone].GetComponentsInChildren<Transform>();
        CurrWP = WP[Random.Range(0, WP.Length)];
    }

    void Update()
    {
        // A timeScale of 0 counts as paused: the agent is stopped and no counters or checks run.
        if (Time.timeScale > 0)
        {
            visible();
            seen();

            spotcount--;

            timerchange++;

            AnimUpdate();

            if (isActive)
            {
                if (spot && spotcount < 0) spot = false;

                agent.Resume();

                // Types other than 1 and 2 are resumed here but get no destination.
                switch (type)
                {
                    case 2:
                        // With integer division, gameMode 1 gives 350 - 0 = 350 and gameMode 4
                        // gives 350 - 100 = 250. With 250, picks happen when timerchange is 1,
                        // 251, 501 and so on.
                        if (timerchange % (350 - (cc.gameMode / 2 * 50)) == 1)
                        {
                            CurrWP = changer(WP);

                            countWp++;

                            // Range(0, 5) excludes its maximum, so this picks from all five
                            // AnimationState values.
                            animState = (AnimationState)Random.Range(0, 5);
                        }

                        agent.SetDestination(CurrWP.position);

                        if (countWp >= countWPNeed)
                        {
                            // Zone 0 always moves to zone 1 first. With five zones, zone 1 then
                            // shifts by -1, 0 or 1 and can land back on 0.
                            if (CurZone == 0) CurZone = CurZone + 1;

                            if (!Activebot.ghost)
                            {
                                // Range(-1, 2) yields -1, 0 or 1, so the ghost wanders either way;
                                // with Activebot.ghost set it only advances. Neither branch
                                // applies in the last zone, so the ghost stays there.
                                if (CurZone > 0 && CurZone < WPzone.Length - 1) CurZone = CurZone + Random.Range(-1, 2);
                            }
                            else
                            {
                                if (CurZone > 0 && CurZone < WPzone.Length - 1) CurZone++;
                            }
                            // Only the waypoint pool changes; CurrWP keeps its old target until
                            // the next timed pick.
                            WP = WPzone[CurZone].GetComponentsInChildren<Transform>();

                            countWp = 0;
                        }
                        break;

                    case 1:
                        // Paced by the global frame count, one pick per 200 frames whatever the
                        // gameMode.
                        if (Time.frameCount % 200 == 1)
                        {
                            CurrWP = changer(WP);

                            countWp++;
                        }

                        agent.SetDestination(CurrWP.position);

                        if (countWp >= countWPNeed)
                        {
                            translate = true;

                            if (CurZone == 0) CurZone = CurZone + 1;

                            if (!Activebot.knight)
                            {
                                // Range(-1, 1) yields only -1 or 0, so without Activebot.knight
                                // the knight stays or steps back; only the flag moves it forward.
                                if (CurZone > 0 && CurZone < WPzone.Length - 1) CurZone = CurZone + Random.Range(-1, 1);
                            }
                            else
                            {
                                if (CurZone > 0 && CurZone < WPzone.Length - 1) CurZone++;
                            }
                            WP = WPzone[CurZone].GetComponentsInChildren<Transform>();

                            countWp = 0;
                        }

                        break;
                }
            }
            else
            {
                agent.Stop();
            }
        }
        else
        {
            agent.Stop();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Room")
        {
            currentRoom = other.GetComponent<Room>().ident;
            print(name + " to " + currentRoom);
            // A room marked zapped starts a zap as soon as the bot enters it.
            if (other.GetComponent<Room>().isZapped) Zap(true);
        }

        // Freezes the bot inside a camera volume; OnTriggerExit lifts the freeze unless the bot is
        // zapped.
        if (other.tag == "Camera")
        {
            isActive = false;
            isOnCamera = true;
        }

        // Light makes the bot retreat. It blocks escalation for about 500 frames, forgets the
        // player, drops one zone and clears this type's Activebot flag.
        if (other.tag == "light")
        {
            spot = true;
            spotcount = 500;
            Player = null;
            choose = false;

            // Zone 0 is the floor, so a bot already there keeps its zone but still reloads its
            // waypoints.
            if (CurZone > 0) CurZone--;
            WP = WPzone[CurZone].GetComponentsInChildren<Transform>();

            switch (type)
            {
                case 1: Activebot.knight = false; break;
                case 3: Activebot.bear = false; break;
                case 2: Activebot.ghost = false; break;
                case 0: Activebot.corpse = false; break;
            }
        }
    }

    /// <summary>
    /// Only the type 2 branch changes this; other types keep the default value, Walk.
    /// </summary>
    AnimationState animState;

    /// <summary>
    /// A frozen bot holds its pose at animator speed 0, except while zapped so the zap animation
    /// plays. Without an Animator the legacy Animation is stopped instead.
    /// </summary>
    public void AnimUpdate()
    {
        if (isActive)
        {
            if (animator) animator.speed = 1;

            switch (animState)
            {
                case AnimationState.Walk:
                    if (animator)
                    {
                        animator.Play("Walking");
                    }
                    break;

                case AnimationState.Run:
                    if (animator)
                    {
                        animator.Play("Running");
                    }

                    break;

                // ScreamRun and Scream reuse the Running and Walking states.
                case AnimationState.ScreamRun:
                    if (animator)
                    {
                        animator.Play("Running");
                    }

                    break;

                case AnimationState.Scream:
                    if (animator)
                    {
                        animator.Play("Walking");
                    }

                    break;

                case AnimationState.Stay:
                    if (animator)
                    {
                        animator.Play("StandBy");
                    }

                    break;
            }
        }
        else
        {
            if (animator)
            {
                if (!isZapped) animator.speed = 0;
            }
            else
            {
                anim.Stop();
            }
        }
    }

    /// <summary>
    /// Redraws until the pick differs from CurrWP. For example, with three waypoints and CurrWP at
    /// index 1, a draw of 1 is repeated until 0 or 2 comes up. Ch must hold some element other than
    /// CurrWP, or the loop does not end.
    /// </summary>
    Transform changer(Transform[] Ch)
    {
        var next = Ch[Random.Range(0, Ch.Length)];

        while (CurrWP == next)
        {
            next = Ch[Random.Range(0, Ch.Length)];
        }
        return next;
    }

    /// <summary>
    /// Returns the object nearest this bot by squared distance, counting only objects within 100
    /// units (10000 squared). If none is that close, the random starting pick is returned. An empty
    /// array returns null.
    /// </summary>
    GameObject closedbot(GameObject[] obj) // All Object..
    {
        float distance = 10000;
        if (obj.Length > 0)
        {
            GameObject chosen = obj[Random.Range(0, obj.Length)];
            for (int i = 0; i < obj.Length; i++)
            {
                if ((gameObject.transform.position - obj[i].transform.position).sqrMagnitude < distance)
                {
                    distance = (gameObject.transform.position - obj[i].transform.position).sqrMagnitude;
                    chosen = obj[i];
                }
            }
            return chosen;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Same search as closedbot over Transforms, with a threshold of 100000, about 316 units.
    /// </summary>
    Transform closedp(Transform[] obj) // All Trasform..
    {
        float distance = 100000;
        if (obj.Length > 0)
        {
            Transform chosen = obj[Random.Range(0, obj.Length)];
            for (int i = 0; i < obj.Length; i++)
            {
                if ((gameObject.transform.position - obj[i].position).sqrMagnitude < distance)
                {
                    distance = (gameObject.transform.position - obj[i].position).sqrMagnitude;
                    chosen = obj[i];
                }
            }
            return chosen;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Rebuilds WP from the children of the parent of the nearest WP-tagged object. It drops the
    /// first entry, the parent's own Transform, so WP gets Length - 1 entries. At least one
    /// WP-tagged object must exist, since closedbot returns null otherwise.
    /// </summary>
    void Wpchoose()
    {
        GameObject[] ch = GameObject.FindGameObjectsWithTag("WP");
        GameObject parentGO = closedbot(ch);
        Transform[] chwp = parentGO.transform.parent.GetComponentsInChildren<Transform>();

        WP = new Transform[chwp.Length - 1];

        for (int i = 0; i < chwp.Length - 1; i++)
        {
            WP[i] = chwp[i + 1];
        }
    }

    /// <summary>
    /// Seenbot marks types currently frozen by the camera. The flags are static, so all bots of one
    /// type share them.
    /// </summary>
    private void seen()
    {
        if (!isActive)
            switch (type)
            {
                case 1: Seenbot.knight = true; break;
                case 3: Seenbot.bear = true; break;
                case 2: Seenbot.ghost = true; break;
                case 0: Seenbot.corpse = true; break;
            }
        else
            switch (type)
            {
                case 1: Seenbot.knight = false; break;
                case 3: Seenbot.bear = false; break;
                case 2: Seenbot.ghost = false; break;
                case 0: Seenbot.corpse = false; break;
            }
        // Any bot runs this, so a knight frozen on camera turns on Activebot.knight for every
        // knight. Knights then advance zones instead of staying or stepping back.
        if (!spot)
        {
            if (Seenbot.knight) Activebot.knight = true;

            // Once cc.timer passes 7000, knight, ghost and bear advance zones; the corpse flag is
            // left as it was.
            if (cc.timer > 7000)
            {
                Activebot.knight = true;
                Activebot.ghost = true;
                Activebot.bear = true;
            }
        }
    }

    /// <summary>
    /// Resets this bot and the shared flags of all four types, rebuilds zone 0 waypoints through
    /// StartC and stops the agent. isActive and isZapped are left unchanged.
    /// </summary>
    public void replay()
    {
        CurZone = 0;
        countWp = 0;
        translate = false;

        spot = false;

        Activebot.bear = false;
        Activebot.knight = false;
        Activebot.ghost = false;
        Activebot.corpse = false;

        choose = false;

        Seenbot.bear = false;
        Seenbot.knight = false;
        Seenbot.ghost = false;
        Seenbot.corpse = false;

        StartC();
        agent.Stop();
        gameObject.name = "enemy";
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Camera")
        {
            Debug.Log("cameraout");
            isOnCamera = false;
            // Together with the end of Zapped, this resumes the bot only when it is neither zapped
            // nor inside a camera volume.
            if (!isZapped)
                isActive = true;
        }
    }

    /// <summary>
    /// Started by visible after a successful roll. Waits two seconds of scaled time, then shows the
    /// white noise and plays its clip through this bot's AudioSource.
    /// </summary>
    IEnumerator OnNoice()
    {
        yield return new WaitForSeconds(2.0f);
        cc.WhiteNoise.SetActive(true);
        this.GetComponent<AudioSource>().clip = cc.WhiteNoiseClip;
        this.GetComponent<AudioSource>().Play();
    }

    bool _botChecked;

    /// <summary>
    /// Uses the object's own name as a scratch value. It is set to "Camera", then any ray hit named
    /// otherwise overwrites it; a name left as "Camera" means nothing else blocks the line to the
    /// active camera, so the bot freezes. Either way the name ends as "enemy", so other bots' rays
    /// count this bot as an obstacle.
    /// </summary>
    void visible() // name check for visible
    {
        if (isZapped) return;
        name = "Camera";

        RaycastHit[] hits;

        var diff = cc.cam[cc.activCam].transform.position - transform.position;
        var distance = diff.magnitude;

        // The direction need not be normalized; distance stops the ray at the camera position.
        hits = Physics.RaycastAll(transform.position, diff, distance);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.name != "Camera")
            {
                name = hits[i].collider.name;
            }
        }
        // With no hits the name is set to "enemy" here, so the check below treats the bot as
        // active. A bot freezes only when the ray hits colliders named "Camera" and nothing else.
        if (hits.Length < 1)
        {
            gameObject.name = "enemy";
            isActive = true;
            _botChecked = false;
            Debug.DrawLine(transform.position, transform.position + diff.normalized * distance, Color.green);
        }
        else
        {
            Debug.DrawLine(transform.position, transform.position + diff.normalized * distance, Color.red);
        }

        if (name != "Camera")
        {
            isActive = true;
            _botChecked = false;
        }
        else
        {
            // _botChecked limits this to one roll each time the bot comes into clear view, and
            // Random.Range(0, 20) == 0 gives a 1-in-20 chance. The roll is skipped if the active
            // camera already shows this model or the white noise is showing.
            if (!_botChecked && cc.ActiveCamera != null && !cc.ActiveCamera.BotIsActive(Model) && !cc.WhiteNoise.activeSelf)
            {
                if (Random.Range(0, 20) == 0)
                {
                    cc.ActiveCamera.ActivateOnCameraBot(Model);
                    cc.ActiveCamera.GetComponent<AudioSource>().PlayOneShot(cc.LookInCam);
                    cc.MonsterLightOn();
                    StartCoroutine(OnNoice());
                }
            }

            isActive = false;
            _botChecked = true;
        }
        gameObject.name = "enemy";
    }

    Coroutine zapCoroutine;

    /// <summary>
    /// Zap(false) ends the freeze early and sets isActive directly. It needs an earlier Zap(true),
    /// because zapCoroutine is null until then.
    /// </summary>
    public void Zap(bool isAct)
    {
        if (isAct)
        {
            zapCoroutine = StartCoroutine(Zapped());
        }
        else
        {
            StopCoroutine(zapCoroutine);
            isZapped = false;
            isActive = true;
        }
    }

    IEnumerator Zapped()
    {
        isZapped = true;
        isActive = false;
        if (animator)
        {
            animator.speed = 1;
            animator.Play("zap");
        }
        for (int i = 0; i < angryObjects.Length; i++)
        {
            angryObjects[i].SetActive(true);
        }
        // WaitForSeconds counts scaled time, so pausing the game extends the zap.
        yield return new WaitForSeconds(ControlCam.Instance.ZapTime);
        isZapped = false;
        // A bot still inside a camera volume stays frozen until OnTriggerExit.
        if (!isOnCamera)
        {
            isActive = true;
        }

        for (int i = 0; i < angryObjects.Length; i++)
        {
            angryObjects[i].SetActive(false);
        }
    }
}
