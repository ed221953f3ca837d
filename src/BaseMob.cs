/*
 * Holds a mob's stats and a lunge attack that tweens its body to a point, then damages the slime
 * found there once the tween ends.
 */
using UnityEngine;
using DG.Tweening;

public class BaseMob : BaseObject {

	public bool isAttacking;
	public MobStats mobStats = new MobStats();
	public float lungeTime = 0.25f;

	/// <summary>
	/// Lunges at pos; the slime found there takes the mob's attack.
	/// </summary>
	public void Attack(Vector3 pos)
	{
		if(isAttacking)
		{
			return;
		}
		isAttacking = true;

		// The slime is found before the lunge, and isAttacking blocks overlapping lunges.
		Collider2D found = Physics2D.OverlapPoint(pos);
		BaseSlime slime = found != null ? found.GetComponent<BaseSlime>() : null;
		myBody.DOMove(pos, lungeTime).OnComplete(delegate {
			if(slime != null)
			{
				slime.TakeDamage(mobStats.attack);
			}
			isAttacking = false;
		});
	}
}

[System.Serializable]
public class MobStats
{
	public int healthCurrent = 100;
	public int healthMax = 100;
	public int attack = 5;
}
