/*
 * A BaseObject with serializable deco data holding one id.
 */
using UnityEngine;

public class BaseDeco : BaseObject {
	public DecoData decoData = new DecoData();
}

[System.Serializable]
public class DecoData
{
	public int decoID;
}
