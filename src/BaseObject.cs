/*
 * Base behaviour for draggable 2D game objects. Each Update estimates speed and facing from the
 * change in position since the previous call, forces z to 0, can spin the sprite and body in step
 * with that speed, and sets the sorting group's order from screen height. Awake must run first,
 * because it caches the renderers, colliders, rigidbody and sorting group that Update and
 * TouchFunction rely on. Touch input arrives through TouchFunction, which either steers the
 * rigidbody toward the touch point or snaps the transform there. One coin particle system is
 * created on first use and shared by all instances through a static field.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BaseObject : MonoBehaviour {

	public static ParticleSystem _InstanceCoinParticles;

	public ParticleSystem coinParticle
	{
		get {
			// The effect is loaded from Resources on first access and parented under the game
			// manager's garbageCan; later accesses from any instance reuse it.
			if(_InstanceCoinParticles == null)
			{
				GameObject c = (GameObject)Instantiate(Resources.Load("Effects/CoinParticles"));
				c.transform.SetParent(GameManager._Instance.garbageCan);
				_InstanceCoinParticles = c.GetComponent<ParticleSystem>();
			}
			return _InstanceCoinParticles;	
		}
	}

	public int sortingOrder { 
		get {
			// Negating the screen-space y, truncated to int, gives objects lower on screen a
			// higher order, so they draw in front; e.g. y 120 gives -120, which sorts in front of
			// y 300.7, which gives -300.
			return -(int)Camera.main.WorldToScreenPoint(transform.position).y;
		} 
	}

	[HideInInspector] 
	public Vector3 previousPosition = new Vector3();
	[HideInInspector] 
	public int dir = 0;
	[HideInInspector] 
	public float speed = 0;
	public bool isSelected = false;
	public bool isKnockedBack;
	private bool resolvingKnockBack;
	public bool isLobbed;
	public bool isEdible;
	public bool isMovingToSpawn;
	public bool isMovable = true;
	private Vector3 target;
	private float magnitude;
	public bool fixedAngualarVelocity = false;
	public Ease lobEase;
	public bool _Debug = false;
	[HideInInspector] 
	public SpriteRenderer myRenderer;
	[HideInInspector] 
	public SpriteRenderer[] myRenderers;
	[HideInInspector]
	public UnityEngine.Rendering.SortingGroup mySortingGroup;
	[HideInInspector]
	public Rigidbody2D myBody;
	[HideInInspector]
	public Collider2D myGeneralCollider;
	[HideInInspector]
	public Collider2D[] myGeneralColliders;
	[HideInInspector]
	public Shake myShaker;
	[HideInInspector]
	public _2dxFX_Shiny_Reflect myRendererHitfx;
	[HideInInspector]
	public _2dxFX_Sepia myRendererAttfx;
	
	private Transform hungrySlime;

	public virtual float EstimatedSpeed(float timePassed)
	{	

		Vector3 deltaMovement = (transform.position - previousPosition) / timePassed;
		// Moving right sets dir to -1 and moving left sets it to 1; with no horizontal motion, dir
		// keeps its previous value.
		if( deltaMovement.x > 0 ){
			dir = -1;
		}else if( deltaMovement.x < 0 ){
			dir = 1;
		}
		float tmpSpeed = deltaMovement.magnitude;
		
		// Stored so that the next call measures its displacement from this point; calling once per
		// frame with that frame's delta yields units per second.
		previousPosition = transform.position;
		
		return tmpSpeed;
  }
  IEnumerator ResolveKnockback()
  {
  	yield return new WaitForSeconds(0.4f);
  	isKnockedBack = false;
  	resolvingKnockBack = false;
  }
  
  public bool isMoving()
  {
  	bool tmpMoved = false;  	
  	float frameSpeed = ((transform.position - lastFramePosition) / Time.deltaTime).magnitude;
  	// The object counts as moving when the transform or the rigidbody goes faster than 0.25 units
  	// per second, or while it is heading to spawn.
  	if(frameSpeed > 0.25f || isMovingToSpawn || ( myBody != null && myBody.velocity.magnitude > 0.25f ) )
  	{
  		tmpMoved = true;
  	}
  	lastFramePosition = transform.position;
  	
  	// A knockback reports movement, then a 0.4 second coroutine clears both flags; the resolving
  	// flag stops later calls from starting more coroutines in the meantime.
  	if(isKnockedBack && !resolvingKnockBack)
  	{
  		resolvingKnockBack = true;
  		tmpMoved = true;
  		StartCoroutine(ResolveKnockback());
  	}
  	
  	if(GameManager._Instance.Debugging)
  	{
  		
  	}
  	
  	return tmpMoved;
  }

	public virtual void Awake(){
		myRenderer = GetComponentInChildren<SpriteRenderer>();
		myRenderers = GetComponentsInChildren<SpriteRenderer>();
		if(GetComponentInChildren<Shake>() != null )
		{
			myShaker = GetComponentInChildren<Shake>();
		}
		
		if(GetComponentInChildren<_2dxFX_Shiny_Reflect>())
		{
			myRendererHitfx =  GetComponentInChildren<_2dxFX_Shiny_Reflect>();
		}
		
		if(GetComponentInChildren<_2dxFX_Sepia>())
		{
			myRendererAttfx =  GetComponentInChildren<_2dxFX_Sepia>();
		}
		
		if(myRenderer.sharedMaterial == null)
		{
			myRenderer.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
		}
		
		if(myGeneralCollider == null || myGeneralColliders.Length == 0)
		{
			myGeneralCollider = GetComponent<Collider2D>();
		}
		
		myGeneralColliders = GetComponentsInChildren<Collider2D>();
		
		// A SortingGroup is added when missing, so that Update can set one order for all child
		// renderers, on the main renderer's sorting layer.
		if(GetComponent<UnityEngine.Rendering.SortingGroup>() == null)
		{
			mySortingGroup = gameObject.AddComponent<UnityEngine.Rendering.SortingGroup>();
		}else{
			mySortingGroup = GetComponent<UnityEngine.Rendering.SortingGroup>();
		}
		
		mySortingGroup.sortingLayerID = myRenderer.sortingLayerID;
		
		if(GetComponent<Rigidbody2D>() != null )
		{
			myBody = GetComponent<Rigidbody2D>();
		}
		
	} 
	
	private Vector3[] touch_Points = new Vector3[0];
	private Vector3 lastPos = new Vector3();

	[HideInInspector] public Vector3 lastFramePosition;
	private Vector2 direction = new Vector2();
	public float dragMagnituge = 0.5f;
	public float dragAngularVelocity = 0.2f;

	public virtual void Start () {
		// These values replace the serialized defaults of 0.5 and 0.2 once Start runs, whatever
		// the inspector holds.
		dragMagnituge = 20;
		dragAngularVelocity = 20;
	}
	
	public virtual void Update () {

		speed = EstimatedSpeed(Time.deltaTime);

		// Force z to be 0
		if(transform.position.z != 0)
		{
			Vector3 temp = transform.position;
			temp.z = 0;
			transform.position = temp;
		}
			
		if(fixedAngualarVelocity && !isMovingToSpawn)
		{
			Vector3 tmp3 = myRenderer.transform.localEulerAngles;
			// The spin rate is speed × dragAngularVelocity × dir degrees per second; e.g. speed 2,
			// factor 20 and dir -1 turn the sprite by -40 degrees per second, and the body gets
			// the same angular velocity.
			tmp3.z += speed * dragAngularVelocity * dir * Time.deltaTime ;
			myRenderer.transform.localEulerAngles = new Vector3(0,0,tmp3.z);
			myBody.angularVelocity = speed * dragAngularVelocity * dir;
		}

		mySortingGroup.sortingOrder = sortingOrder;
	}

	public virtual void LateUpdate()
	{
		// Recorded after every Update, so isMoving compares against the previous frame's final
		// position.
		lastFramePosition = transform.position;
	}

	void OnApplicationPause(bool pause)
	{

	}
#region FinalDrag Functions
	public void PickUpandDrag(Vector3 _Pos) {
		transform.position = _Pos;
	}
	
	public virtual void TouchFunction(int _id, Vector3 _currentPos)
	{
		switch(_id)
		{
		case 0:
			//No Touch
			break;
		case 1:
			//Touch
			if(isMovable)
			{
				if(myBody != null)
				{
					// The velocity eases toward dragMagnituge in the direction of the touch, with
					// a blend factor that grows with distance, so distant touches pull harder.
					Vector2 dir = (transform.position - _currentPos).normalized; 
					float dist = Vector2.Distance( transform.position, _currentPos);
					myBody.velocity = Vector2.Lerp( myBody.velocity, -dir * dragMagnituge, Time.deltaTime * dist);
				}else{
					transform.position = _currentPos;
				}
			}
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
		}
		
		if(_id > 4)
		{
		}
	}
	
#endregion
	
	public virtual void OnDrawGizmosSelected()
	{
		
		if(_Debug)
		{
			if(isMoving()){
			Gizmos.DrawSphere(transform.position, 0.4f);
			Gizmos.DrawSphere(lastPos, 0.2f);
			
			Gizmos.DrawLine(lastPos, transform.position);
			
			}
			
		}
		
	}
	
}
