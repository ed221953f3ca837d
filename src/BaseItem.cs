/*
 * An item BaseObject with value, selection and tween settings; PoopData is empty.
 */
using UnityEngine;
using DG.Tweening;

public class BaseItem : BaseObject {
	public int itemValue;
	public bool itemSelected;
	public float itemAnimSpeed = 0.5f;
	public Ease itemAnimEase = Ease.OutQuad;

	public void DestroyItem()
	{
		Destroy(gameObject);
	}
}

[System.Serializable]
public class PoopData
{
}
