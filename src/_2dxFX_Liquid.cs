/*
 * Drives the "2DxFX/Standard/Liquid" shader on whichever of a SpriteRenderer or a UI Image sits on
 * this object, trying the SpriteRenderer first and the Image only when there is none. OnEnable
 * installs either a private temporary material built from the shader or, if ForceMaterial is set,
 * that material switched to the shader. Each Update compares the ShaderChange flag with
 * ForceMaterial to swap materials when one is assigned or cleared. While ActiveChange is true,
 * Update then copies the inspector values into shader properties. OnDisable, and OnDestroy in edit
 * mode, put the Sprites(Default) resource material back.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[AddComponentMenu("2DxFX/Standard/Liquid")]
[ExecuteInEditMode]public class _2dxFX_Liquid : MonoBehaviour {
 	/// <summary>
 	/// Passed to Shader.Find both for the temporary material and for ForceMaterial's shader.
 	/// </summary>
 	string shader = "2DxFX/Standard/Liquid";
 	/// <summary>
 	/// While true, Update writes the fields below into the material on every call; installing a
 	/// ForceMaterial turns it off, and enabling without one turns it back on.
 	/// </summary>
 	[HideInInspector]  public bool ActiveChange = true;
	[HideInInspector]  public Material ForceMaterial;
	/// <summary>
	/// 0 means the temporary material is in use and 1 means ForceMaterial has been installed;
	/// Update uses it to notice ForceMaterial being set or cleared.
	/// </summary>
	[HideInInspector]  public int ShaderChange = 0;
	/// <summary>
	/// Sent inverted as 1 - _Alpha, so the default 1 reaches the shader as 0 and 0.25 reaches it as
	/// 0.75.
	/// </summary>
	[HideInInspector]  [Range(0.0f, 1.0f)]  public float _Alpha = 1.0f ;
	[HideInInspector]  [Range(0.0f, 4.0f)]  public float Heat = 1.0f;
	[HideInInspector]  [Range(0.0f, 4.0f)]  public float Speed = 1.0f;
	[HideInInspector]  [Range(0.0f, 1.0f)]  public float EValue = 1.0f;
	[HideInInspector] [Range(-4.0f, 4.0f)] public float Light = 3.0f;
	/// <summary>
	/// Owned by this component: destroyed before each replacement and in OnDestroy.
	/// </summary>
	Material tempMaterial;
	Material defaultMatt;

	/// <summary>
	/// The getter reloads the resource on every access. The setter keeps only the given material's
	/// shader and writes it onto the loaded shared asset, if that asset is there.
	/// </summary>
	Material defaultMaterial 
	   {
	     get 
	       { 
	     defaultMatt = (Material)Resources.Load("Matts/Sprites(Default)");
	        return defaultMatt;
	       }
	     set 
	       {  defaultMatt = (Material)Resources.Load("Matts/Sprites(Default)");
	        if(defaultMatt != null) defaultMatt.shader = value.shader; }
	   }
	   
		 Image CanvasImage;	
	void Awake (){
	if(gameObject.GetComponent<Image> () != null){
	CanvasImage = gameObject.GetComponent<Image> ();
	}
	}
	
	
	void Start()
	{

		// Resetting to 0 means an assigned ForceMaterial is installed again by the first Update,
		// even if 1 was serialized.
		ShaderChange = 0 ;

	}
	
	
	/// <summary>
	/// Runs the same material check and value push outside the frame loop.
	/// </summary>
	public void CallUpdate(){
		Update ();
	}
	
	
	void Update()
	{
	if(gameObject.GetComponent<Image> () != null && CanvasImage == null){
	CanvasImage = gameObject.GetComponent<Image> ();
	}
	    // ForceMaterial newly present: drop the temporary material, assign ForceMaterial, point it
	    // at the effect shader and stop pushing values so its own settings stay.
	    if(ShaderChange == 0 && ForceMaterial != null){
	      ShaderChange = 1 ;
			if( tempMaterial != null) DestroyImmediate( tempMaterial );
			if(gameObject.GetComponent<SpriteRenderer>() != null) GetComponent<Renderer>().sharedMaterial  = ForceMaterial;
			else if(gameObject.GetComponent<Image> () != null)CanvasImage.material  = ForceMaterial;

			ForceMaterial.hideFlags = HideFlags.None ;
			ForceMaterial.shader = Shader.Find( shader );
			ActiveChange = false ;
		}
	
	   // ForceMaterial cleared after being installed: build a fresh temporary material and return
	   // to state 0; ActiveChange stays false until the next OnEnable.
	   if(ForceMaterial == null && ShaderChange == 1){
			if( tempMaterial != null) DestroyImmediate( tempMaterial );
			tempMaterial = new Material (Shader.Find(shader));
			tempMaterial.hideFlags = HideFlags.None ;

			if(gameObject.GetComponent<SpriteRenderer>() != null)GetComponent<Renderer>().sharedMaterial  = tempMaterial;
			else if(gameObject.GetComponent<Image> () != null)CanvasImage.material  = tempMaterial;
		 
	      ShaderChange = 0 ;
	  }
	  
	if(ActiveChange == true)
	   {
     
	   if(gameObject.GetComponent<SpriteRenderer>() != null)
	    {
	    	GetComponent<Renderer>().sharedMaterial.SetFloat ("_Alpha", 1.0f - _Alpha);
	    	// Heat is sent under the shader's "_Distortion" name.
	    	GetComponent<Renderer>().sharedMaterial.SetFloat ("_Distortion", Heat);
	    	GetComponent<Renderer>().sharedMaterial.SetFloat ("_Speed", Speed);
	    	GetComponent<Renderer>().sharedMaterial.SetFloat ("EValue", EValue);
	    	GetComponent<Renderer>().sharedMaterial.SetFloat ("Light", Light);
	    }
	    else if(gameObject.GetComponent<Image> () != null)
	    {
	    	// materialForRendering is the material the Image actually draws with, after any UI
	    	// material modifiers, so values land on what is shown.
	    	CanvasImage.materialForRendering.SetFloat ("_Alpha", 1.0f - _Alpha);
	    	CanvasImage.materialForRendering.SetFloat ("_Distortion", Heat);
	    	CanvasImage.materialForRendering.SetFloat ("_Speed", Speed);
	    	CanvasImage.materialForRendering.SetFloat ("EValue", EValue);
	    	CanvasImage.materialForRendering.SetFloat ("Light", Light);
	    }
	    
	   }
	}
	
	
	
	
	/// <summary>
	/// The temporary material is destroyed in every case, but the default is restored only in the
	/// editor outside play mode and only on an active object.
	/// </summary>
	void OnDestroy (){
		if(gameObject.GetComponent<Image> () != null && CanvasImage == null){
			CanvasImage = gameObject.GetComponent<Image> ();
			}
		if( tempMaterial != null) DestroyImmediate( tempMaterial );
		if(!Application.isPlaying)
		if(Application.isEditor)
	     {
			if(gameObject.activeSelf == true)
		   if(defaultMaterial != null)
		   {
      
		   if(gameObject.GetComponent<SpriteRenderer>() != null)
		   {
				GetComponent<Renderer>().sharedMaterial  = defaultMaterial;
				GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
			}
			else if(gameObject.GetComponent<Image> () != null)
		   {
				CanvasImage.material = defaultMaterial;
				CanvasImage.materialForRendering.hideFlags = HideFlags.None;
			}
		  }
	      }
     
     }
	
	/// <summary>
	/// Unlike OnDestroy, this restore has no play-mode check.
	/// </summary>
	void OnDisable (){
		if(gameObject.GetComponent<Image> () != null && CanvasImage == null){
			CanvasImage = gameObject.GetComponent<Image> ();
			}
			
		if(gameObject.activeSelf == true)
		   if(defaultMaterial != null)
		   {
      
		   if(gameObject.GetComponent<SpriteRenderer>() != null)
		   {
				GetComponent<Renderer>().sharedMaterial  = defaultMaterial;
				GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
			}
			else if(gameObject.GetComponent<Image> () != null)
		   {
				CanvasImage.material = defaultMaterial;
				CanvasImage.materialForRendering.hideFlags = HideFlags.None;
			}
		  }
		
		
	}
	
	
	
	void OnEnable (){
		if(gameObject.GetComponent<Image> () != null && CanvasImage == null){
			CanvasImage = gameObject.GetComponent<Image> ();
			}	
		if(defaultMaterial == null) defaultMaterial = new Material (Shader.Find("Sprites/Default"));	
		// Without a ForceMaterial, each enable replaces the temporary material and resumes pushing
		// values. With one, ActiveChange is left as it was.
		if(ForceMaterial == null)
		{
	    ActiveChange = true;
		if( tempMaterial != null) DestroyImmediate( tempMaterial );
		tempMaterial = new Material (Shader.Find(shader));
		tempMaterial.hideFlags = HideFlags.None;

		if(gameObject.GetComponent<SpriteRenderer>() != null)GetComponent<Renderer>().sharedMaterial  = tempMaterial;
		else if(gameObject.GetComponent<Image> () != null)CanvasImage.material  = tempMaterial;
		  
      }
   	  else
		 {
		   // The assigned material is changed in place, so its own shader is replaced.
		   ForceMaterial.shader = Shader.Find(shader);
		   ForceMaterial.hideFlags = HideFlags.None ;
		   if(gameObject.GetComponent<SpriteRenderer>() != null)GetComponent<Renderer>().sharedMaterial  = ForceMaterial;
		   else if(gameObject.GetComponent<Image> () != null)CanvasImage.material  = ForceMaterial;
		  }
	}
}
