/*
 * Drives a 2D enemy unit: it spawns hidden, finds the nearest player collider, attacks when in
 * range, plays sprite-frame animations, takes damage and hands out rewards on death. Update picks
 * a state delegate (idle, walk or attack) and invokes it, and each animation handler clears that
 * delegate when it is done so the next frame chooses again. OnEnable must run before anything else
 * because it wires the handlers into the OnIdle, OnWalk, OnAttack, OnHit, OnDeath and OnSpawn
 * chains and starts the delayed spawn. LateUpdate records the position that the velocity property
 * compares against and keeps the sorting order tied to screen height. Stats, coins, sounds, UI
 * counters and the enemies list are reached through GameManager._Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Peldarix
{

    [System.Serializable]
    public class UniMob_Base : MonoBehaviour
    {


        // Vars for global mob assets
        [HideInInspector] public string mob_Name;
        public BehaviourType mob_Behaviour;

        // Handles RPG Progression
        [HideInInspector] public bool mob_GodMode;
        /// <summary>
        /// Set during the spawn delay as well as after death, so Update does nothing while the unit
        /// is hidden, and TakeDamage fires OnDeath at most once.
        /// </summary>
        private bool mobDied;
        [HideInInspector] public int mobLevel;
        [HideInInspector] public int mobExp;
        [HideInInspector] public int mobHealth;
        [HideInInspector] public int mobHealthMax;
        [HideInInspector] public int mobCoin;
        [HideInInspector] public int mobDamage;
        [HideInInspector] public float mobScale;
        [HideInInspector] public float mobBaseHealth;
        [HideInInspector] public float mobBaseExp;
        [HideInInspector] public float mobBaseCoin;
        [HideInInspector] public float mobBaseDamage;
        [HideInInspector] public float mobBaseScale;
        [HideInInspector] public int attackID;
        [HideInInspector] public float attackDelay;
        [HideInInspector] public UniMob_Properties.UniMob_AttackType attackType;

        // Handles mechanics for mob
        // ai agro, speed, attack range, etc.
        [HideInInspector] public bool mob_FreeWill = true;
        [HideInInspector] public bool mob_SpriteFlipToVelocity = true;
        [HideInInspector] public bool mob_SpriteFlipToTarget = true;
        [HideInInspector] public float spawnDelay = 0.8f;
        [HideInInspector] public float agroRadius = 10f;
        public UniMob_Spawner spawner;
        [HideInInspector] public float attackRange = 5f;
        public LayerMask whatIsPlayer, whatIsWall;
        [HideInInspector] public float attackCooldown = 1f, attackTime = 1f;
        [HideInInspector] public float attackMoveForce = 5f, attackHitForce = 200f;
        [HideInInspector] public bool isAttacking;
        [HideInInspector] public Vector3 attackRotation = new Vector3();
        /// <summary>
        /// Displacement since the last LateUpdate divided by this frame's delta time. Read inside
        /// Update, this gives the movement made during the current frame, in units per second.
        /// </summary>
        public Vector2 velocity
        {
            get
            {
                return (this.transform.position - previousPosition) / Time.deltaTime;
            }
        }

        [HideInInspector] public Vector2 direction = Vector2.zero;
        /// <summary>
        /// Time (since level load) before which no new attack may start; set to now plus
        /// attackCooldown when an attack begins.
        /// </summary>
        private float lastAttackTime;
        /// <summary>
        /// Cached result of the last overlap scan. It is refreshed only every 1.5 seconds, so
        /// entries can be destroyed in between, which is why every use checks for null.
        /// </summary>
        private Collider2D[] agroTargets;
        /// <summary>
        /// lastHitTime is set 0.25 s ahead by TakeDamage and blocks state invocation until then;
        /// lastScanTime is the next time a scan is allowed.
        /// </summary>
        private float lastHitTime, lastScanTime;
        private Vector3 previousPosition;
        [HideInInspector] public Transform closestAgroTarget;
        [HideInInspector] public int agroDirection;
        [HideInInspector] public float magnitude;

        // Handles visual attributes
        // sprites, effects, colors, etc.
        private float hp_FillSize, hp_FadeTime = .8f;
        private int walkFrame, idleFrame, attackFrame;
        private float frameRate = 0.08f;
        private int[] idleFrames, attackFrames;
        public delegate void Delegate();
        public Delegate OnIdle, OnWalk, OnAttack, OnHit, OnDeath, OnSpawn;
        /// <summary>
        /// The state handler to run this frame. It is null when Update should pick idle or walk
        /// again; the attack handler keeps it set until its frames are used up.
        /// </summary>
        private Delegate OnState;

        [HeaderAttribute("Important Refferences")]
        public UniMob_Lvl lvlTxt;
        public UniMob_HpBar hpBar;
        public Transform hp_Bar;
        private SpriteRenderer hp_Fill;
        public Rigidbody2D mob_Rigidbody;
        public Collider2D mob_HitBox;
        [HideInInspector] public Sprite[] attackSprites, walkSprites;
        [HideInInspector] public Sprite faceSprite;
        public SpriteRenderer mob_SpriteRenderer;
        public Transform mob_EffectsParent, hidden;
        /// <summary>
        /// Shared by all three animation handlers, so switching state does not reset the 0.08 s
        /// frame pacing.
        /// </summary>
        private float lastFrameTime;
        private SortingGroup mob_SortingGrp;
        /// <summary>
        /// The sorting layer is copied from the player only once; after that only the order is
        /// updated.
        /// </summary>
        private bool sortingSynced = false;
        private int fxIndex;
        /// <summary>
        /// Negated screen-space y, so units lower on screen get a higher order and draw in front.
        /// For example, screen y 100 gives order -100, which draws above screen y 300 at -300.
        /// </summary>
        public int sortingOrder
        {
            get
            {
                return -(int)Camera.main.WorldToScreenPoint(this.transform.position).y;
            }
        }

        /// <summary>
        /// Stops all effect particle systems first, then finds the HP bar and level label among the
        /// children and links them back to this unit; both are expected to exist.
        /// </summary>
        public virtual void Awake()
        {
            InitializeEffects();
            hpBar = this.transform.GetComponentInChildren<UniMob_HpBar>();
            hpBar.attachedUniMob = this;
            lvlTxt = this.transform.GetComponentInChildren<UniMob_Lvl>();
            lvlTxt.attachedUniMob = this;
            mob_SortingGrp = this.transform.GetComponent<SortingGroup>();
        }
        public virtual void Start()
        {
            lastHitTime = 0f;
            lastFrameTime = 0f;
            lastAttackTime = 0f;
            lastScanTime = 0f;
            // Frame index tables come from UniMob_Properties; attack frames depend on attackType,
            // so attackType must be set before Start.
            idleFrames = UniMob_Properties.GetIdleFrames();
            attackFrames = UniMob_Properties.GetAttackFrames(attackType);
        }

        public void LateUpdate()
        {
            // Get velocity last frame
            previousPosition = this.transform.position;

            // Sorting waits until the player exists, because the sorting layer is taken from the
            // player's sorting group.
            if (mob_SortingGrp != null && GameManager._Instance.combatManager.playerSlime != null)
            {
                if (!sortingSynced)
                {
                    sortingSynced = true;
                    mob_SortingGrp.sortingLayerID = GameManager._Instance.combatManager.playerSlime.mySortingGroup.sortingLayerID;
                }

                mob_SortingGrp.sortingOrder = sortingOrder;
            }

        }

        public virtual void Update()
        {
            if (mobDied || GameManager._Instance.gamePaused) return;

            // With no state pending, idle is the default; movement faster than 0.12 units per
            // second switches to walk.
            if (OnState == null)
            {
                OnState = OnIdle;
                magnitude = velocity.magnitude;
                direction = velocity.normalized;
                if (magnitude > 0.12f)
                {
                    OnState = OnWalk;
                }
            }

            // Scan for hero
            if (Time.timeSinceLevelLoad > lastScanTime)
            {
                // Scanning once every 1.5 s keeps physics queries cheap; between scans the cached
                // colliders are reused.
                lastScanTime = Time.timeSinceLevelLoad + 1.5f;
                agroTargets = Physics2D.OverlapCircleAll(this.transform.position, agroRadius, whatIsPlayer);
            }

            // Acquire closest player
            float _closestDist = 0f;
            if (agroTargets != null && agroTargets.Length > 0)
            {
                // The first hit seeds the closest distance. If it is destroyed, outside the agro
                // radius or this mob's own collider, the search bound is clamped to the radius so
                // that only other targets strictly inside it can win.
                _closestDist = agroTargets[0] != null ? Vector3.Distance(this.transform.position, agroTargets[0].transform.position) : agroRadius;

                // Agro radius
                if (_closestDist < agroRadius && agroTargets[0].transform != transform)
                {
                    closestAgroTarget = agroTargets[0].transform;
                }
                else
                {
                    _closestDist = agroRadius;
                    closestAgroTarget = null;
                }

                // Starts again from index 0, so the seed is compared with itself harmlessly. Only
                // targets closer than the current bound replace it. For example, with radius 10
                // and a first hit 12 away followed by one 4 away, the bound drops to 10 and the
                // target at 4 wins.
                for (int i = 0; i < agroTargets.Length; i++)
                {
                    if (agroTargets[i] != null && agroTargets[i].transform != transform)
                    {
                        float _dist = Vector3.Distance(this.transform.position, agroTargets[i].transform.position);
                        if (_dist < _closestDist)
                        {
                            _closestDist = _dist;
                            closestAgroTarget = agroTargets[i].transform;
                        }
                    }
                }
            }
            else
            {
                closestAgroTarget = null;
            }


            if (closestAgroTarget != null && !GameManager._Instance.combatManager.playerSlime.isDead)
            {
                // +1 when the target is to the right, -1 otherwise, including when it is directly
                // above or below.
                agroDirection = (closestAgroTarget.position - this.transform.position).x > 0 ? +1 : -1;

                switch (mob_Behaviour)
                {
                    case BehaviourType.Aggressive:
                        // Ranged units get twice the range; for example, attackRange 5 becomes 10.
                        float _attackRange = attackType == UniMob_Properties.UniMob_AttackType.Ranged ? attackRange * 2f : attackRange;
                        float _distance = _closestDist;
                        switch (attackType)
                        {
                            case UniMob_Properties.UniMob_AttackType.Melee:
                                // Melee adds the absolute vertical gap to the straight-line
                                // distance, so height differences count twice. For example,
                                // distance 3 with a y gap of 2 becomes 5, which is not under a
                                // range of 5, so no attack happens.
                                float _yDist = transform.position.y - closestAgroTarget.position.y;
                                if (_yDist < 0f)
                                {
                                    _yDist *= -1f;
                                }
                                _distance += _yDist;
                                break;
                            case UniMob_Properties.UniMob_AttackType.Ranged:

                                break;
                        }


                        // An attack needs range, an elapsed cooldown and free will. Starting one
                        // pushes the cooldown forward and replaces any idle or walk state chosen
                        // this frame.
                        if (_distance < _attackRange && Time.timeSinceLevelLoad > lastAttackTime && mob_FreeWill && !GameManager._Instance.gamePaused)
                        {
                            lastAttackTime = Time.timeSinceLevelLoad + attackCooldown;
                            isAttacking = true;
                            OnState = OnAttack;
                        }

                        break;
                }
            }

            // For 0.25 s after a hit no state handler runs, so the sprite holds its current frame.
            if (OnState != null && lastHitTime < Time.timeSinceLevelLoad)
            {
                OnState.Invoke();
            }
        }

        /// <summary>
        /// Handlers are added here and removed in OnDisable, so repeated enable and disable cycles
        /// never stack duplicate subscriptions that would fire twice. OnDeath runs death
        /// processing, then rewards, then removal from combat, in that order.
        /// </summary>
        public virtual void OnEnable()
        {
            OnWalk += PlayWalkAnimation;
            OnIdle += PlayIdleAnimation;
            OnAttack += PlayAttackAnimation;
            OnHit += ProcessHit;
            OnDeath += ProcessDeath;
            OnDeath += ProcessRewards;
            OnDeath += RemoveFromCombat;
            OnState = OnIdle;

            OnSpawn += FinishSpawn;
            // Every enable, including reuse from a pool, restarts the hidden spawn sequence and
            // recalculates stats.
            ProcessSpawn();
        }

        public virtual void OnDisable()
        {
            OnWalk -= PlayWalkAnimation;
            OnIdle -= PlayIdleAnimation;
            OnAttack -= PlayAttackAnimation;
            OnHit -= ProcessHit;
            OnDeath -= ProcessDeath;
            OnDeath -= ProcessRewards;
            OnDeath -= RemoveFromCombat;

            OnSpawn -= FinishSpawn;
            // Clearing the state means a re-enabled unit starts from the idle it is given in
            // OnEnable.
            OnState = null;
        }

        /// <summary>
        /// Called through OnDeath; it removes only this instance and does nothing when the unit is
        /// not listed.
        /// </summary>
        public void RemoveFromCombat()
        {
            if (GameManager._Instance.combatManager != null)
            {
                if (GameManager._Instance.combatManager.enemies.Contains(this))
                {
                    GameManager._Instance.combatManager.enemies.Remove(this);
                }
            }
        }

        public virtual void ProcessSpawn()
        {
            // Marks the unit as dead so Update is skipped while it is invisible and has no
            // colliders.
            mobDied = true;
            // Stats are computed from the current mobLevel and base values, so those must be set
            // before the unit is enabled.
            SetStats();
            SpriteRenderer[] _sprites = this.transform.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < _sprites.Length; i++)
            {
                _sprites[i].enabled = false;
            }

            Collider2D[] _cols = this.transform.GetComponentsInChildren<Collider2D>();
            for (int i = 0; i < _cols.Length; i++)
            {
                _cols[i].enabled = false;
            }
            StartCoroutine(DelayedSpawn());
        }

        IEnumerator DelayedSpawn()
        {
            yield return new WaitForSeconds(spawnDelay);
            // Runs every OnSpawn subscriber, FinishSpawn among them, after spawnDelay seconds (0.8
            // by default).
            OnSpawn();
        }

        /// <summary>
        /// Reverses ProcessSpawn: it enables every child renderer and collider again, clears the
        /// dead flag, and adds the unit to the combat enemies list once.
        /// </summary>
        public void FinishSpawn()
        {
            mobDied = false;
            SpriteRenderer[] _sprites = this.transform.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < _sprites.Length; i++)
            {
                _sprites[i].enabled = true;
            }

            Collider2D[] _cols = this.transform.GetComponentsInChildren<Collider2D>();
            for (int i = 0; i < _cols.Length; i++)
            {
                _cols[i].enabled = true;
            }

            if (GameManager._Instance.combatManager != null)
            {
                if (!GameManager._Instance.combatManager.enemies.Contains(this))
                {
                    GameManager._Instance.combatManager.enemies.Add(this);
                }
            }
        }
        public virtual void ProcessHit()
        {
            // Effect child index 2 is used for hits, 1 for walking and 0 for attacks.
            PlayEffects(2);
        }

        public virtual void ProcessDeath()
        {
            if (GameManager._Instance.combatManager != null)
            {
                GameManager._Instance.combatManager.AddExperience(this);
            }
            GameManager._Instance.combatManager.KillAMob(this);
        }

        /// <summary>
        /// Disables every collider under this object, the hit box included.
        /// </summary>
        public void DisablePhysics()
        {
            Collider2D[] _col = this.transform.GetComponentsInChildren<Collider2D>();
            for (int i = 0; i < _col.Length; i++)
            {
                _col[i].enabled = false;
            }
        }

        public void DisableRenderers()
        {
            SpriteRenderer[] _sprites = this.transform.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < _sprites.Length; i++)
            {
                _sprites[i].enabled = false;
            }
        }

        public void DisableTweeners()
        {
            this.transform.GetComponentInChildren<UniMob_HpBar>().enabled = false;
        }

        IEnumerator DelayedDeath()
        {
            yield return new WaitForSeconds(2f);
            yield return new WaitForSeconds(3f);

            Destroy(this.gameObject);
        }

        /// <summary>
        /// Drops coins worth mobCoin at the unit's current position.
        /// </summary>
        public virtual void ProcessRewards()
        {
            GameManager._Instance.coinManager.SpawnCoin(this.transform.position, mobCoin);
        }

        public virtual void SetStats()
        {
            // Health and max health come from the same call, so a freshly spawned unit starts at
            // full health.
            mobHealth = UniMob_Properties.GetMobHealth(mobLevel, mobBaseHealth);
            mobHealthMax = UniMob_Properties.GetMobHealth(mobLevel, mobBaseHealth);
            mobDamage = UniMob_Properties.GetMobDamage(mobLevel, mobBaseDamage);
            mobExp = UniMob_Properties.GetMobExperience(mobLevel, mobBaseExp);
            mobCoin = UniMob_Properties.GetMobCoin(mobLevel, mobBaseCoin);
            mobScale = UniMob_Properties.GetMobScale(mobLevel, mobBaseScale);
        }

        public virtual void MoveToPosition(Vector3 pos)
        {
        }

        public virtual void TakeDamage(int _amount)
        {
            // Damage above the remaining health simply drives mobHealth negative; only the
            // transition below or to zero matters.
            lastHitTime = Time.timeSinceLevelLoad + 0.25f;
            mobHealth -= _amount;

            // Only the first lethal hit runs OnDeath and the death sound. Later hits, while
            // mobDied is already set, fall through to the hit branch.
            if (mobHealth <= 0 && !mobDied)
            {
                mobDied = true;
                OnDeath.Invoke();
                if (GameManager._Instance != null)
                {
                    if (GameManager._Instance.soundManager != null)
                    {
                        GameManager._Instance.soundManager.PlayMobDeathScream(0);
                    }
                }
            }
            else
            {
                OnHit.Invoke();
                if (GameManager._Instance != null)
                {
                    if (GameManager._Instance.soundManager != null)
                    {
                        GameManager._Instance.soundManager.PlayMobOnHit();
                    }
                }
            }

            // The red damage number and camera shake happen on every call, fatal or not.
            if (GameManager._Instance != null)
            {
                if (GameManager._Instance.uiManager != null)
                {
                    GameManager._Instance.uiManager.LaunchCounter(this.transform.position, _amount, Color.red, string.Empty);
                    GameManager._Instance.uiManager.ShakeCamera();
                }
            }
        }

        /// <summary>
        /// Puts every child particle system into a stopped, non-looping state that does not play on
        /// awake, so effects appear only when PlayEffects starts them. Without an effects parent it
        /// logs and returns.
        /// </summary>
        public void InitializeEffects()
        {
            if (mob_EffectsParent == null) { Debug.Log("Slime has no particle parent for effects assign to mob_EffectsParent transform and make sure it has childrne with effects"); return; }
            // Wipe all effects'
            ParticleSystem[] _effects = mob_EffectsParent.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < _effects.Length; i++)
            {
                var _e = _effects[i].main;
                _e.loop = false;
                _e.playOnAwake = false;
                _effects[i].time = 0;
                _effects[i].Stop(true);
            }
        }

        public void PlayEffects(int cIndex)
        {
            // Mirrors the effects horizontally: moving right gives x scale -1, and anything else,
            // including standing still, gives +1.
            mob_EffectsParent.localScale = new Vector3(velocity.x > 0f ? -1f : +1f, 1f, 1f);
            int _childCount = mob_EffectsParent.childCount;
            if (_childCount > 0)
            {
                // Only the child at cIndex is used. An index outside the child range plays nothing
                // and leaves fxIndex unchanged.
                for (int i = 0; i < _childCount; i++)
                {
                    if (i == cIndex)
                    {
                        if (mob_EffectsParent.GetChild(i).childCount > 0)
                        {
                            ParticleSystem[] _particles = mob_EffectsParent.GetChild(i).GetComponentsInChildren<ParticleSystem>();
                            if (_particles.Length > 0)
                            {
                                for (int p = 0; p < _particles.Length; p++)
                                {
                                    // Systems on inactive objects are skipped; each active one is
                                    // rewound and played together with its children.
                                    if (_particles[p].gameObject.activeInHierarchy)
                                    {
                                        var _m = _particles[p].main;
                                        _m.loop = false;
                                        _particles[p].time = 0;
                                        _particles[p].Play(true);
                                    }
                                }
                            }
                            fxIndex = i;
                        }
                        else
                        {
                            Debug.Log("No Particles for effect: " + mob_EffectsParent.GetChild(i).gameObject.name);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Idle frames are indices into attackSprites, which is why that array is checked here. The
        /// handler clears OnState on every call, so it runs for one frame at a time and Update
        /// picks the next state.
        /// </summary>
        void PlayIdleAnimation()
        {
            if (attackSprites == null || attackSprites.Length == 0)
            {
                Debug.Log("Link to Idle sequence is lost, Please reinstantiate prefab or reimport package");
                return;
            }

            // Wraps before indexing, so the counter can sit one past the end between calls.
            if (idleFrame >= idleFrames.Length)
            {
                idleFrame = 0;
            }

            // Advances at most once every frameRate (0.08 s); calls in between only clear the
            // state.
            if (Time.timeSinceLevelLoad - frameRate > lastFrameTime)
            {
                lastFrameTime = Time.timeSinceLevelLoad;
                float _x = 0f;
                // Facing the target takes priority over facing the movement direction. A zero x
                // offset leaves the current flip unchanged.
                if (mob_SpriteFlipToTarget && closestAgroTarget != null)
                {
                    _x = (closestAgroTarget.position - this.transform.position).x;
                }
                else if (mob_SpriteFlipToVelocity)
                {
                    _x = velocity.x;
                }

                if (_x > 0f)
                {
                    // flipX true faces right, so the source sprites face left.
                    mob_SpriteRenderer.flipX = true;
                }
                else if (_x < 0f)
                {
                    mob_SpriteRenderer.flipX = false;
                }
                mob_SpriteRenderer.sprite = attackSprites[idleFrames[idleFrame]];

                idleFrame += 1;
            }

            OnState = null;
        }

        void PlayWalkAnimation()
        {
            if (walkSprites == null || walkSprites.Length == 0)
            {
                Debug.Log("Link to Walk sequence is lost, Please reinstantiate prefab or reimport package");
                return;
            }
            if (Time.timeSinceLevelLoad - frameRate > lastFrameTime)
            {
                lastFrameTime = Time.timeSinceLevelLoad;
                int _begin = 0;
                // Cycles walk frames 0, 1 and 2, so walkSprites needs at least three entries. A
                // counter of 3 wraps back to 0 before indexing.
                int _length = 2;
                if (walkFrame > _length)
                {
                    walkFrame = _begin;
                }

                // Detect flip type
                float _x = 0f;
                if (mob_SpriteFlipToTarget && closestAgroTarget != null)
                {
                    _x = (closestAgroTarget.position - this.transform.position).x;
                }
                else if (mob_SpriteFlipToVelocity)
                {
                    _x = velocity.x;
                }

                if (_x > 0f)
                {
                    mob_SpriteRenderer.flipX = true;
                }
                else if (_x < 0f)
                {
                    mob_SpriteRenderer.flipX = false;
                }

                mob_SpriteRenderer.sprite = walkSprites[walkFrame];
                // Each walk frame also replays the walk effect at child index 1.
                PlayEffects(1);
                walkFrame += 1;
            }

            OnState = null;
        }

        void PlayAttackAnimation()
        {
            if (attackSprites == null || attackSprites.Length == 0)
            {
                Debug.Log("Link to Attack sequence is lost, Please reinstantiate prefab or reimport package");
                return;
            }
            // The attack state persists across frames until every attack frame has been shown; the
            // call after the last frame resets the counter and releases the state.
            if (attackFrame >= attackFrames.Length)
            {
                OnState = null;
                attackFrame = 0;
                return;
            }

            if (Time.timeSinceLevelLoad - frameRate > lastFrameTime)
            {
                lastFrameTime = Time.timeSinceLevelLoad;
                float _x = 0f;
                if (mob_SpriteFlipToTarget && closestAgroTarget != null)
                {
                    _x = (closestAgroTarget.position - this.transform.position).x;
                }
                else if (mob_SpriteFlipToVelocity)
                {
                    // A normalized vector has length 1 when moving and 0 when still, so this flips
                    // to velocity only while the unit is moving.
                    if (velocity.normalized.magnitude > 0.3f)
                    {
                        _x = velocity.x;
                    }
                }

                if (_x > 0f)
                {
                    mob_SpriteRenderer.flipX = true;
                }
                else if (_x < 0f)
                {
                    mob_SpriteRenderer.flipX = false;
                }
                mob_SpriteRenderer.sprite = attackSprites[attackFrames[attackFrame]];

                PlayEffects(0);
                attackFrame += 1;
            }
        }

        public virtual void OnDrawGizmosSelected()
        {
            // Red until the first scan has run, then green even if that scan found nothing. The
            // magenta sphere shows the unscaled attackRange, not the doubled ranged value.
            Gizmos.color = agroTargets == null ? Color.red : Color.green;
            Gizmos.DrawWireSphere(this.transform.position, agroRadius);
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(this.transform.position, attackRange);
        }

        /// <summary>
        /// Update's behaviour switch handles the single Aggressive value; any other value would
        /// skip attacking.
        /// </summary>
        public enum BehaviourType
        {
            Aggressive
        }
    }


}
