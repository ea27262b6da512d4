/*
 * Drives one NavMesh character that is either a hostile enemy or, with isSubPlayer set, the
 * player's companion. Awake loads health and weapon power for Constants.currentLevel and fills
 * patrolWayPoints with the player and, for enemies, a freed companion. On each physics step
 * FixedUpdate updates the chase flags from distances, Patrol turns arrival into an attack, and the
 * flags then pick the agent's destination. OnTriggerEnter settles damage in both directions, and
 * getPlayerHit either shrinks the health bar or runs the death path, which updates the kill labels
 * or fails the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EnemyAI : MonoBehaviour
{
    // This script will simply instruct any agent attached to
    // navigate between the specified waypoints in the scene

    public float patrolSpeed = 2f;
    /// <summary>
    /// An idle enemy starts chasing once the player is within MinTrackingRange and gives up,
    /// heading home, only beyond MaxTrackingRange. With the defaults 4 and 7, at distance 6 a
    /// chasing enemy keeps chasing and an idle one stays put.
    /// </summary>
    public float MinTrackingRange = 4f;
    public float MaxTrackingRange = 7f;
    public Transform bloodEffects;
    /// <summary>
    /// Index 0 is the health bar, shrunk along z; indexes 0 and 1 are hidden on death; index 2
    /// blinks as the indicator, so at least three entries are needed.
    /// </summary>
    public Transform[] livebars;

    /// <summary>
    /// Overwritten in Awake by setSubPlayer: index 0 is the Player-tagged object and index 1, for
    /// enemies only, the companion once it exists.
    /// </summary>
    public Transform[] patrolWayPoints;
    private Transform mKillerCounter;
    private Transform mKillingCash;

    private NavMeshAgent nav;
    private Animator mAnimator;	
    private int wayPointIndex;	
    private Vector3 initialPosition;
    public bool isAlwaysTracking;

    public bool isSubPlayer;
    private bool isStartTracking;
    private bool isBackOnPosition;
    private int currentHealth = 10;
    private int currentWeaponHit = 10;

    public int CurrentWeapon;

    private bool isStartWalking;
    private bool isStartHitting;
    public Transform[] weapons;
    public bool isDied;
    protected float maxHealth;
    protected float fastSpeed;
    /// <summary>
    /// Seconds since the last attack dealt or hit taken; it starts at 5, so the first contact
    /// passes the 1.5 s cooldown at once.
    /// </summary>
    protected float hittingDelayTime = 5;
    private bool isStartVoiceOverSound;
    private bool isStartVoiceOverHittingSound;

    protected bool isSubPlayerActivated;
    protected bool isHudControllerActivated;
    protected bool isPlayerDied;

    private bool isGotHitted;

    private void Awake()
    {
        if (this.isSubPlayer)
        {
            this.currentHealth = Constants.playerHealthPerLevel[Constants.currentLevel];
        }
        else
        {
            this.currentHealth = Constants.enemyHealthPerLevel[Constants.currentLevel];
        }
        this.currentWeaponHit = Constants.enemyWeaponPowerPerLevel[Constants.currentLevel];
        // With the default patrolSpeed of 2, the run speed is 6.
        this.fastSpeed = (this.patrolSpeed * 3f);
        // The bar's starting z scale counts as full health, and getPlayerHit shrinks it from
        // there.
        this.maxHealth = this.livebars[0].localScale.z;
        this.initialPosition = base.transform.position;
        this.setSubPlayer();
        this.nav = base.GetComponent<NavMeshAgent>();
        this.mAnimator = base.GetComponent<Animator>();
        if (this.isAlwaysTracking)
        {
            this.mAnimator.SetBool("isWalk", true);
        }
        this.nav.speed = this.patrolSpeed;
        this.showFastRunning();
    }

    /// <summary>
    /// An enemy gets two slots when an object named SubPlayer exists; otherwise every instance gets
    /// one slot, for the player. The companion renames itself to SubPlayer in FixedUpdate, and each
    /// enemy's Update then calls this again, so the companion becomes a second target only after it
    /// is freed.
    /// </summary>
    public void setSubPlayer()
    {
        GameObject gameObject = GameObject.Find("SubPlayer");
        if (gameObject != null && !this.isSubPlayer)
        {
            this.patrolWayPoints = new Transform[2];
            this.patrolWayPoints[1] = gameObject.transform;
            this.isSubPlayerActivated = true;
        }
        else
        {
            this.patrolWayPoints = new Transform[1];
        }
        this.patrolWayPoints[0] = GameObject.FindGameObjectWithTag("Player").transform;
    }

    public void showFastRunning()
    {
        base.StartCoroutine(this.showFastRun(4f));
    }

    /// <summary>
    /// Every 4 seconds, a walking instance switches to fastSpeed with the run animation, and an
    /// idle one drops back to patrolSpeed with walk and run cleared. It then restarts itself, so
    /// the loop ends only when the GameObject is deactivated.
    /// </summary>
    private IEnumerator showFastRun(float delay)
    {

        yield return new WaitForSeconds(delay);
        if (this.isStartWalking)
        {
            this.nav.speed = this.fastSpeed;
            this.mAnimator.SetBool("isRun", true);
        }
        else
        {
            this.nav.speed = this.patrolSpeed;
            this.mAnimator.SetBool("isRun", false);
            this.mAnimator.SetBool("isWalk", false);
        }
        this.showFastRunning();
    }

    public void Start()
    {
        this.StartEnemyIndicator();
    }

    private void StartEnemyIndicator()
    {
        base.StartCoroutine(this.BlinkIndicator(0.5f));
    }

    /// <summary>
    /// Half a second on and half a second off, repeating, for a one-second blink cycle.
    /// </summary>
    private IEnumerator BlinkIndicator(float pBlinkDelay)
    {
        this.livebars[2].gameObject.SetActive(true);
        yield return new WaitForSeconds(pBlinkDelay);
        this.livebars[2].gameObject.SetActive(false);
        yield return new WaitForSeconds(pBlinkDelay);
        this.StartEnemyIndicator();
    }

    private void FixedUpdate()
    {
        if (!Constants.Level_Playing_State || Constants.Level_Paused_State)
        {
            return;
        }
        if (this.isDied)
        {
            return;
        }
        // The kill labels are looked up once, on the first step the HUD exists; getPlayerHit
        // writes to them when an enemy dies.
        if (!this.isHudControllerActivated && GameObject.Find("HUD"))
        {
            this.isHudControllerActivated = true;
            this.mKillerCounter = GameObject.Find("KillCounter").transform;
            this.mKillingCash = GameObject.Find("KillingCash").transform;
        }
        if (!this.isPlayerDied)
        {
            if (!this.isSubPlayer && !this.isAlwaysTracking && this.patrolWayPoints[0] != null)
            {
                float distanceToPlayer = Vector3.Distance(base.transform.position, this.patrolWayPoints[0].position);
                if (distanceToPlayer < this.MinTrackingRange && !this.isStartTracking)
                {
                    this.isStartTracking = true;
                    this.isBackOnPosition = false;
                    if (!this.isStartWalking)
                    {
                        this.isStartHitting = false;
                        this.mAnimator.SetBool("isWeaponHit", false);
                        this.mAnimator.SetBool("isRun", false);
                        this.playEnemyGettingSound();
                        this.isStartWalking = true;
                        this.mAnimator.SetBool("isWalk", true);
                        // Kinematic and without gravity while moving, so the rigidbody follows the
                        // agent instead of physics forces; the attack state in Patrol turns
                        // physics back on.
                        base.rigidbody.isKinematic = true;
                        base.rigidbody.useGravity = false;
                    }
                }
                else if (this.isStartTracking && distanceToPlayer > this.MaxTrackingRange)
                {
                    this.isStartTracking = false;
                    this.isBackOnPosition = true;
                    if (!this.isStartWalking)
                    {
                        this.isStartWalking = true;
                        this.mAnimator.SetBool("isWalk", true);
                        base.rigidbody.isKinematic = true;
                        base.rigidbody.useGravity = false;
                    }
                }
            }
            else if (this.isAlwaysTracking && this.patrolWayPoints[0] != null && !this.isSubPlayer)
            {
                this.isStartTracking = true;
                this.isBackOnPosition = false;
                if (!this.isStartWalking)
                {
                    this.isStartHitting = false;
                    this.mAnimator.SetBool("isWeaponHit", false);
                    this.mAnimator.SetBool("isRun", false);
                    this.isStartWalking = true;
                    this.mAnimator.SetBool("isWalk", true);
                    base.rigidbody.isKinematic = true;
                    base.rigidbody.useGravity = false;
                }
            }
            else if (!this.isSubPlayer && this.patrolWayPoints[0] == null)
            {
                this.isBackOnPosition = true;
                this.mAnimator.SetBool("isWeaponHit", false);
                this.mAnimator.SetBool("isRun", false);
                if (!this.isStartWalking)
                {
                    this.isStartWalking = true;
                    this.mAnimator.SetBool("isWalk", true);
                    base.rigidbody.isKinematic = true;
                    base.rigidbody.useGravity = false;
                }
            }
            else if (this.isSubPlayer && this.patrolWayPoints[0] != null)
            {
                float distanceToPlayer = Vector3.Distance(base.transform.position, this.patrolWayPoints[0].position);
                if (distanceToPlayer < this.MinTrackingRange && !this.isStartTracking && !this.isAlwaysTracking)
                {
                    this.isAlwaysTracking = true;
                    GameObject.Find("PrisonUnlockSound").GetComponent<AudioSource>().Play();
                    if (base.name == "SubPlayerDisabled")
                    {
                        base.name = "SubPlayer";
                    }
                    if (!this.isStartWalking)
                    {
                        this.isStartWalking = true;
                        this.mAnimator.SetBool("isWalk", true);
                        this.mAnimator.SetBool("isRun", true);
                        base.rigidbody.isKinematic = true;
                        base.rigidbody.useGravity = false;
                    }
                }
                else if (this.isAlwaysTracking)
                {
                    this.isStartWalking = true;
                    this.mAnimator.SetBool("isWalk", true);
                    this.mAnimator.SetBool("isRun", true);
                    base.rigidbody.isKinematic = true;
                    base.rigidbody.useGravity = false;
                }
            }
            this.Patrol();
        }
        if (this.isBackOnPosition)
        {
            this.isStartVoiceOverSound = false;
            float distanceToHome = Vector3.Distance(base.transform.position, this.initialPosition);
            // Within 1.5 units of home, all movement and attack flags are cleared, so a later
            // range check can start a fresh chase.
            if (distanceToHome < 1.5f)
            {
                this.isBackOnPosition = false;
                this.isStartWalking = false;
                this.isStartHitting = false;
                this.isStartTracking = false;
                this.mAnimator.SetBool("isWeaponHit", false);
                this.mAnimator.SetBool("isRun", false);
                this.mAnimator.SetBool("isWalk", false);
                base.rigidbody.isKinematic = true;
                base.rigidbody.useGravity = false;
            }
            else
            {
                this.mAnimator.SetBool("isWeaponHit", false);
                this.mAnimator.SetBool("isRun", false);
                this.isStartWalking = true;
                this.mAnimator.SetBool("isWalk", true);
                this.mAnimator.SetBool("isRun", true);
                base.rigidbody.isKinematic = true;
                base.rigidbody.useGravity = false;
            }
            base.GetComponent<NavMeshAgent>().SetDestination(this.initialPosition);
            this.nav.Resume();
        }
        else if (this.isAlwaysTracking && this.patrolWayPoints[this.wayPointIndex] != null)
        {
            base.GetComponent<NavMeshAgent>().SetDestination(this.patrolWayPoints[this.wayPointIndex].position);
            this.nav.Resume();
        }
        else if (this.isStartTracking)
        {
            base.GetComponent<NavMeshAgent>().SetDestination(this.patrolWayPoints[this.wayPointIndex].position);
            this.nav.Resume();
        }
        else
        {
            this.nav.Stop();
        }
    }

    private void Update()
    {
        if (!Constants.Level_Playing_State)
        {
            return;
        }
        if (this.isDied)
        {
            return;
        }
        // Cooldown timer shared by attacks and received hits.
        this.hittingDelayTime += Time.deltaTime;
        // Polls by name each frame until the companion appears, then adds it as a target once.
        if (!this.isSubPlayerActivated && GameObject.Find("SubPlayer") != null)
        {
            this.isSubPlayerActivated = true;
            this.setSubPlayer();
        }
    }

    /// <summary>
    /// Does nothing until the agent is within stoppingDistance of its destination. On arrival while
    /// walking, it stops the walk animations and, for an enemy with a live target, enters the
    /// attack state with physics on, the weapon-hit animation and a possible voice line. Clearing
    /// isStartTracking lets the range check restart the chase on a later step.
    /// </summary>
    private void Patrol()
    {
        if (this.nav.remainingDistance > this.nav.stoppingDistance)
        {
            return;
        }
        if (this.isStartWalking)
        {
            this.isStartWalking = false;
            this.mAnimator.SetBool("isRun", false);
            this.mAnimator.SetBool("isWalk", false);
            if (!this.isStartHitting && this.patrolWayPoints[this.wayPointIndex] != null && !this.isSubPlayer)
            {
                this.isStartTracking = false;
                this.isStartHitting = true;
                this.mAnimator.SetBool("isWeaponHit", true);
                base.rigidbody.useGravity = true;
                base.rigidbody.isKinematic = false;
                this.playEnemyHittingSound();
            }
        }
        else if (this.isAlwaysTracking && this.isStartWalking && !this.isSubPlayer)
        {
            this.isStartWalking = false;
            this.mAnimator.SetBool("isRun", false);
            this.mAnimator.SetBool("isWalk", false);
            if (!this.isStartHitting && this.patrolWayPoints[this.wayPointIndex] != null && !this.isSubPlayer)
            {
                this.isStartTracking = false;
                this.isStartHitting = true;
                this.mAnimator.SetBool("isWeaponHit", true);
                base.rigidbody.useGravity = true;
                base.rigidbody.isKinematic = false;
                this.playEnemyHittingSound();
            }
        }
        // Advances on every arrival: with one waypoint the index stays 0, and with two it
        // alternates 0, 1, 0 between player and companion.
        this.wayPointIndex = (this.wayPointIndex + 1) % this.patrolWayPoints.Length;
        if (!this.isSubPlayer && !this.isAlwaysTracking && this.patrolWayPoints[this.wayPointIndex] != null)
        {
            this.SetNextTarget();
        }
    }

    private void SetNextTarget()
    {
        this.nav.destination = this.patrolWayPoints[this.wayPointIndex].position;
    }

    /// <summary>
    /// While isGotHitted is set, further hits still deal damage in getPlayerHit but add no new
    /// sound or flinch, for 0.4 s in all.
    /// </summary>
    public void GotHit()
    {
        if (!isGotHitted)
        {
            GameObject.Find("GotHitSound").GetComponent<AudioSource>().Play();
            bloodEffects.GetComponent<ParticleSystem>().enableEmission = true;
            isGotHitted = true;
            this.mAnimator.SetBool("isGotHit1", true);
            base.StartCoroutine(this.GotHitted(0.2f));
        }
    }

    private IEnumerator GotHitted(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        this.mAnimator.SetBool("isGotHit1", false);
        yield return new WaitForSeconds(delayTime);
        bloodEffects.GetComponent<ParticleSystem>().enableEmission = false;
        isGotHitted = false;
    }
    /// <summary>
    /// The first matching branch wins. Enemies strike only in the attack state, with the animator
    /// in WeaponHit and the cooldown past; the player strikes through a collider whose WeaponAttack
    /// controller reports a punch or kick. Every branch except the explosion resets the one shared
    /// timer, so an enemy just struck cannot strike back for 1.5 s.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (this.isDied)
        {
            return;
        }
        if (!this.isSubPlayer && other.tag == "Player" && this.isStartHitting
            && this.mAnimator.GetCurrentAnimatorStateInfo(0).IsName("WeaponHit") && this.hittingDelayTime > 1.5f)
        {
            this.hittingDelayTime = 0f;
            // getEnemyHit returns whether the player died; if so, the enemy stops attacking and
            // walks home.
            this.isPlayerDied = other.GetComponent<PlayerController>().getEnemyHit(this.currentWeaponHit);
            if (this.isPlayerDied)
            {
                this.mAnimator.SetBool("isWeaponHit", false);
                this.isBackOnPosition = true;
                this.isStartHitting = false;
            }
        }
        else if (!this.isSubPlayer && other.tag == "SubPlayer" && this.isStartHitting
            && this.mAnimator.GetCurrentAnimatorStateInfo(0).IsName("WeaponHit") && this.hittingDelayTime > 1.5f)
        {
            this.hittingDelayTime = 0f;
            // The companion's own trigger deals no melee damage, so enemies damage it here with
            // their level weapon power.
            other.GetComponent<EnemyAI>().getPlayerHit(currentWeaponHit);
        }
        else if (!this.isSubPlayer
            && other.tag == "Weapon"
            && other.GetComponent<WeaponAttack>().Controller.GetComponent<PlayerController>().isHittingToEnemyWithPunch()
            && this.hittingDelayTime > 1.5f)
        {
            this.hittingDelayTime = 0f;
            other.GetComponent<WeaponAttack>().Controller.GetComponent<PlayerController>().setHitDisable();
            this.getPlayerHit(other.GetComponent<WeaponAttack>().Controller.GetComponent<PlayerController>().getCurrentPlayerWeaponPower());
        }
        // only if leg punch, it means player can sit too 
        else if (!this.isSubPlayer
            && other.tag == "PlayerFeetHand"
            && other.GetComponent<WeaponAttack>().Controller.GetComponent<PlayerController>().isHittingToEnemyWithLeg()
            && this.hittingDelayTime > 1.5f)
        {
            this.hittingDelayTime = 0f;
            other.GetComponent<WeaponAttack>().Controller.GetComponent<PlayerController>().setHitDisable();
            // A kick always deals the first weapon's power, 5, whatever weapon is held.
            this.getPlayerHit(Constants.playerWeaponPower[0]);
        }
        else if (other.name == "BoomParticles")
        {           
            this.getPlayerHit(10000);
        }
    }

    public bool isEnemyHittingToPlayer ()
    {
        return this.isStartHitting;
    }

    /// <summary>
    /// If health stays above zero, the bar shrinks by maxHealth × power ÷ the level's full health,
    /// capped at 1.5; otherwise the death path runs. Example: a level 0 enemy with 15 health and
    /// bar z of 3, hit for 5, loses 1 of z and drops to 10 health. A hit for exactly the remaining
    /// health kills.
    /// </summary>
    public void getPlayerHit(int pWeaponPower)
    {
        // A hit on one that has already died, such as the companion before it is removed, does nothing.
        if (this.isDied)
        {
            return;
        }
        GotHit();
        if (this.currentHealth - pWeaponPower > 0)
        {
            float barShrink = 0f;
            if (this.isSubPlayer)
            {
                barShrink = this.maxHealth * (pWeaponPower / (Constants.playerHealthPerLevel[Constants.currentLevel] / 100f)) / 100f;
            }
            if (!this.isSubPlayer)
            {
                barShrink = this.maxHealth * (pWeaponPower / (Constants.enemyHealthPerLevel[Constants.currentLevel] / 100f)) / 100f;
            }
            if (barShrink > 1.5f)
            {
                barShrink = 1.5f;
            }
            this.currentHealth -= pWeaponPower;
            this.livebars[0].localScale = new Vector3(this.livebars[0].localScale.x, this.livebars[0].localScale.y, this.livebars[0].localScale.z - barShrink);
        }
        else
        {
            this.isDied = true;
            Constants.enemyDiedCouter++;
            GameObject.Find("EnemyDyingSound").GetComponent<AudioSource>().Play();
            this.currentHealth = 0;
            this.mAnimator.SetBool("isWeaponHit", false);
            this.mAnimator.SetBool("isGotHit1", false);
            this.mAnimator.SetBool("isWalk", false);
            this.mAnimator.SetBool("isDeath", true);
            this.livebars[0].gameObject.SetActive(false);
            this.livebars[1].gameObject.SetActive(false);
            base.StartCoroutine(this.RemoveEmemyFormScene(3.5f));
            if (this.isSubPlayer)
            {
                // A dying companion halves game speed; WaitForSeconds uses scaled time, so removal
                // comes after about 7 real seconds.
                Time.timeScale = 0.5f;
                Debug.Log("++++++ Level Failed ++++++");
            }
            else
            {
                this.mKillerCounter.gameObject.GetComponent<Text>().text = string.Empty + Constants.enemyDiedCouter;
                if (Constants.Free_Play_Mode)
                {
                    this.mKillingCash.gameObject.GetComponent<Text>().text = string.Empty + ((Constants.enemyDiedCouter * Constants.LevelBonus) / 5);
                }
                else
                {
                    this.mKillingCash.gameObject.GetComponent<Text>().text = string.Empty + (Constants.enemyDiedCouter * Constants.LevelBonus);
                }
            }
        }
    }

    /// <summary>
    /// Deactivating the object also stops its blink and speed coroutines; for the companion, it
    /// restores normal speed and flags the level as failed.
    /// </summary>
    private IEnumerator RemoveEmemyFormScene(float pDisapearWait)
    {
        yield return new WaitForSeconds(pDisapearWait);
        base.gameObject.SetActive(false);
        if (this.isSubPlayer)
        {
            Time.timeScale = 1f;
            Constants.Level_Playing_State = false;
            Constants.Level_Failed_State = true;
        }
    }

    public int getCurrentEnemyWeaponPower()
    {
        return this.currentWeaponHit;
    }

    private void playEnemyGettingSound()
    {
        if (!this.isStartVoiceOverSound)
        {
            this.isStartVoiceOverSound = true;
            this.isStartVoiceOverHittingSound = false;
            // Integer Random.Range excludes 1000, so values 1..999 mod 4 give 0..3, and 0 plays
            // the fourth clip. The flag limits this to once per chase until it is cleared on the
            // way home, and it re-arms the attack voice.
            int sound = UnityEngine.Random.Range(1, 1000) % 4;
            if (sound == 1)
            {
                GameObject.Find("EnemyLooking1Sound").GetComponent<AudioSource>().Play();
            }
            else if (sound == 2)
            {
                GameObject.Find("EnemyLooking2Sound").GetComponent<AudioSource>().Play();
            }
            else if (sound == 3)
            {
                GameObject.Find("EnemyLooking3Sound").GetComponent<AudioSource>().Play();
            }
            else
            {
                GameObject.Find("EnemyLooking4Sound").GetComponent<AudioSource>().Play();
            }
        }
    }

    private void playEnemyHittingSound()
    {
        if (!this.isStartVoiceOverHittingSound)
        {
            this.isStartVoiceOverHittingSound = true;
            // Only results 1 and 2 of 0..4 play a clip, so about two attacks in five are voiced;
            // the flag is set either way, giving one try per chase.
            int sound = UnityEngine.Random.Range(1, 1000) % 5;
            if (sound == 1)
            {
                GameObject.Find("EnemyHitting1Sound").GetComponent<AudioSource>().Play();
            }
            else if (sound == 2)
            {
                GameObject.Find("EnemyHitting2Sound").GetComponent<AudioSource>().Play();
            }
        }
    }

    /// <summary>
    /// Refills health from the enemy table, restores the bar to full length, shows the bars and
    /// reloads weapon power; it neither reactivates the object nor clears the movement flags.
    /// </summary>
    public void resetEnemy()
    {
        this.isDied = false;
        this.currentHealth = Constants.enemyHealthPerLevel[Constants.currentLevel];
        this.livebars[0].localScale = new Vector3(this.livebars[0].localScale.x, this.livebars[0].localScale.y, this.maxHealth);
        this.livebars[0].gameObject.SetActive(true);
        this.livebars[1].gameObject.SetActive(true);
        this.currentWeaponHit = Constants.enemyWeaponPowerPerLevel[Constants.currentLevel];
        if (this.isAlwaysTracking)
        {
            this.mAnimator.SetBool("isWalk", true);
        }
        this.nav.speed = this.patrolSpeed;
    }
}
