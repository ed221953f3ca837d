/*
 * Spawns a friendly slime and an enemy mob for each row, stacking the slimes under slimePivot and
 * the mobs under mobPivot, and pairs them by a shared row index. Each LateUpdate tweens idle units
 * back to their recorded start positions and cancels that tween when a unit attacks or is knocked
 * back. The insideCoro flag lets only one attack cycle run at a time. Each cycle first tops up low
 * health, then either one row fires (Dance) or every row fires together (DanceAll), as
 * columnByColumn chooses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ProtoFireRange : MonoBehaviour
{
	/// <summary>
	/// Passed to a speed-based tween, so this is in units per second, not a duration.
	/// </summary>
	public float returnSpeed = 0.8f;

	public float fireRate = 0.5f;

	/// <summary>
	/// Vertical local offset per row; with 1.5, row 2 sits at local y = 3.
	/// </summary>
	public float mobSpacing = 1.5f;

	public float mobsAutoDelay = 0.5f;

	public float slimesAutoDelay = 0.5f;

	public bool slimesAutoAttack = true;

	public bool mobsAutoAttack = false;

	public bool columnByColumn = false;

	public Transform slimePivot;

	public Transform mobPivot;

	private bool mobsAutoAttacking = false;

	private bool slimesAutoAttacking = false;

	private List<GameObject> allSlimes = new List<GameObject>();

	private List<GameObject> allMobs = new List<GameObject>();

	private List<Vector3> startPos = new List<Vector3>();

	private List<Vector3> mobStartPos = new List<Vector3>();

	private BaseMob currentMob;

	private BaseSlime currentSlime;

	/// <summary>
	/// Row that the next Dance cycle uses. It advances by one per cycle and wraps to 0 once it
	/// passes the last row.
	/// </summary>
	private int slimeIndex;

	private int mobIndex;

	/// <summary>
	/// True while Dance or DanceAll runs. LateUpdate starts a cycle only when it is false, and the
	/// coroutine clears it after its fireRate wait, so cycles never overlap.
	/// </summary>
	private bool insideCoro;

	private void Awake()
	{
		for (int i = 0; i < GameManager._Instance.database.Friendlies.Length; i++)
		{
			GameObject slimeObject = UnityEngine.Object.Instantiate<GameObject>(GameManager._Instance.database.Friendlies[i], this.slimePivot, true);
			this.allSlimes.Add(slimeObject);
			slimeObject.transform.localPosition = new Vector3(0f, i * this.mobSpacing, 0f);
			// The world position, read after placement, becomes the home that LateUpdate tweens
			// back to.
			this.startPos.Add(slimeObject.transform.position);
			BaseSlime slime = slimeObject.transform.GetComponent<BaseSlime>();
			slime.Awake();
			slime.combatMode = true;
			// Wraps to the first enemy when there are fewer enemies than friendlies. With 3
			// friendlies and 2 enemies, row 2 gets enemy 0. This keeps allMobs the same length as
			// allSlimes, which every loop that indexes both by row relies on.
			int enemyIndex = i;
			if (enemyIndex >= GameManager._Instance.database.Enemies.Length)
			{
				enemyIndex = 0;
			}
			GameObject mobObject = UnityEngine.Object.Instantiate<GameObject>(GameManager._Instance.database.Enemies[enemyIndex], this.mobPivot, true);
			this.allMobs.Add(mobObject);
			mobObject.transform.localPosition = new Vector3(0f, i * this.mobSpacing, 0f);
			this.mobStartPos.Add(mobObject.transform.position);
			BaseMob mob = mobObject.transform.GetComponent<BaseMob>();
			mob.Awake();
		}
	}

	public void LateUpdate()
	{
		for (int i = 0; i < this.allSlimes.Count; i++)
		{
			Vector3 home = this.startPos[i];
			Rigidbody2D body = this.allSlimes[i].transform.GetComponent<Rigidbody2D>();
			// The instance ID is the tween id, so IsTweening and Kill touch only this unit's
			// return tween.
			int instanceID = body.gameObject.GetInstanceID();
			if (!this.allSlimes[i].GetComponent<BaseSlime>().isKnockedBack && this.allSlimes[i].transform.position != home && !this.allSlimes[i].GetComponent<BaseSlime>().isMoving() && !this.allSlimes[i].GetComponent<BaseSlime>().isAttacking)
			{
				// Skips a unit whose return tween is already running, so the tween is not
				// restarted every frame.
				if (!DOTween.IsTweening(instanceID))
				{
					body.DOMove(home, this.returnSpeed, false).SetSpeedBased(true).SetId(instanceID);
				}
			}
			else if ((this.allSlimes[i].GetComponent<BaseSlime>().isAttacking || this.allSlimes[i].GetComponent<BaseSlime>().isKnockedBack) && DOTween.IsTweening(instanceID))
			{
				// Stops the return tween so it does not pull against an attack or knockback; false
				// leaves the unit where it is instead of completing the move.
				DOTween.Kill(instanceID, false);
			}
		}
		// The bound is the slime count, which equals the mob count because Awake adds one of each
		// per row.
		for (int j = 0; j < this.allSlimes.Count; j++)
		{
			Vector3 mobHome = this.mobStartPos[j];
			Rigidbody2D mobBody = this.allMobs[j].transform.GetComponent<Rigidbody2D>();
			int mobInstanceID = mobBody.gameObject.GetInstanceID();
			if (!this.allMobs[j].GetComponent<BaseMob>().isKnockedBack && this.allMobs[j].transform.position != mobHome && !this.allMobs[j].GetComponent<BaseMob>().isMoving() && !this.allMobs[j].GetComponent<BaseMob>().isAttacking)
			{
				if (!DOTween.IsTweening(mobInstanceID))
				{
					mobBody.DOMove(mobHome, this.returnSpeed, false).SetSpeedBased(true).SetId(mobInstanceID);
				}
			}
			else if ((this.allMobs[j].GetComponent<BaseMob>().isAttacking || this.allMobs[j].GetComponent<BaseMob>().isKnockedBack) && DOTween.IsTweening(mobInstanceID))
			{
				DOTween.Kill(mobInstanceID, false);
			}
		}
		if (!this.insideCoro)
		{
			this.insideCoro = true;
			if (this.columnByColumn)
			{
				base.StartCoroutine(this.DanceAll());
			}
			else
			{
				base.StartCoroutine(this.Dance());
			}
		}
	}

	private IEnumerator Dance()
	{
		for (int i = 0; i < this.allSlimes.Count; i++)
		{
			BaseSlime slime = this.allSlimes[i].transform.GetComponent<BaseSlime>();
			BaseMob mob = this.allMobs[i].transform.GetComponent<BaseMob>();
			// Heals in steps of 10 every 0.1 s until health reaches 60% of max. With max 100 and
			// current 35, health goes 45, 55, 65, which takes 0.3 s.
			while (slime.slimeStats.currentHealth < slime.slimeStats.maxHealth * 0.6f)
			{
				slime.slimeStats.currentHealth += 10;
				GameManager._Instance.uiManager.LaunchCounter(slime.transform.position, 10, Color.green, string.Empty);
				yield return new WaitForSeconds(0.1f);
			}
			while (mob.mobStats.healthCurrent < mob.mobStats.healthMax * 0.6f)
			{
				mob.mobStats.healthCurrent += 10;
				GameManager._Instance.uiManager.LaunchCounter(mob.transform.position, 10, Color.green, string.Empty);
				yield return new WaitForSeconds(0.1f);
			}
		}
		// The indices were incremented at the end of the previous cycle and can equal Count here,
		// so they wrap before use.
		if (this.mobIndex > this.allMobs.Count - 1)
		{
			this.mobIndex = 0;
		}
		if (this.slimeIndex > this.allSlimes.Count - 1)
		{
			this.slimeIndex = 0;
		}
		this.currentMob = this.allMobs[this.mobIndex].GetComponent<BaseMob>();
		this.currentSlime = this.allSlimes[this.slimeIndex].GetComponent<BaseSlime>();
		// The slime fires at the mob's current position after its own delay. The mob then answers
		// after its delay, and the cycle ends after fireRate.
		if (this.slimesAutoAttack)
		{
			yield return new WaitForSeconds(this.slimesAutoDelay);
			this.currentSlime.Attack(this.currentMob.transform.position, null);
		}
		if (this.mobsAutoAttack)
		{
			yield return new WaitForSeconds(this.mobsAutoDelay);
			this.currentMob.Attack(this.currentSlime.transform.position);
		}
		this.mobIndex++;
		this.slimeIndex++;
		yield return new WaitForSeconds(this.fireRate);
		this.insideCoro = false;
	}

	private IEnumerator DanceAll()
	{
		// Pairs each slime with the mob in the same row.
		int columnIndex = 0;
		foreach (GameObject slimeObject in this.allSlimes)
		{
			BaseSlime slime = slimeObject.transform.GetComponent<BaseSlime>();
			BaseMob mob = this.allMobs[columnIndex].transform.GetComponent<BaseMob>();
			// Heals up to 30% of max here, compared with 60% in Dance.
			while (slime.slimeStats.currentHealth < slime.slimeStats.maxHealth * 0.3f)
			{
				slime.slimeStats.currentHealth += 10;
				GameManager._Instance.uiManager.LaunchCounter(slime.transform.position, 10, Color.green, string.Empty);
				yield return new WaitForSeconds(0.1f);
			}
			while (mob.mobStats.healthCurrent < mob.mobStats.healthMax * 0.3f)
			{
				mob.mobStats.healthCurrent += 10;
				GameManager._Instance.uiManager.LaunchCounter(mob.transform.position, 10, Color.green, string.Empty);
				yield return new WaitForSeconds(0.1f);
			}
			columnIndex++;
		}
		// After one shared delay, every slime fires in the same frame, each at the mob in its row.
		if (this.slimesAutoAttack)
		{
			yield return new WaitForSeconds(this.slimesAutoDelay);
			columnIndex = 0;
			foreach (GameObject slime in this.allSlimes)
			{
				BaseSlime baseSlime = slime.transform.GetComponent<BaseSlime>();
				BaseMob baseMob = this.allMobs[columnIndex].transform.GetComponent<BaseMob>();
				baseSlime.Attack(baseMob.transform.position, null);
				columnIndex++;
			}
		}
		// Every mob then fires at the slime in its row.
		if (this.mobsAutoAttack)
		{
			yield return new WaitForSeconds(this.mobsAutoDelay);
			columnIndex = 0;
			foreach (GameObject mobObject in this.allMobs)
			{
				BaseSlime targetSlime = this.allSlimes[columnIndex].transform.GetComponent<BaseSlime>();
				BaseMob attackingMob = mobObject.transform.GetComponent<BaseMob>();
				attackingMob.Attack(targetSlime.transform.position);
				columnIndex++;
			}
		}
		yield return new WaitForSeconds(this.fireRate);
		this.insideCoro = false;
	}
}
