/*
 * Handles a slime's movement, lunging attacks, damage, healing, eating and death. In the pen each
 * slime joins GameManager.slimeList at Start and leaves it on death. In combat mode it is steered
 * each frame from the combat manager's direction unless that manager has autoMoves set. Attacks
 * tween the body to a point and apply damage when the tween ends, and TakeDamage plays the Damaged
 * or Die animator state.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Peldarix;

public class BaseSlime : BaseObject {

	public bool combatMode;
	public bool isDead;
	public bool isAttacking;
	public SlimeData slimeData = new SlimeData();
	public SlimeStats slimeStats = new SlimeStats();
	// Used where no combat manager sets the pace.
	public float moveSpeed = 3f;
	public float lungeTime = 0.25f;
	public float knockBackSpeed = 4f;
	public int eatHappiness = 10;

	private Animator animator;

	public override void Awake () {
		base.Awake();
		animator = GetComponent<Animator>();
	}

	public override void Start () {
		base.Start();
		if(!combatMode)
		{
			GameManager._Instance.slimeList.Add(this);
		}
	}

	public override void Update () {
		base.Update();

		CombatManager combatManager = GameManager._Instance.combatManager;
		if(combatMode && !isDead && combatManager != null && !combatManager.autoMoves)
		{
			MoveBody(combatManager.playerDirection, 1f, false);
		}
	}

	public void MoveBody(Vector2 direction, float speedFactor, bool normalize)
	{
		if(normalize)
		{
			direction = direction.normalized;
		}
		CombatManager combatManager = GameManager._Instance.combatManager;
		// Speed comes from the combat manager when one exists, else moveSpeed. For example,
		// direction (3, 4) normalized is (0.6, 0.8), and times 3 this gives velocity (1.8, 2.4).
		myBody.velocity = direction * (combatManager != null ? combatManager.defaultSpeed : moveSpeed) * speedFactor;
	}

	/// <summary>
	/// Lunges at pos, then hits target, or the mob found at pos when target is null.
	/// </summary>
	public void Attack(Vector3 pos, Transform target)
	{
		if(isAttacking)
		{
			return;
		}
		// isAttacking blocks a second lunge until the tween's OnComplete clears it.
		isAttacking = true;

		// The mob is found before the lunge, while the slime's own collider is still away from pos.
		if(target == null)
		{
			Collider2D found = Physics2D.OverlapPoint(pos);
			target = found != null ? found.transform : null;
		}
		myBody.DOMove(pos, lungeTime).OnComplete(delegate {
			if(target != null)
			{
				Hit(target);
			}
			isAttacking = false;
		});
	}

	void Hit(Transform target)
	{
		CombatManager combatManager = GameManager._Instance.combatManager;
		int damage = slimeStats.attack;
		if(combatManager != null)
		{
			// The combat formula replaces the plain attack stat only when a combat manager exists.
			damage = combatManager.GetDamageTaken(slimeStats.attack, 0, slimeStats.strength, 0, 0, 0, slimeData.level, CombatManager.DamageFormula.Player_Basic);
		}

		UniMob_Base uniMob = target.GetComponent<UniMob_Base>();
		BaseMob mob = target.GetComponent<BaseMob>();
		// A UniMob_Base target wins over a BaseMob, and a target with neither takes no damage.
		if(uniMob != null)
		{
			uniMob.TakeDamage(damage);
		}
		else if(mob != null)
		{
			mob.mobStats.healthCurrent -= damage;
		}
	}

	public void AddExperience(int amount)
	{
		slimeData.experience += amount;
	}

	public void TakeDamage(int amount)
	{
		if(isDead)
		{
			return;
		}
		// Health is clamped to 0..maxHealth: 900 health taking 950 gives 0, which sets isDead and
		// plays Die, and later hits return early.
		slimeStats.currentHealth = Mathf.Clamp(slimeStats.currentHealth - amount, 0, slimeStats.maxHealth);
		GameManager._Instance.uiManager.LaunchCounter(transform.position, amount, Color.red, string.Empty);

		isDead = slimeStats.currentHealth == 0;
		animator.Play(isDead ? "Die" : "Damaged");
	}

	public void HealDamage(int amount)
	{
		slimeStats.currentHealth = Mathf.Clamp(slimeStats.currentHealth + amount, 0, slimeStats.maxHealth);
		GameManager._Instance.uiManager.LaunchCounter(transform.position, amount, Color.green, string.Empty);
	}

	public void DamagedBehavior()
	{
		isKnockedBack = true;
		// isMoving starts ResolveKnockback, which ends the knockback 0.4 seconds on.
		isMoving();
		myBody.velocity = Vector2.left * knockBackSpeed;
		if(myRendererHitfx != null)
		{
			StartCoroutine(ShowHitEffect());
		}
	}

	IEnumerator ShowHitEffect()
	{
		myRendererHitfx.enabled = true;
		yield return new WaitForSeconds(0.4f);
		myRendererHitfx.enabled = false;
	}

	public void DiedBehavior()
	{
		myBody.velocity = Vector2.zero;
		// For a combat-mode slime, which was never added, this Remove does nothing.
		GameManager._Instance.slimeList.Remove(this);
		Destroy(gameObject);
	}

	public void EatBehavior()
	{
		// Happiness rises by eatHappiness up to the cap: 95 + 10 with a max of 100 gives 100.
		slimeStats.happiness = Mathf.Min(slimeStats.happiness + eatHappiness, slimeStats.maxHappiness);

		BasePoop poop = Instantiate(GameManager._Instance.database.Poop).GetComponent<BasePoop>();
		poop.transform.position = transform.position;
		poop.Setup(slimeData.classType);
		poop.Poop();
		// Each meal adds one poop Transform to GameManager.ourPoop.
		GameManager._Instance.ourPoop.Add(poop.transform);
	}
}

[System.Serializable]
public class SlimeStats
{
	public int maxHealth = 100;
	public int currentHealth = 100;
	public float attackDistance = 2f;
	public int attack = 10;
	public int strength = 1;
	public int happiness = 50;
	public int maxHappiness = 100;

	public float GetHappinessPercent()
	{
		// 50 of 100 gives 0.5; the cast keeps the integer division from truncating to 0.
		return (float)happiness / maxHappiness;
	}
}
