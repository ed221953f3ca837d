/*
 * Tests for a range scene of three slimes facing three mobs; the build flags choose
 * column-by-column attacks and whether mobs attack on their own. Health lists the slimes' then the
 * mobs' current health in one array, so one assertion checks all six after each time step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RangeTests
{
	static RangeScene Start (bool columnByColumn, bool mobsAutoAttack)
	{
		RangeScene scene = RangeScene.Build (columnByColumn, mobsAutoAttack);
		Engine.Play ();
		return scene;
	}

	static int[] Health (RangeScene scene)
	{
		return scene.slimes.Select (s => s.slimeStats.currentHealth).Concat (scene.mobs.Select (m => m.mobStats.healthCurrent)).ToArray ();
	}

	[Fact]
	public void DanceHealsThenHasOneColumnsSlimeAttackItsMobPerRoundWhileMobsHoldBack ()
	{
		RangeScene scene = Start (false, false);
		Assert.Equal (new[] { "Dummy(Clone)", "Target(Clone)", "Dummy(Clone)" }, scene.mobs.Select (m => m.name));
		Assert.Equal (new[] { -2f, -0.5f, 1f }, scene.slimes.Select (s => s.transform.position.y));
		Host.Run (0.9f);
		// Index 3 is the first mob: each round one column's slime hits its mob for 10, moving to
		// the next column a second later.
		Assert.Equal (new[] { 100, 100, 100, 90, 100, 100 }, Health (scene));
		Assert.True (scene.slimes[0].transform.position.x > 2.5f);

		Host.Run (1f);
		Assert.Equal (new[] { 100, 100, 100, 90, 90, 100 }, Health (scene));
		Assert.True (scene.slimes[0].transform.position.x < 2.5f);

		scene.slimes[2].slimeStats.currentHealth = 35;
		scene.mobs[2].mobStats.healthCurrent = 35;
		Host.Run (0.8f);
		Assert.Equal (new[] { 100, 100, 65, 90, 90, 65 }, Health (scene));
		Assert.Equal (6, scene.gameManager.uiManager.GetComponentsInChildren<Text> ().Count (t => t.text == "10" && t.color.g == 1f));
		Host.Run (0.8f);
		Assert.Equal (55, scene.mobs[2].mobStats.healthCurrent);
		Host.Run (1.2f);
		// After the third column the cycle returns to the first, taking its mob from 90 to 80.
		Assert.Equal (new[] { 100, 100, 65, 80, 90, 65 }, Health (scene));
	}

	[Fact]
	public void DanceAllHealsToAThirdThenEverySlimeAttacksThenEveryMobAndHitSlimesSlideHome ()
	{
		RangeScene scene = Start (true, true);
		Host.Run (0.9f);
		Assert.Equal (new[] { 100, 100, 100, 90, 90, 90 }, Health (scene));
		Host.Run (0.5f);
		// With mobs attacking, slimes drop by 3, 5 and 3, and the hit middle slime is knocked back
		// with no tween yet.
		Assert.Equal (new[] { 97, 95, 97, 90, 90, 90 }, Health (scene));
		Assert.True (scene.slimes[1].isKnockedBack);
		Assert.False (DG.Tweening.DOTween.IsTweening (scene.slimes[1].gameObject.GetInstanceID ()));

		scene.mobs[1].mobStats.healthCurrent = 5;
		Host.Run (0.5f);
		Assert.False (scene.slimes[1].isKnockedBack);
		// Once knocked back, the slime has a tween on its instance id, the slide home.
		Assert.True (DG.Tweening.DOTween.IsTweening (scene.slimes[1].gameObject.GetInstanceID ()));
		Host.Run (0.5f);
		Assert.Equal (35, scene.mobs[1].mobStats.healthCurrent);
	}
}
