/*
 * Customizes a footballer's look by swapping head parts and painting regions of the body texture.
 * Start loads the hair, beard and attachment prefabs and their matching textures through
 * PlayerAssetsLoader. The Next/Prev methods step through those prefabs by index, and the CreateNew
 * methods place a copy under a neck bone. The texture setters copy pieces into the body material's
 * main texture at fixed pixel offsets using TextureUtil. The neck bone, the player material and
 * playerMeshGO must be set first, either by InitForDevsEditors or by SetNewPlayer, before any part
 * is created or any body texture is changed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Runs in edit mode as well as play mode, so Start loads assets and toggles parts while the scene
/// is being edited.
/// </summary>
[ExecuteInEditMode]
public class PlayerParts : MonoBehaviour
{
	/// <summary>
	/// Assigned to the body renderer by SetMeshPlayer; goalKeeperMesh is the alternative assigned
	/// by SetMeshGoalKeeper.
	/// </summary>
	public Mesh playerMesh;
	public Mesh goalKeeperMesh;
	/// <summary>
	/// Object holding the body's SkinnedMeshRenderer; every body texture setter reads and replaces
	/// the main texture of its material.
	/// </summary>
	public GameObject playerMeshGO;
	/// <summary>
	/// Prefab arrays whose indices line up with hairTextures, beardTextures and attachTextures, so
	/// one current index selects both a mesh and its texture.
	/// </summary>
	GameObject[] hairs;
	GameObject[] beards;
	GameObject[] attachs;
	GameObject teeth;
	Texture [] hairTextures;
	Texture [] beardTextures;
	Texture[] shirtsTextures;
	Texture[] gkShirtsTextures;
	Texture [] attachTextures;
	/// <summary>
	/// Indices into those arrays; Next and Prev wrap them around, while the CreateNew overloads
	/// that take an int store the caller's value as given, so it must already be in range.
	/// </summary>
	int currentHair = 0;
	int currentBeard = 0;
	int currentAttachment = 0;
	/// <summary>
	/// Parent for every instanced hair, beard, attachment and teeth object, found as the child
	/// named "Character1_Neck".
	/// </summary>
	Transform attachProxyBone;
	/// <summary>
	/// Live instances made by the CreateNew methods; the Remove methods destroy them and clear
	/// these references.
	/// </summary>
	GameObject currentHairGO;
	GameObject currentBeardGO;
	GameObject currentAttachGO;
	GameObject teethGO;
	Material playerMat;
	PlayerAssetsLoader playerAssetsLoader;

	// Use this for initialization
	void Start ()
	{
		//init assets for mesh editors		
		if ( SceneManager.GetActiveScene().name.Compare("PlayerEditor") == 0 ||
			SceneManager.GetActiveScene().name.Compare("TeamEditor") == 0 )
		{
			// In the two editor scenes the bone and material come from this object's own
			// hierarchy; elsewhere SetNewPlayer has to supply them.
			InitForDevsEditors();
		}

		// The loader must be fetched before LoadMeshesAndTexturesResources, which calls through
		// it.
		playerAssetsLoader = PlayerAssetsLoader.Instance;
		LoadMeshesAndTexturesResources();
		// Activates only the loaded object at the current index (0 at start) and deactivates the
		// rest, skipping null slots.
		for (int i = 0; i < hairs.Length; i++) 
		{
			if (hairs [i] != null)
				hairs [i].SetActive (i == currentHair);
		}

		for (int i = 0; i < beards.Length; i++) 
		{
			if (beards [i] != null)
				beards [i].SetActive (i == currentBeard);
		}
	}

	/// <summary>
	/// Reading .material gives this renderer its own material instance; writing it back as
	/// sharedMaterial lets later sharedMaterial reads, such as in SetHairTexture, edit that
	/// instance.
	/// </summary>
	public void InitForDevsEditors()
	{
		attachProxyBone = this.transform.Find( "Character1_Neck" );
		SkinnedMeshRenderer smr = this.GetComponentInChildren<SkinnedMeshRenderer>(); 
		playerMat = smr.material;
		smr.sharedMaterial = playerMat;
	}

	/// <summary>
	/// Does the same setup as InitForDevsEditors for a player built elsewhere, and also records the
	/// body object used by the texture setters.
	/// </summary>
	public void SetNewPlayer( 
		Transform playerTransform,
		SkinnedMeshRenderer skinnedMeshRenderer )
	{
		attachProxyBone = playerTransform.Find( "Character1_Neck" );
		playerMeshGO = skinnedMeshRenderer.gameObject;		
		playerMat = skinnedMeshRenderer.material;
		skinnedMeshRenderer.sharedMaterial = playerMat;
	}

	void LoadMeshesAndTexturesResources()
	{
		hairTextures = playerAssetsLoader.LoadAssetsArray<Texture>("PlayerParts/Hairs/Textures/");
		beardTextures = playerAssetsLoader.LoadAssetsArray<Texture>("PlayerParts/Beards/Textures/");
		attachTextures = playerAssetsLoader.LoadAssetsArray<Texture>("PlayerParts/Attachs/Textures/");
		shirtsTextures = playerAssetsLoader.LoadAssetsArray<Texture>("PlayerParts/Shirts/Textures/", false);
		gkShirtsTextures = playerAssetsLoader.LoadAssetsArray<Texture>("PlayerParts/ShirtsGK/Textures/", false);
		hairs = playerAssetsLoader.LoadAssetsArray<GameObject>("PlayerParts/Hairs/Meshes/");
		beards = playerAssetsLoader.LoadAssetsArray<GameObject>("PlayerParts/Beards/Meshes/");
		attachs = playerAssetsLoader.LoadAssetsArray<GameObject>("PlayerParts/Attachs/Meshes/");
		// Teeth is a single prefab loaded directly from Resources rather than an array through the
		// loader.
		teeth = Resources.Load<GameObject>( "PlayerParts/Teeth/Meshes/Teeth01" );
	}

	/// <summary>
	/// The counts are only valid after Start has loaded the arrays.
	/// </summary>
	public int HairsAmount()
	{
		return hairs.Length;
	}

	public int BeardsAmount()
	{
		return beards.Length;
	}

	public int ShirtsAmount()
	{
		return shirtsTextures.Length;
	}

	//BEGIN::HAIRS
	public void NextHair ()
	{
		// Wraps forward: with 3 hairs, index 2 becomes 0. With one hair, prev equals current, so
		// it is switched off and then on again and stays active.
		int prevHair = currentHair;
		
		if (currentHair + 1 < hairs.Length)
			currentHair++;
		else 
			currentHair = 0;

		if( hairs[prevHair] != null) hairs [prevHair].SetActive (false);
		if( hairs[currentHair] != null) hairs [currentHair].SetActive (true);
	}

	public void PrevHair ()
	{
		int prevHair = currentHair;

		// Wraps backward: with 3 hairs, index 0 becomes 2.
		if (currentHair - 1 >= 0)
			currentHair--;
		else 
			currentHair = hairs.Length - 1;

		if( hairs[prevHair] != null) hairs [prevHair].SetActive (false);
		if( hairs[currentHair] != null) hairs [currentHair].SetActive (true);
	}

	/// <summary>
	/// Returns the texture at the same index as the current prefab, or null when that prefab slot
	/// is empty.
	/// </summary>
	public Texture GetHairTexture()
	{
		if(hairs[currentHair] != null )
			return hairTextures[currentHair];
		
		return null;
	}

	public void RemoveCurrentHair()
	{
		if (currentHairGO != null) {
			// DestroyImmediate is used because the component also runs in edit mode, where Destroy
			// cannot be called.
			DestroyImmediate (currentHairGO);
			currentHairGO = null;
		}
	}

	/// <summary>
	/// Does not remove an existing instance first, so call RemoveCurrentHair beforehand or the old
	/// copy stays under the bone.
	/// </summary>
	public void CreateNewHair()
	{
		if(currentHair < hairs.Length )
		{	
			if(hairs[currentHair] != null )
			{
				currentHairGO = Instantiate ( hairs[currentHair] );
				currentHairGO.transform.SetParent ( attachProxyBone  );
				// Zero local position and rotation put the copy at the neck bone's origin and
				// orientation.
				currentHairGO.transform.localPosition = Vector3.zero;
				currentHairGO.transform.localRotation = Quaternion.identity;
				// Copying the prefab name drops the "(Clone)" suffix that Instantiate adds.
				currentHairGO.name = hairs[currentHair].name;
				currentHairGO.SetActive(true);
			}
		}		    
	}

	public void CreateNewHair(int hairNum)
	{
		currentHair = hairNum;
		CreateNewHair();
	}

	/// <summary>
	/// Copies tex into the body material's texture at (0,0) and gives the hair instance that same
	/// material, so hair and body draw from one texture; a hair instance must already exist.
	/// </summary>
	public void SetHairTexture(Texture tex)
	{
		if(hairs[currentHair] != null)
		{
			Material curMat = GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
			Texture2D newMat = TextureUtil.Blit(tex, curMat.mainTexture, 0,0);
			curMat.mainTexture = newMat;
			MeshRenderer mr = currentHairGO.GetComponentInChildren<MeshRenderer>();
			mr.material = curMat;
		}
	}

	public GameObject GetRandomHair()
	{
		// Range with int bounds excludes the maximum, giving 0 to Length-1. The prefab is returned
		// without changing currentHair.
		int randomHair = UnityEngine.Random.Range(0, hairs.Length);
		return hairs[randomHair];
	}

	//END::HAIRS

	//BEGIN::BEARDS
	public void NextBeard ()
	{
		int prevBeard = currentBeard;

		if (currentBeard + 1 < beards.Length)
			currentBeard++;
		else 
			currentBeard = 0;

		// The same wrap-around as NextHair, applied to beards.
		if( beards[prevBeard] != null) beards [prevBeard].SetActive (false);
		if( beards[currentBeard] != null) beards [currentBeard].SetActive (true);
	}

	public void PrevBeard ()
	{
		int prevBeard = currentBeard;

		if (currentBeard - 1 >= 0)
			currentBeard--;
		else 
			currentBeard = beards.Length - 1;

		if( beards[prevBeard] != null) beards [prevBeard].SetActive (false);
		if( beards[currentBeard] != null) beards [currentBeard].SetActive (true);
	}

	public void RemoveCurrentBeard()
	{
		if (currentBeardGO != null) {
			DestroyImmediate (currentBeardGO);
			currentBeardGO = null;
		}
	}

	public void CreateNewBeard()
	{
		// Unlike CreateNewHair, this does not check the index against the array length before
		// indexing.
		if( beards[currentBeard] != null)
		{
			currentBeardGO = Instantiate ( beards[currentBeard] ); 
			currentBeardGO.transform.SetParent( attachProxyBone );
			currentBeardGO.transform.localPosition = Vector3.zero;
			currentBeardGO.transform.localRotation = Quaternion.identity;
			currentBeardGO.name = beards[currentBeard].name;
			currentBeardGO.SetActive(true);		
		}		    
	}

	public void CreateNewBeard(int beardNum)
	{
		currentBeard = beardNum;
		CreateNewBeard();
	}

	public Texture GetBeardTexture()
	{
		if(beards[currentBeard] != null )
			return beardTextures[currentBeard];
		
		return null;
	}

	public void SetBeardTexture(Texture tex)
	{
		if(beards[currentBeard] != null)
		{
			// Same flow as SetHairTexture, but the texture is copied in at offset (456,233).
			Material curMat = GetComponentInChildren<SkinnedMeshRenderer>( ).sharedMaterial;
			Texture2D newMat = TextureUtil.Blit(tex, curMat.mainTexture, 456,233);
			curMat.mainTexture = newMat;
			MeshRenderer mr = currentBeardGO.GetComponentInChildren<MeshRenderer>();
			mr.material = curMat;
		}
	}

	public GameObject GetRandomBeard()
	{
		int randomBeard = UnityEngine.Random.Range(0, beards.Length);
		return beards[randomBeard];
	}

	//END::BEARDS

	//BEGIN::ATTACHS
	public void NextAttach ()
	{
		// Attachments use the same wrap-around and create, remove and texture pattern as hairs.
		int prevAttach = currentAttachment;

		if (currentAttachment + 1 < attachs.Length)
			currentAttachment++;
		else 
			currentAttachment = 0;

		if( attachs[prevAttach] != null) attachs [prevAttach].SetActive (false);
		if( attachs[currentAttachment] != null) attachs [currentAttachment].SetActive (true);
	}

	public void PrevAttach ()
	{
		int prevAttach = currentAttachment;

		if (currentAttachment - 1 >= 0)
			currentAttachment--;
		else 
			currentAttachment = attachs.Length - 1;

		if( attachs[prevAttach] != null) attachs [prevAttach].SetActive (false);
		if( attachs[currentAttachment] != null) attachs [currentAttachment].SetActive (true);
	}

	public void RemoveCurrentAttach()
	{
		if (currentAttachGO != null) {
			DestroyImmediate (currentAttachGO);
			currentAttachGO = null;
		}
	}

	public void CreateNewAttach()
	{
		if( attachs[currentAttachment] != null)
		{
			currentAttachGO = Instantiate ( attachs[currentAttachment] ); 
			currentAttachGO.transform.SetParent( attachProxyBone );
			currentAttachGO.transform.localPosition = Vector3.zero;
			currentAttachGO.transform.localRotation = Quaternion.identity;
			currentAttachGO.name = attachs[currentAttachment].name;
			currentAttachGO.SetActive(true);
		}		    
	}

	public void CreateNewAttach(int attachNum)
	{
		currentAttachment = attachNum;
		CreateNewAttach();
	}

	public Texture GetAttachTexture()
	{
		if(attachs[currentAttachment] != null )
			return attachTextures[currentAttachment];
		
		return null;
	}

	public void SetAttachTexture(Texture tex)
	{
		if(attachs[currentAttachment] != null)
		{
			Material curMat = GetComponentInChildren<SkinnedMeshRenderer>( ).sharedMaterial;
			// The attachment texture goes into the shared body texture at offset (464,0).
			Texture2D newMat = TextureUtil.Blit(tex, curMat.mainTexture, 464,0);
			curMat.mainTexture = newMat;
			MeshRenderer mr = currentAttachGO.GetComponentInChildren<MeshRenderer>();
			mr.material = curMat;
		}
	}

	public GameObject GetRandomAttach()
	{
		int randomAttach = UnityEngine.Random.Range(0, attachs.Length);
		return attachs[randomAttach];
	}
	//END::ATTACHS

	//BEGIN::TEETH
	public void DisableTeeth()
	{
		// Destroys the teeth instance made by EnableTeeth and clears the reference.
		DestroyImmediate( teethGO );
		teethGO = null;
	}

	public void EnableTeeth()
	{
		// Each call makes a new teeth copy under the neck bone and keeps only the newest
		// reference.
		teethGO = Instantiate ( teeth ); 
		teethGO.transform.SetParent ( attachProxyBone );
		teethGO.transform.localPosition = Vector3.zero;
		teethGO.transform.localRotation = Quaternion.identity;
		teethGO.name = teeth.name;
		teethGO.SetActive(true);	
	}
	//END::TEETH

	public void SetHeadAndArmsTexture(Texture head, Texture arms)
	{
		// The first copy works on the current body texture and the second on its result, so the
		// head and arms both end up in one new texture.
		Texture2D origin = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;	 
		Texture2D newTex = TextureUtil.Blit(head, origin, 273,78);
		newTex = TextureUtil.Blit(arms, newTex, 156,0);
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newTex;
	}

	public void SetShoesTexture(Texture tex)
	{
		Texture2D origin = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;	 
		// Uses BlitAlpha instead of Blit; the eye and glove setters below also use other
		// TextureUtil variants.
		Texture2D newTex = TextureUtil. BlitAlpha(tex, origin, 0,154);
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newTex;
	}

	public void SetEyeTexture(Texture tex)
	{
		Texture2D origin = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;	 
		Texture2D newTexture = TextureUtil.BlitAlphaBlend ( tex, origin, 487,183);		
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newTexture;
	}
		
	public void SetEyebrowsTexture(Texture tex)
	{
		Texture2D origin = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;	 
		Texture2D newTexture = TextureUtil.Blit ( tex, origin, 0,117);		
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newTexture;
	}

	public void SetShortsTexture(Texture tex)
	{
		Texture2D origin = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;	 
		Texture2D newTexture = TextureUtil.Blit(tex, origin, 312,0);
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newTexture;	
	}

	public void SetSocksTexture(Texture tex)
	{
		Texture2D origin = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;	 
		Texture2D newTexture = TextureUtil.Blit(tex, origin, 156,78);
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newTexture;
	}

	public void SetGlovesTexture(Texture tex)
	{
		Texture2D origin = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;	 
		Texture2D newTexture = TextureUtil.BlitAlpha(tex, origin, 457,77);
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newTexture;
	}

	/// <summary>
	/// idx selects from the outfield array, or from the goalkeeper array when isGoalKeeper is true;
	/// it must be in range for whichever array is used.
	/// </summary>
	public Texture GetShirtTexture(int idx, bool isGoalKeeper = false)
	{
		if (!isGoalKeeper)
			return shirtsTextures[idx];
		else
			return gkShirtsTextures[idx];
	}

	/// <summary>
	/// Returns the composed texture without assigning it, so it can be passed on to SetShirtNumber,
	/// SetEmblem and SetSponsor and then applied with ApplyTexture.
	/// </summary>
	public Texture2D SetShirtTexture(int idx, Texture tex)
	{
		Texture2D origin = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;	 
		Texture2D newTexture = TextureUtil.Blit(tex, origin, 39,116);

		return newTexture;
	}

	public Texture2D SetShirtNumber(string number, Texture shirtNumbersTex, Texture2D playerTex)
	{
		// Digits are placed inside this box, starting at x 178, and centered vertically on its
		// height of 58.
		Rect rect = new Rect(178, 188, 53, 58);
		int at_y = (int)rect.y;
		int num_1 = 0;
		int num_2 = 0;

		Texture2D numShirtTex = null;
		// Centering example: a 40-pixel-high digit gives 188 + (58 - 40) / 2 = 197. In the other
		// branch the two digit heights are added together before centering. Only the first two
		// characters are read; any non-digit makes int.Parse throw, and an empty string reaches
		// the else branch, where Substring throws.
		if (number.Length == 1)
		{
			num_1 = int.Parse(number.Substring(0, 1));
			at_y = (int)(rect.y + (rect.height - ShirtNumberInfo.rectValues[num_1].height) / 2);
			numShirtTex = TextureUtil.BlitAlphaBlend(shirtNumbersTex, playerTex, (int)rect.x, at_y, new Rect[] { ShirtNumberInfo.rectValues[num_1] });
		}
		else
		{
			num_1 = int.Parse(number.Substring(0, 1));
			num_2 = int.Parse(number.Substring(1, 1));
			at_y = (int)(rect.y + (rect.height - (ShirtNumberInfo.rectValues[num_1].height + ShirtNumberInfo.rectValues[num_2].height)) / 2);
			numShirtTex = TextureUtil.BlitAlphaBlend(shirtNumbersTex, playerTex, (int)rect.x, at_y, new Rect[] { ShirtNumberInfo.rectValues[num_1], ShirtNumberInfo.rectValues[num_2] });
		}

		return numShirtTex;
	}

	public Texture2D SetEmblem(Texture emblemTex, Texture2D playerTex)
	{
		// Only the rectangle's x and y are passed on, as the position for the emblem copy.
		Rect rect = new Rect(108, 226, 24, 24);
		Texture2D numEmblemTex = TextureUtil.BlitAlphaBlend(emblemTex, playerTex, (int)rect.x, (int)rect.y, true);
		return numEmblemTex;
	}

	public Texture2D SetSponsor(Texture sponsorTex, Texture2D playerTex)
	{
		// The sponsor image is placed at (68,196) in the same way as the emblem.
		Rect rect = new Rect(68, 196, 48, 48);
		Texture2D numSponsorTex = TextureUtil.BlitAlphaBlend(sponsorTex, playerTex, (int)rect.x, (int)rect.y, true);
		return numSponsorTex;
	}

	public void ApplyTexture(Texture2D playerTex)
	{
		// Final step after the shirt composition methods, which only return textures.
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = playerTex;
	}

	public void SetMeshGoalKeeper()
	{
		// Changes only the mesh; the material and its texture are left as they are.
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().sharedMesh = goalKeeperMesh;
	}

	public void SetMeshPlayer()
	{
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().sharedMesh = playerMesh;
	}
}
