/*
 * Collectible dropped item that pays out coins when it is selected. Each frame it rerolls its
 * value from a random slime's data. On the first selected frame it pays that value, emits coin
 * particles, shows a counter and fades and scales its sprites, then leaves the game manager's poop
 * list and is destroyed. A shared poop particle system is created on first use, and Poop plays a
 * burst of it at the item's position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BasePoop : BaseItem {
	public Transform poopSprites;
	
	public static ParticleSystem _InstancePoopParticles;
	public ParticleSystem poopParticle
	{
		get {
			if(_InstancePoopParticles == null)
			{
				GameObject c = (GameObject)Instantiate(Resources.Load("Effects/PoopParticles"));
				c.transform.SetParent(GameManager._Instance.garbageCan);
				_InstancePoopParticles = c.GetComponent<ParticleSystem>();
			}
			return _InstancePoopParticles;	
		}
	}

	public PoopData poopData = new PoopData();

	public override void Awake () {
		base.Awake();
	}
	public override void Start () {
		base.Start();
	}
	public override void Update () {
		
		
		int slimeIndex = Random.Range(0, GameManager._Instance.playerData.slimeData.Count);
		// The value runs from slimeList.Count × (classType + 1) up to level × owned slime count ×
		// classType; e.g. 3 listed slimes, classType 1, level 2 and 4 owned slimes give
		// Random.Range(6, 8), so 6 or 7.
		itemValue =  Random.Range(GameManager._Instance.slimeList.Count*( GameManager._Instance.GetSlimeData(slimeIndex).classType+1), GameManager._Instance.GetSlimeData(slimeIndex).level * GameManager._Instance.playerData.slimeData.Count * GameManager._Instance.GetSlimeData(slimeIndex).classType);
		
		base.Update();
		
		// itemSelected makes the payout and the removal animation run only once.
		if(isSelected && itemSelected == false)
		{
			itemSelected = true;
			
			if(coinParticle != null)
			{
				coinParticle.transform.position = transform.position;
				coinParticle.Emit(UnityEngine.Random.Range(8,16));
			}
			
			GameManager._Instance.GameAddCoin( itemValue );
			GameManager._Instance.uiManager.LaunchCounter(transform.position, itemValue, Color.black, "$");
			
			foreach(ParticleSystem p in transform.GetComponentsInChildren<ParticleSystem>())
			{
				p.Stop();
			}
			
			foreach(SpriteRenderer rr in transform.GetComponentsInChildren<SpriteRenderer>())
			{
				rr.DOFade(0, itemAnimSpeed);
			}
			
			// Removal and destruction wait for the scale tween to finish; the fade lasts just as
			// long, so it completes first.
			myRenderer.transform.DOScale(1.4f, itemAnimSpeed).SetEase(itemAnimEase).OnComplete( 
			delegate () {
				GameManager._Instance.ourPoop.Remove(transform);
				DestroyItem();
			});
			
		}
	}
	public void Setup(int classType)
	{
		if(poopSprites != null)
		{
			// classType is used as a child index under poopSprites, so it has to be smaller than
			// the number of children.
			poopSprites.GetChild(classType).gameObject.SetActive(true);
		}
	}
	
	
	public void Poop()
	{
		if(poopParticle != null)
		{
			poopParticle.transform.position = transform.position;
			poopParticle.Emit(UnityEngine.Random.Range(6,10));
		}
	}
	
	private void RemovePoop()
	{
		
		GameManager._Instance.ourPoop.Remove(transform);
		DestroyItem();
	}
}
