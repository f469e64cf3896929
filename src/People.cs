/*
 * Drives one pooled NPC, whether a person, an animal or an armed enemy. The NPC walks a
 * NavMeshAgent between interest points and reacts when the player enters its trigger by turning
 * scared or hostile. Armed NPCs check sight with throttled raycasts and fire pooled bullets. Each
 * frame Update mirrors GameSystem's play state into PauseNPC, then runs the throttled despawn
 * check and MoodCheck, which acts on the shared mood, isAlive and lastPOI state. Die pays rewards,
 * then ragdolls or drops the body and either drags it to a predator or times its deactivation;
 * resetCharacter later revives the same object at a new spot. Pausing stops every coroutine, so
 * unpausing gives back what the stopped timers were holding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Needs a NavMeshAgent, an AudioSource and a Collider on this object, a direct child named
/// "Character" with an Animation, and a rootBone that has a direct child "SoulFX" holding a
/// ParticleSystem.
/// </summary>
public class People : MonoBehaviour
{

    public enum PeopleType
    {
        Chinaman,
        Redneck,
        Civilian,
        Tourist,
        Hipster,
        Cowboy,
        Ninja,
        Molester,
        Stormtrooper,
        Supporter,
        Peta,
        Cop,
        Swat,
        Army,
        Commando,
        RedGuard,
        Exterminator,
        Chicken,
        Rooster,
        Pig,
        Wolf,
        Fox,
        Bull,
        Cow,
        Deer,
        Star,
        Piece,
        None
    }

    /// <summary>
    /// Picks the arrival or threat line spoken at Start, and which pool of fallback interest points
    /// SetRandomPOI uses (Animal versus the other two).
    /// </summary>
    public enum _npcClass
    {
        Animal,
        People,
        Enemy
    }

    /// <summary>
    /// MoodCheck branches on this every frame; changeMood is the only method here that switches it.
    /// </summary>
    public enum mindState
    {
        Normal,
        Hostile,
        Scared
    }

    /// <summary>
    /// Chooses the animation POI_reaction plays, and that clip's length becomes the delay before
    /// the next decision.
    /// </summary>
    public enum reactionType
    {
        Idle,
        Run,
        Shoot
    }

    [Header("General Settings")]
    public _npcClass NPC_class = _npcClass.People;

    private float maxDecisionDelay = 3.0f;    // maximum delay when making wait behaviour decisions
    /// <summary>
    /// A scared NPC calms back to Normal only once playerDistance reaches this value and the player
    /// is also outside its trigger.
    /// </summary>
    public float safeDistance = 10.0f;
    public bool isAlive = true;
    public float eatenSize = 0.75f;
    public float cosumeFactor = 0.5f;

    [Header("Reward Factors")]
    public float nutritionPoints = 20;
    public int moneyPoints = 10;
    public float frenzyFactor = 10;

    [Header("Animations")]
    public string idleAnim = "idle";
    public string walkAnim = "walk";
    public string runAnim = "run";
    public string shootAnim = "shoot";
    public string deathAnim = "death";

    private NavMeshAgent _agent;
    private Transform _constructor;
    private Animation _anim;
    private PlayerController _player;
    /// <summary>
    /// Shoot clears this gate, and shootCooldown or an unpause sets it again; death holds it false
    /// until resetCharacter.
    /// </summary>
    private bool canShoot = true;
    public float gunDamage = 5.0f;
    public float bulletSpeed = 0.2f;
    /// <summary>
    /// Seconds between TooFar checks, measured from lastDistanceCheck.
    /// </summary>
    public float distanceCheckFrequency = 1.5f;

    public People.PeopleType preyType;
    public string preyDesc;
    /// <summary>
    /// Lets the soul effect play at most once per life; resetCharacter sets it back to true.
    /// </summary>
    private bool hasSoul = true;

    private AudioSource _audio;

    public bool isPaused = false;

    /// <summary>
    /// Full width of the view cone; OnTriggerStay compares against half of it, so 250 allows up to
    /// 125 degrees either side of forward.
    /// </summary>
    private float fieldOfViewAngle = 250f;

    [Header("AI Settings")]
    public LayerMask seeLayer;

    /// <summary>
    /// Starts at Normal but is not reset between lives, so a revived NPC keeps the mood of its
    /// previous life.
    /// </summary>
    public People.mindState mood = People.mindState.Normal;
    /// <summary>
    /// The interest point this NPC last headed for; ClearPOI unregisters from it before it is
    /// replaced.
    /// </summary>
    public PointOfInterest lastPOI;

    private SoundOnCollision rootBoneCollider;

    /// <summary>
    /// Enabled only while a body lies dead, so taps reach only corpses; Die turns it on and
    /// resetCharacter turns it off.
    /// </summary>
    private SphereCollider tapTrigger;
    /// <summary>
    /// Grows once for each Die call that finds the NPC alive, so it counts deaths across reuses of
    /// the pooled object.
    /// </summary>
    public int deathCounter = 0;

    /// <summary>
    /// These values are recomputed by Update, TooFar, resetCharacter and the trigger callbacks;
    /// canSee changes only when a sight raycast hits something.
    /// </summary>
    public float currVelocity;
    public float playerDistance;
    public bool playerInRange;
    public float playerAngle;
    public bool canSpeak = false;
    public bool canSee;
    public float destinationDist;
    /// <summary>
    /// Minimum seconds between two sight raycasts in OnTriggerStay.
    /// </summary>
    public float raycastDelay = 1.0f;
    bool canRayCastLook = true;
    [Header("AI Mindstate")]
    public bool isReacting;
    public bool isInteracting;
    public bool isScared;
    public bool inFocus;
    public bool isChasing;
    public bool isShooting;

    [Header("Speed Factors")]
    public float moveSpeed = 0;
    public float runSpeed = 2;
    public float chaseSpeed = 7;
    public int stars;
    public int diamonds;

    [Header("Particle Effects")]
    public ParticleSystem[] bleedingPoints;
    public ParticleSystem bloodPuddle;
    private ParticleSystem _soulFX;

    private NpcFlasher flasher;

    [Header("Ragdoll Settings")]
    public bool canRagdoll = false;
    public bool lightWeight = false;
    public Transform rootBone;
    /// <summary>
    /// The original parent of rootBone; feeding reparents the bone to the predator's mouth, and
    /// deactivation puts it back here.
    /// </summary>
    private Transform rootParent;

    [System.NonSerialized]
    private List<BoneInformation> boneInfoList;
    private BoneInformation gunBoneInfo;
    public string[] reactionAnims;

    [Header("Enemy Guns")]
    public BulletStash bullets;
    /// <summary>
    /// Captured at death so resetCharacter can hand the dropped gun back to its holder.
    /// </summary>
    private Transform gunParent;
    public bool hasGun = false;
    public Transform gunModel;
    public Transform gunPoint;
    public GameObject bulletPrefab;
    public ParticleSystem gunFx;

    public AudioClip gunSound;

    [Header("Gun Settings")]
    public float shootRate = 0;
    public float shootIntervals = 0;
    public float shootDistance = 0;

    [Header("Spoken Sounds")]
    public AudioClip[] scaredShoutSounds;
    public AudioClip[] deathShoutSounds;
    public AudioClip[] hitGroundSounds;

    [Header("Highlight Colors")]
    public Color inRangeColor;
    public Color onTappedColor;

    private float lastDistanceCheck;
    /// <summary>
    /// Set once feeding starts; it stops delayedDeactivation from hiding the body and keeps unpause
    /// from showing the root bone again.
    /// </summary>
    private bool isGettingEaten = false;
    /// <summary>
    /// True from death until three quarters of the deactivation delay has passed or the body is
    /// eaten.
    /// </summary>
    public bool isEatable;


    /// <summary>
    /// Runs before Start, so the cached agent, model, animation and audio already exist when Start
    /// builds the ragdoll.
    /// </summary>
    void Awake()
    {
        _agent = GetComponent<NavMeshAgent>();
        // FindChild looks only among direct children, so "Character" must sit right under this
        // object.
        _constructor = transform.FindChild("Character");
        _anim = _constructor.GetComponent<Animation>();

        _audio = GetComponent<AudioSource>();
    }

    void Start()
    {
        isAlive = true;
        _player = PlayerController.instance;

        // The collision helper is added to the root bone at runtime and linked back to this NPC;
        // resetCharacter clears its hasHitGround flag on each revival.
        rootBoneCollider = rootBone.gameObject.AddComponent<SoundOnCollision>();
        rootBoneCollider.boneOwner = this;

        tapTrigger = rootBone.gameObject.AddComponent<SphereCollider>();
        tapTrigger.isTrigger = true;
        if (lightWeight) tapTrigger.radius = .2f;
        else tapTrigger.radius = .5f;
        tapTrigger.enabled = false;

        bullets = BulletStash.instance;

        flasher = this.gameObject.AddComponent<NpcFlasher>();

        // Records every rigidbody under the model so DisableRagdoll can return each bone to its
        // recorded state; DisableRagdoll runs straight after, so the NPC starts in its animated
        // pose.
        if (canRagdoll)
        {
            boneInfoList = new List<BoneInformation>();

            Rigidbody[] rigidbodies = _constructor.GetComponentsInChildren<Rigidbody>();

            for (int b = 0; b < rigidbodies.Length; b++)
            {
                // With hasGun false, a gun rigidbody under the model is treated like any other
                // bone.
                if (hasGun && rigidbodies[b].transform == gunModel)
                {
                    // Gravity is kept off so the held gun does not fall while the NPC is alive;
                    // Die turns it back on.
                    gunModel.GetComponent<Rigidbody>().useGravity = false;
                    gunBoneInfo = new BoneInformation();
                    gunBoneInfo.setBoneInfo(gunModel.GetComponent<Rigidbody>());
                }
                else
                {
                    BoneInformation boneInfo = new BoneInformation();
                    boneInfo.setBoneInfo(rigidbodies[b]);

                    boneInfoList.Add(boneInfo);
                }
            }

            DisableRagdoll();
        }

        _agent.speed = moveSpeed;

        rootParent = rootBone.parent;

        _soulFX = rootBone.FindChild("SoulFX").GetComponent<ParticleSystem>();

        // The switch has no Animal case, so animals never show a notification.
        if (canSpeak)
        {
            switch (NPC_class)
            {
                case _npcClass.People:
                    GameSystem.instance.ShowNotification(DialogueDatabase.instance.getRandomArrivalDialogue(), gameObject.name);
                    break;
                case _npcClass.Enemy:
                    GameSystem.instance.ShowNotification(DialogueDatabase.instance.getRandomThreatDialogue(), gameObject.name);
                    break;
            }
        }
    }



    /// <summary>
    /// Throttles TooFar; with a frequency of 1.5 and a last check at time 10.0, the next check runs
    /// on the first frame after 11.5.
    /// </summary>
    void DistanceCheck()
    {
        if (!isActiveAndEnabled || !isAlive || isPaused) return;

        if (Time.time - lastDistanceCheck > distanceCheckFrequency)
        {
            lastDistanceCheck = Time.time;
            TooFar();
        }

    }

    /// <summary>
    /// Despawns only a calm NPC that has drifted more than five units beyond the populate radius.
    /// StopAllCoroutines comes first so no pending decision or cooldown fires on the recycled
    /// object. With instantDeath set, Die pays nothing, skips blood and ragdoll, and deactivates at
    /// once.
    /// </summary>
    void TooFar()
    {
        if (!isActiveAndEnabled || !isAlive || isPaused) return;

        playerDistance = Vector3.Distance(transform.position, _player.transform.position);
        if (playerDistance > GameSystem.instance.populateDistanceFromPlayer + 5 && mood == mindState.Normal)
        {
            StopAllCoroutines();
            Die(null, false, false, true);
        }
    }

    /// <summary>
    /// The requested delay is clamped to 1..maxDecisionDelay and then a random 0..maxDecisionDelay
    /// is added; a 0.5 s clip becomes 1 s, giving a wait of 1 to 4 s, and the default 0 also
    /// becomes 1.
    /// </summary>
    void getNewObjective(float delay = 0)
    {
        delay = Mathf.Clamp(delay, 1, maxDecisionDelay);

        if (isActiveAndEnabled && !isPaused)
            StartCoroutine(makeNewChoice(delay + Random.Range(0, maxDecisionDelay)));
    }

    /// <summary>
    /// After the wait, the choice is dropped if the NPC became scared, died or was paused;
    /// otherwise the reaction flags are cleared and a new interest point is chosen.
    /// </summary>
    IEnumerator makeNewChoice(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (isScared || !isAlive || !isActiveAndEnabled || isPaused)
            yield break;


        isReacting = false;
        isInteracting = false;

        SetRandomPOI();

        yield break;
    }

    void SetRandomDestination()
    {
        ClearPOI();

        int tries = 64;

        while (tries > 0)
        {

            float randomX = transform.position.x + Random.Range(-32, 32);
            float randomZ = transform.position.z + Random.Range(-32, 32);

            randomX = Mathf.Clamp(randomX, -100, 100);
            randomZ = Mathf.Clamp(randomZ, -100, 100);

            RaycastHit hit;

            if (Physics.Raycast(new Vector3(randomX, 16, randomZ), Vector3.down, out hit, 20))
            {
                Vector3 newDestination = hit.point;

                if (_agent != null)
                {
                    _agent.SetDestination(newDestination);
                    _agent.Resume();
                }

                break;
            }

            tries--;
            if (tries <= 0)
            {
                break;
            }
        }
    }


    /// <summary>
    /// The loop runs once because tries starts at 1. A point near the player is accepted only if it
    /// differs from the last one and addToInterestedList accepts this NPC. Otherwise the agent
    /// heads to a random point from the pool for its class.
    /// </summary>
    void SetRandomPOI()
    {
        isReacting = false;
        isInteracting = false;

        int tries = 1;

        while (tries > 0)
        {
            // The returned point is used without a null check, so closeInterestPointToPlayer must
            // always return one.
            PointOfInterest newPOI = GameSystem.instance.closeInterestPointToPlayer();

            if (lastPOI != null)
            {
                if (newPOI.transform != lastPOI.transform && newPOI.addToInterestedList(this))
                {
                    _agent.SetDestination(newPOI.transform.position);
                    _agent.Resume();
                    // ClearPOI unregisters from the old point and sets lastPOI to null, so the new
                    // point must be assigned after it, not before.
                    ClearPOI();
                    lastPOI = newPOI;


                    break;
                }
            }
            else
            {
                if (newPOI.addToInterestedList(this))
                {
                    _agent.SetDestination(newPOI.transform.position);
                    _agent.Resume();

                    ClearPOI();
                    lastPOI = newPOI;

                    break;
                }
            }
            tries--;
            if (tries <= 0)
            {
                if (NPC_class == _npcClass.People || NPC_class == _npcClass.Enemy)
                    _agent.SetDestination(GameSystem.instance.getRandomNpcInterestPoint().transform.position);
                else
                    _agent.SetDestination(GameSystem.instance.getRandomAnimalInterestPoint().transform.position);
                _agent.Resume();

                ClearPOI();
                lastPOI = newPOI;
                break;
            }

        }
    }

    /// <summary>
    /// MoodCheck calls this on every chasing frame, so the target follows the player's current
    /// position.
    /// </summary>
    void SetPlayerChase()
    {
        SetDestination(_player.transform.position);
        _agent.speed = chaseSpeed;
    }

    public void SetDestination(Vector3 goPoint)
    {
        _agent.SetDestination(goPoint);
    }

    /// <summary>
    /// Plays the clip, queues idle to follow it, and schedules the next decision from the clip's
    /// length; isReacting keeps MoodCheck from triggering the reaction again while it plays.
    /// </summary>
    void POI_reaction(reactionType reaction)
    {
        isInteracting = false;
        isReacting = true;

        switch (reaction)
        {
            case reactionType.Idle:
                _anim.CrossFade(idleAnim, 0.3f, PlayMode.StopSameLayer);
                _anim.CrossFadeQueued(idleAnim);

                getNewObjective(_anim[idleAnim].length);
                break;

            case reactionType.Run:
                _anim.CrossFade(runAnim, 0.3f, PlayMode.StopSameLayer);
                _anim.CrossFadeQueued(idleAnim);

                getNewObjective(_anim[runAnim].length);
                break;

            case reactionType.Shoot:
                _anim.CrossFade(shootAnim, 0.3f, PlayMode.StopSameLayer);
                _anim.CrossFadeQueued(idleAnim);

                getNewObjective(_anim[shootAnim].length);
                break;
        }
    }

    /// <summary>
    /// The test uses Unity's object truth check, so a destroyed point counts as absent and is not
    /// called.
    /// </summary>
    void ClearPOI()
    {
        if (lastPOI)
        {
            lastPOI.removeFromInterestedList(this);
            lastPOI = null;
        }
    }

    /// <summary>
    /// Has no effect when canRagdoll is false, because boneInfoList is built only in that case.
    /// </summary>
    void DisableRagdoll()
    {
        if (!canRagdoll) return;

        for (int b = 0; b < boneInfoList.Count; b++)
        {
            boneInfoList[b].resetBone();
        }
    }

    /// <summary>
    /// Used by roar kills; the isAlive guard in Die makes sure only the first call that lands pays
    /// rewards and plays the death.
    /// </summary>
    void delayedDeath(float delay = 1.0f, bool violentDeath = false)
    {
        if (isPaused || !isActiveAndEnabled) return;

        StartCoroutine(_delayedDeath(delay, violentDeath));
    }

    IEnumerator _delayedDeath(float _delay, bool isViolent)
    {
        yield return new WaitForSeconds(_delay);
        Die(null, isViolent);

        yield break;
    }

    /// <summary>
    /// Reacts only to corpses and kicks the root bone upward with an impulse of 0.75 × 30 = 22.5,
    /// or 0.75 for light bodies.
    /// </summary>
    public void GotTapped()
    {
        if (isAlive) return;

        float forceFactor = 30;
        if (lightWeight) forceFactor = 1;

        Vector3 forceDirection = new Vector3(0, .75f, 0);

        flasher.TappedFlash(1.0f);

        rootBone.GetComponent<Rigidbody>().AddForce(forceDirection * forceFactor, ForceMode.Impulse);
    }

    /// <summary>
    /// The reward, sounds and ragdoll run only while the NPC is still alive, but the tail that
    /// routes the body always runs. Calling Die on a corpse with a predator's mouth therefore still
    /// starts feeding. naturalCauses and instantDeath skip the payout; instantDeath also skips
    /// blood, ragdoll and colliders and deactivates at once.
    /// </summary>
    public void Die(Transform attachTarget = null, bool violentDeath = true, bool naturalCauses = false, bool instantDeath = false)
    {
        if (isAlive)
        {
            if (!naturalCauses && !instantDeath)
            {
                GameSystem.instance.increaseDiamond(diamonds);

                if (flasher.IsFlashing)
                {
                    BannerText.instance.showBannerText("Chasedown $" + moneyPoints, BannerText.BannerType.Great);
                    GameSystem.instance.increaseMoney(moneyPoints);
                }
                else
                {
                    GameSystem.instance.increaseMoney(moneyPoints / 2);
                }
            }

            isAlive = false;

            isEatable = true;

            // The agent is stopped and disabled so it stops moving the root while the body falls.
            _agent.Stop();
            _agent.enabled = false;

            // The gun's loop is stopped before the shout, as stopping the source cuts the shout too.
            stopShooting();
            if (deathShoutSounds.Length > 0)
                _audio.PlayOneShot(deathShoutSounds[Random.Range(0, deathShoutSounds.Length)]);

            GameSystem.instance.countPopulation();

            if (GameSystem.instance.blood_and_gore && !instantDeath)
            {
                bleedingPoints[Random.Range(0, bleedingPoints.Length)].Play();
                bloodPuddle.Play();
            }

            // The gun is released as a free physics object under the NPC root, and its former
            // parent is saved for resetCharacter.
            if (hasGun)
            {
                gunParent = gunModel.parent;

                stopShooting();
                canShoot = false;

                gunModel.parent = transform;
                gunModel.GetComponent<Collider>().enabled = true;
                gunModel.GetComponent<Rigidbody>().useGravity = true;
                gunModel.GetComponent<Rigidbody>().isKinematic = false;
            }

            if (!instantDeath)
            {
                if (canRagdoll)
                {
                    // The Animation is switched off so it no longer drives the bones, and each
                    // recorded bone becomes non-kinematic so physics moves it.
                    _anim.enabled = false;

                    for (int b = 0; b < boneInfoList.Count; b++)
                    {
                        boneInfoList[b].bone.isKinematic = false;
                    }
                }
                else
                    _anim.CrossFade(deathAnim, 0.3f);

                // The main collider is turned off and the smaller tap trigger on the root bone
                // takes over for taps.
                GetComponent<Collider>().enabled = false;
                tapTrigger.enabled = true;

                if (violentDeath)
                {
                    float forceFactor = 50;
                    if (lightWeight) forceFactor = 2;

                    // With the player at the origin and the NPC at (3,0,4), the direction is
                    // (0.6,0,0.8), raised to (0.6,0.5,0.8), and times 50 the impulse is
                    // (30,25,40).
                    Vector3 forceDirection = (transform.position - _player.transform.position).normalized;
                    forceDirection.y += .5f;

                    rootBone.GetComponent<Rigidbody>().AddForce(forceDirection * forceFactor, ForceMode.Impulse);
                }
            }

            deathCounter++;

        }

        if (attachTarget != null)
        {
            // The string overload stops only timers started by name, the 10 s one here and the 3 s
            // one from unpause, so the body is not hidden while it is being dragged.
            StopCoroutine("delayedDeactivation");

            if (isActiveAndEnabled && !isPaused)
                StartCoroutine(feedBodyToPredator(0, attachTarget));
        }
        else if (instantDeath)
        {
            if (isActiveAndEnabled && !isPaused)
                instantDeactivation();
        }
        else
        {
            if (isActiveAndEnabled && !isPaused)
                StartCoroutine("delayedDeactivation", 10f);
        }

    }

    /// <summary>
    /// Marks the body as being eaten and freezes its root rigidbody, or its animation if it has no
    /// ragdoll. It then eases the root bone toward the mouth by Time.deltaTime × 5 of the remaining
    /// gap each frame until within 0.2, and parents the bone to the mouth at zero offset.
    /// </summary>
    IEnumerator feedBodyToPredator(float delay, Transform predatorMouth)
    {
        isGettingEaten = true;

        yield return new WaitForSeconds(delay);

        if (canRagdoll)
        {
            Rigidbody rootRB = rootBone.GetComponent<Rigidbody>();
            if (rootRB)
                rootRB.isKinematic = true;
        }
        else
        {
            _anim.enabled = false;
        }

        while (Vector3.Distance(rootBone.position, predatorMouth.position) > 0.2f)
        {
            Vector3 newPos = Vector3.Slerp(rootBone.position, predatorMouth.position, Time.deltaTime * 5f);
            rootBone.position = newPos;

            yield return null;
        }

        rootBone.parent = predatorMouth;
        rootBone.localPosition = Vector3.zero;

        yield break;
    }

    /// <summary>
    /// Pays the second half of the money, resets the ragdoll and hides the model. The object is
    /// reactivated first if needed, because StartCoroutine needs an active object. With the 5 s
    /// delay, the soul effect is skipped because isEatable is already false, and the NPC hides at 5
    /// s since feeding has ended.
    /// </summary>
    public void gotEaten()
    {

        GameSystem.instance.increaseMoney(moneyPoints / 2);
        DisableRagdoll();
        rootBone.localScale = Vector3.one;
        _constructor.gameObject.SetActive(false);
        isGettingEaten = false;
        isEatable = false;

        if (!isActiveAndEnabled)
            gameObject.SetActive(true);

        if (isActiveAndEnabled && !isPaused)
            StartCoroutine(delayedDeactivation(5.0f));

    }

    /// <summary>
    /// Puts the root bone back at scale one under its original parent before the NPC is disabled,
    /// so a later revival finds the bone in place.
    /// </summary>
    void instantDeactivation()
    {
        rootBone.localScale = Vector3.one;
        rootBone.parent = rootParent;
        rootBone.gameObject.SetActive(true);

        _soulFX.Stop();
        this.gameObject.SetActive(false);
        if (!isPaused)
            GameSystem.instance.countPopulation();
    }

    /// <summary>
    /// A delay above 1 s is split in stages: with 10 s, the soul effect plays at 5 s, the body
    /// becomes inedible at 7.5 s, and it hides at 10 s; with 3 s these are 1.5, 2.25 and 3 s. A
    /// delay of 1 s or less hides the NPC at once without resetting the ragdoll.
    /// </summary>
    IEnumerator delayedDeactivation(float delay)
    {
        if (delay > 1)
        {
            yield return new WaitForSeconds(delay / 2.0f);

            if (isEatable && _soulFX != null && hasSoul)
            {
                hasSoul = false;
                _soulFX.Play(true);
            }

            yield return new WaitForSeconds(delay / 4.0f);

            isEatable = false;

            yield return new WaitForSeconds(delay / 4.0f);

            // Feeding began during the wait, so the body stays; gotEaten starts its own timer
            // later.
            if (isGettingEaten)
                yield break;
        }

        rootBone.localScale = Vector3.one;
        rootBone.parent = rootParent;
        rootBone.gameObject.SetActive(true);

        if (delay > 1)
        {
            DisableRagdoll();
            _soulFX.Stop();
        }

        this.gameObject.SetActive(false);
        if (!isPaused)
            GameSystem.instance.countPopulation();

        yield break;
    }

    /// <summary>
    /// Revives a pooled NPC at newPosition. It returns the gun, resets any ragdoll, restores
    /// colliders, flags and animation, and starts the NPC scared. changeMood returns early on an
    /// inactive object or when mood is already Scared, so in those cases no shout plays and no new
    /// point is chosen.
    /// </summary>
    public void resetCharacter(Vector3 newPosition)
    {
        if (hasGun)
        {
            canShoot = true;
            gunModel.GetComponent<Rigidbody>().useGravity = false;
            gunModel.parent = gunParent;
            // gunBoneInfo is created only in Start's ragdoll pass, so an armed NPC needs
            // canRagdoll set for this reset.
            gunBoneInfo.resetBone();
        }

        // A kinematic root means the bones are already back in their rest state.
        if (!rootBone.GetComponent<Rigidbody>().isKinematic)
            DisableRagdoll();

        tapTrigger.enabled = false;
        transform.position = newPosition;
        playerDistance = Vector3.Distance(transform.position, _player.transform.position);

        rootBoneCollider.hasHitGround = false;

        _constructor.gameObject.SetActive(true);

        isAlive = true;
        isEatable = false;
        hasSoul = true;

        // Restarting the throttle here makes the first despawn check wait a full period after
        // respawn.
        lastDistanceCheck = Time.time;

        _anim.enabled = true;
        GetComponent<Collider>().enabled = true;
        rootBone.gameObject.SetActive(true);
        _anim.Stop();
        _anim.Play();
        _agent.enabled = true;
        _agent.Resume();

        changeMood(mindState.Scared);
    }

    /// <summary>
    /// hitGroundSounds must hold at least one clip, because an empty array still yields index 0.
    /// </summary>
    public void PlayHitGroundSound()
    {
        _audio.PlayOneShot(hitGroundSounds[Random.Range(0, hitGroundSounds.Length)]);
    }

    /// <summary>
    /// Bumping into a citizen or the player makes the NPC give up its current point and choose
    /// another.
    /// </summary>
    void OnCollisionEnter(Collision c)
    {
        if (c.transform.CompareTag("Citizen") || c.transform.CompareTag("Player"))
        {
            ClearPOI();
            SetRandomPOI();
        }
    }

    /// <summary>
    /// Does nothing when the mood is unchanged. Otherwise it stops the agent and clears its path,
    /// so each branch that should keep moving must set a new destination. Hostile sets none, and
    /// MoodCheck supplies a chase or a firing stance on the next frame.
    /// </summary>
    void changeMood(mindState newMood)
    {
        if (mood == newMood || !isAlive || !isActiveAndEnabled || isPaused) return;

        if (_agent != null && _agent.isOnNavMesh)
        {
            _agent.Stop();
            _agent.ResetPath();
        }

        switch (newMood)
        {
            case mindState.Scared:

                if (scaredShoutSounds.Length > 0)
                    _audio.PlayOneShot(scaredShoutSounds[Random.Range(0, scaredShoutSounds.Length)]);

                isReacting = false;
                isScared = true;
                mood = mindState.Scared;

                if (_agent != null)
                {
                    _agent.speed = runSpeed;
                }

                if (hasGun && isShooting)
                    stopShooting();

                ClearPOI();
                SetRandomPOI();
                break;

            case mindState.Normal:

                isReacting = false;
                isScared = false;
                isShooting = false;
                isChasing = false;

                mood = mindState.Normal;

                _agent.Resume();

                SetRandomPOI();

                break;

            case mindState.Hostile:

                isReacting = false;
                isScared = false;
                mood = mindState.Hostile;

                break;
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the maximum, so the roll is 0 to 9: an armed NPC turns
    /// hostile on 0 to 3 (40%) and scared otherwise, and an unarmed one is always scared.
    /// </summary>
    void randomReactionToPlayer()
    {
        int diceRoll = Random.Range(0, 10);

        if (hasGun)
        {
            if (diceRoll < 4)
            {
                changeMood(mindState.Hostile);
            }
            else if (diceRoll >= 4)
            {
                changeMood(mindState.Scared);
            }
        }
        else if (!hasGun)
        {
            changeMood(mindState.Scared);
        }
    }


    void OnTriggerEnter(Collider c)
    {

        if (c.CompareTag("Player"))
        {
            playerInRange = true;

            if (_player.isRoaring && _player.roarKill)
            {
                DoRoarKill();
            }
            else
            {
                randomReactionToPlayer();
            }
        }
    }

    /// <summary>
    /// Blocks sight raycasts for the given delay; a pause stops this coroutine, so PauseNPC sets
    /// the flag back itself.
    /// </summary>
    IEnumerator delayedActivateLookRaycast(float delay)
    {
        canRayCastLook = false;

        yield return new WaitForSeconds(delay);

        canRayCastLook = true;

        yield break;
    }

    void DoRoarKill()
    {
        delayedDeath(1.0f, true);
    }

    /// <summary>
    /// Runs on each physics step while the player stays inside. Within the cone it casts at most
    /// one ray per raycastDelay, from 0.5 above the pivot and up to shootDistance long. A hit on
    /// PlayerBody makes the NPC hostile, another hit clears canSee, and a miss leaves canSee as it
    /// was. If the player is behind the NPC and under 5 units away, it becomes scared instead.
    /// </summary>
    void OnTriggerStay(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            playerInRange = true;

            if (_player.isRoaring && _player.roarKill)
            {
                DoRoarKill();
            }
            else if (hasGun && isAlive && _player.isAlive && !_player.isPaused && !_player.isEating && !_player.isRoaring)
            {
                Vector3 currentPosition = transform.position;
                Vector3 playerPosition = _player.transform.position;

                Vector3 direction = playerPosition - currentPosition;

                float angle = Vector3.Angle(direction, transform.forward);

                // Vector3.Angle returns 0 to 180, so with 250 the cone covers everything within
                // 125 degrees of forward; an angle of exactly 125 falls into neither branch.
                if (angle < fieldOfViewAngle * 0.5)
                {
                    if (canRayCastLook)
                    {
                        if (isActiveAndEnabled && !isPaused)
                            StartCoroutine(delayedActivateLookRaycast(raycastDelay));

                        // Perform the raycast
                        RaycastHit hit;

                        if (Physics.Raycast(currentPosition + new Vector3(0, 0.5f, 0), direction.normalized, out hit, shootDistance, seeLayer))
                        {
                            if (hit.collider.CompareTag("PlayerBody"))
                            {
                                canSee = true;
                                changeMood(mindState.Hostile);
                            }
                            else
                            {
                                canSee = false;
                            }
                        }
                    }

                }
                else if (angle > fieldOfViewAngle * 0.5 && playerDistance < 5)
                {
                    changeMood(mindState.Scared);
                    flasher.ScaredFlash(1.0f);
                }

            }
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            playerInRange = false;
        }
    }

    /// <summary>
    /// Needs both the cooldown gate and sight. It starts a looping gun sound if the source is idle,
    /// then takes a pooled bullet, or makes one and registers it if the pool returns none. The
    /// bullet is aimed 0.8 above the player's pivot, then the cooldown starts; with shootRate 0.5
    /// at most two shots fire per second.
    /// </summary>
    void Shoot()
    {
        if (!canShoot || !canSee) return;

        if (!_audio.isPlaying)
        {
            _audio.clip = gunSound;
            _audio.loop = true;
            _audio.Play();
        }

        canShoot = false;

        Bullet _bullet = bullets.getBullet();

        if (_bullet == null)
        {
            GameObject newBullet = Instantiate(bulletPrefab, gunPoint.position, Quaternion.identity) as GameObject;
            newBullet.transform.LookAt(_player.transform.position + new Vector3(0, 0.8f, 0));
            _bullet = newBullet.GetComponent<Bullet>();
            _bullet.transform.parent = bullets.transform;
            bullets.addBullet(_bullet);
        }
        else
        {
            _bullet.transform.position = gunPoint.position;
            _bullet.transform.LookAt(_player.transform.position + new Vector3(0, 0.8f, 0));
            _bullet.gameObject.SetActive(true);
        }

        _bullet.damage = gunDamage;
        _bullet.speed = bulletSpeed;

        gunFx.Play(true);

        // If the coroutine cannot start, the gate is reopened at once so the NPC is not left
        // unable to fire.
        if (isActiveAndEnabled && !isPaused)
            StartCoroutine(shootCooldown(shootRate));
        else
            canShoot = true;
    }

    IEnumerator shootCooldown(float delay)
    {
        yield return new WaitForSeconds(delay);
        canShoot = true;
        yield break;
    }

    /// <summary>
    /// Ignored on inactive NPCs. Pausing stops all coroutines, hides a dead body's root bone, and
    /// freezes the animation, the agent and any gunfire. Unpausing shows the root bone again unless
    /// the body is being eaten, gives a living NPC back what its stopped timers held, and gives a
    /// dead one a fresh 3 s deactivation.
    /// </summary>
    public void PauseNPC(bool doPause)
    {
        if (!isActiveAndEnabled) return;

        if (doPause)
        {
            isPaused = true;
            StopAllCoroutines();

            // make sure this baddie won't resurrect!
            if (!isAlive)
                rootBone.gameObject.SetActive(false);

            _anim.enabled = false;

            if (_agent.isOnNavMesh)
            {
                _agent.velocity = Vector3.zero;
                _agent.Stop();
            }

            if (isShooting)
            {
                gunFx.Pause();
                _audio.Pause();
            }

        }
        else
        {
            isPaused = false;

            if (!isGettingEaten)
                rootBone.gameObject.SetActive(true);

            if (isAlive)
            {
                // The pause stopped the gun's cooldown, the look delay and the next choice at a
                // point; what they were waiting for is given back here.
                canShoot = true;
                canRayCastLook = true;
                // A reaction's pending decision was among the coroutines stopped by the pause, so
                // a new one is scheduled here.
                if (isReacting)
                    getNewObjective();

                _anim.enabled = true;
                _anim.Play();

                if (_agent.isOnNavMesh)
                    _agent.Resume();

                if (isShooting)
                {
                    gunFx.Play();
                    _audio.Play();
                }
            }
            else
            {
                if (isActiveAndEnabled && !isPaused)
                    StartCoroutine("delayedDeactivation", 3.0f);
            }
        }
    }

    /// <summary>
    /// The source is cleared only while it holds the gun clip, so other uses of the source are left
    /// alone.
    /// </summary>
    void stopShooting()
    {
        if (!isShooting) return;

        isShooting = false;
        gunFx.Stop(true);

        if (_audio.clip == gunSound)
        {
            _audio.Stop();
            _audio.clip = null;
        }
    }

    /// <summary>
    /// The pause sync runs before the early return, so even dead or paused NPCs follow GameSystem's
    /// play state.
    /// </summary>
    void Update()
    {
        if (!GameSystem.instance.isPlaying && !isPaused)
        {
            PauseNPC(true);
        }
        else if (GameSystem.instance.isPlaying && isPaused)
        {
            PauseNPC(false);
        }

        if (!isAlive || !isActiveAndEnabled || isPaused) return;

        currVelocity = _agent.velocity.magnitude;

        if (_player)
        {
            playerDistance = Vector3.Distance(transform.position, _player.transform.position);
        }

        DistanceCheck();

        MoodCheck();
    }


    /// <summary>
    /// Normal walks between points and plays the idle reaction on arrival. Scared flees from point
    /// to point until the player is at least safeDistance away and outside the trigger. Hostile
    /// fires when it sees the player in range and the player is neither eating nor roaring, flees
    /// when it sees the player in range but the player is eating or roaring, and chases otherwise.
    /// With shootDistance 15 it chases from 15 to 30 units and gives up beyond 30.
    /// </summary>
    void MoodCheck()
    {
        if (!isAlive || isPaused || !isActiveAndEnabled) return;

        switch (mood)
        {
            case mindState.Normal:

                _agent.speed = moveSpeed;

                if (_agent.velocity.magnitude > 0.2f && !isReacting && !isInteracting)
                    _anim.CrossFade(walkAnim, 0.3f);

                if (!_agent.hasPath && !lastPOI)
                {
                    SetRandomPOI();
                }

                if (_agent.hasPath)
                {
                    destinationDist = _agent.remainingDistance;
                }

                // Arrival means less than 1 unit left and speed under 0.2; an NPC with a point
                // plays its reaction, and one without a point picks a new one.
                if (_agent.remainingDistance < 1)
                {
                    if (_agent.velocity.magnitude < 0.2f && lastPOI && !isReacting && !isInteracting)
                    {
                        _agent.Stop();

                        POI_reaction(reactionType.Idle);


                    }
                }

                if (_agent.remainingDistance < 1 && !lastPOI)
                {
                    if (_agent.velocity.magnitude < 0.2f)
                    {
                        SetRandomPOI();
                    }
                }

                break;

            case mindState.Scared:

                _agent.speed = runSpeed;

                if (isScared && _agent.remainingDistance < 1 && lastPOI)
                {
                    if (_agent.velocity.magnitude < 0.2f)
                    {
                        if (playerDistance >= safeDistance && !playerInRange)
                            changeMood(mindState.Normal);
                        else
                            SetRandomPOI();
                    }
                }

                if (_agent.velocity.magnitude > 1.5f && isScared)
                {
                    _anim.CrossFade(runAnim, 0.3f);
                }

                break;

            case mindState.Hostile:


                // When the player is dead the NPC stops firing and goes back to wandering.
                if (!_player.isAlive)
                {
                    stopShooting();
                    changeMood(mindState.Normal);
                    break;
                }

                if (canSee && playerDistance < shootDistance && !_player.isEating && !_player.isRoaring)
                {
                    _agent.Stop();

                    isChasing = false;
                    isShooting = true;

                    _anim.CrossFade(shootAnim, 0.3f);

                    Shoot();

                    Vector3 playerPos = _player.transform.position;
                    // Flattening the target height keeps the NPC upright while it turns to face
                    // the player.
                    playerPos.y = transform.position.y;
                    transform.LookAt(playerPos);
                }
                else if ((canSee && playerDistance < shootDistance) && (_player.isEating || _player.isRoaring))
                {
                    if (!isAlive) return;

                    stopShooting();
                    _agent.Resume();

                    isChasing = false;
                    changeMood(mindState.Scared);
                }
                else
                {
                    if (!isAlive) return;

                    stopShooting();

                    if (playerDistance > shootDistance * 2)
                    {
                        _agent.Resume();

                        isChasing = false;
                        changeMood(mindState.Normal);
                    }
                    else
                    {
                        // The path is cleared and rebuilt toward the player's position on every
                        // chasing frame.
                        _agent.ResetPath();
                        SetPlayerChase();
                        isChasing = true;

                        _agent.Resume();
                    }
                }

                if (_agent.velocity.magnitude > 1.5f && isChasing)
                {
                    _anim.CrossFade(runAnim, 0.3f);
                }
                
                break;
        }
    }
}
