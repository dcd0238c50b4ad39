/*
 * Builds a player's look from interchangeable parts: hair, beard, attachment, eyebrow and teeth
 * prefabs parented to the neck bone, plus textures composited into the body material's texture at
 * fixed pixel offsets. Start loads the asset arrays through PlayerAssetsLoader; in the two editor
 * scenes it first binds to its own child mesh. Elsewhere SetNewPlayer must supply the neck bone,
 * mesh object and material before parts are created or textures applied. Each part kind keeps a
 * current index that Next and Prev cycle with wraparound; CreateNew instantiates at that index and
 * RemoveCurrent destroys the instance. Shirt methods chain textures: pattern, number, emblem, then
 * ApplyTexture.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerPartsFactory : MonoBehaviorSingleton<PlayerPartsFactory>
{
	public Mesh playerMesh;
	public Mesh goalKeeperMesh;

	/// <summary>
	/// Holds the body SkinnedMeshRenderer whose main texture the body setters read and replace, and
	/// whose mesh the mesh setters swap.
	/// </summary>
	public GameObject playerMeshGO;

	/// <summary>
	/// Prefab arrays whose entries may be null. Each texture getter indexes its own texture array
	/// with the same index, so prefab and texture arrays must line up.
	/// </summary>
	private GameObject[] hairs;
	private GameObject[] beards;
	private GameObject[] attachs;
	private GameObject[] eyebrows;
	private GameObject teeth;

	private Texture[] hairTextures;
	private Texture[] beardTextures;
	private Texture[] shirtsTextures;
	private Texture[] gkShirtsTextures;
	private Texture[] attachTextures;
	private Texture eyeBrowsTexture;

	/// <summary>
	/// Indexes the matching prefab array. Next and Prev keep it in range, but the CreateNew(int)
	/// overloads store any value given, which must stay within the array.
	/// </summary>
	public int currentHair;
	public int currentBeard;
	public int currentAttachment;
	public int currentShirt;
	public int currentEyeBrows;

	/// <summary>
	/// Every instantiated part is parented here at zero local position and identity rotation.
	/// </summary>
	private Transform attachProxyBone;
	/// <summary>
	/// Live instances from the CreateNew methods; the part texture setters read these and need them
	/// created first.
	/// </summary>
	private GameObject currentHairGO;
	private GameObject currentBeardGO;
	private GameObject currentAttachGO;
	private GameObject currentEyeBrowsGO;
	private GameObject teethGO;
	private Material playerMat;

	private PlayerAssetsLoader playerAssetsLoader;

	private void Start()
	{
		string activeSceneName = SceneManager.GetActiveScene().name;

		// The editor scenes bind to this object's own child mesh, while other scenes call
		// SetNewPlayer instead.
		if(StringUtil.Compare(activeSceneName, "PlayerEditor") == 0 || StringUtil.Compare(activeSceneName, "TeamEditor") == 0)
		{
			InitForDevsEditors();
		}

		playerAssetsLoader = MonoBehaviorSingleton<PlayerAssetsLoader>.Instance;

		LoadMeshesAndTexturesResources();

		// Activates only the entry at the current index so that Next and Prev start from one
		// visible prefab.
		for(int i = 0; i < hairs.Length; i++)
		{
			if(hairs[i] != null)
				hairs[i].SetActive(i == currentHair);
		}

		for(int i = 0; i < beards.Length; i++)
		{
			if(beards[i] != null)
				beards[i].SetActive(i == currentBeard);
		}
	}

	public void InitForDevsEditors()
	{
		// A plain name in Transform.Find matches direct children only, not deeper descendants.
		attachProxyBone = transform.Find("Character1_Neck");
		SkinnedMeshRenderer skin = GetComponentInChildren<SkinnedMeshRenderer>();
		// Reading material gives this renderer its own copy; assigning that copy back as the
		// shared material makes later sharedMaterial edits change only this renderer.
		playerMat = skin.material;
		skin.sharedMaterial = playerMat;
	}

	public void SetNewPlayer(Transform playerTransform, SkinnedMeshRenderer skinnedMeshRenderer)
	{
		attachProxyBone = playerTransform.Find("Character1_Neck");
		playerMeshGO = skinnedMeshRenderer.gameObject;
		playerMat = skinnedMeshRenderer.material;
		skinnedMeshRenderer.sharedMaterial = playerMat;
	}

	private void LoadMeshesAndTexturesResources()
	{
		hairTextures = playerAssetsLoader.LoadAssetsArray<Texture>("PlayerParts/Hairs/Textures/");
		beardTextures = playerAssetsLoader.LoadAssetsArray<Texture>("PlayerParts/Beards/Textures/");
		attachTextures = playerAssetsLoader.LoadAssetsArray<Texture>("PlayerParts/Attachs/Textures/");
		shirtsTextures = playerAssetsLoader.LoadAssetsArray<Texture>("PlayerParts/Shirts/Textures/", false);
		gkShirtsTextures = playerAssetsLoader.LoadAssetsArray<Texture>("PlayerParts/ShirtsGK/Textures/", false);
		// A single eyebrow texture is loaded for every eyebrow mesh.
		eyeBrowsTexture = Resources.Load<Texture>("PlayerParts/Characters/Textures/Eyebrows");

		hairs = playerAssetsLoader.LoadAssetsArray<GameObject>("PlayerParts/Hairs/Meshes/");
		beards = playerAssetsLoader.LoadAssetsArray<GameObject>("PlayerParts/Beards/Meshes/");
		attachs = playerAssetsLoader.LoadAssetsArray<GameObject>("PlayerParts/Attachs/Meshes/");
		eyebrows = playerAssetsLoader.LoadAssetsArray<GameObject>("PlayerParts/Eyebrows/Meshes/");
		teeth = Resources.Load<GameObject>("PlayerParts/Teeth/Meshes/Teeth01");
	}

	/// <summary>
	/// These counts throw if called before Start has loaded the arrays.
	/// </summary>
	public int HairsAmount()
	{
		return hairs.Length;
	}

	public int BeardsAmount()
	{
		return beards.Length;
	}

	public int EyeBrowsAmount()
	{
		return eyebrows.Length;
	}

	public int ShirtsAmount()
	{
		return shirtsTextures.Length;
	}

	public void NextHair()
	{
		int previousId = currentHair;
		// Wraps past the end: with 4 hairs, index 3 becomes 0. The old entry is hidden before the
		// new one is shown, so with one hair it stays visible.
		if (currentHair + 1 < hairs.Length)
		{
			currentHair++;
		}
		else
		{
			currentHair = 0;
		}

		if (hairs[previousId] != null)
			hairs[previousId].SetActive(false);

		if (hairs[currentHair] != null)
			hairs[currentHair].SetActive(true);
	}

	public void PrevHair()
	{
		int previousId = currentHair;
		// Wraps from 0 to the last index: with 4 hairs, 0 becomes 3. An empty array throws at the
		// lookups below.
		if (currentHair - 1 >= 0)
		{
			currentHair--;
		}
		else
		{
			currentHair = hairs.Length - 1;
		}

		if (hairs[previousId] != null)
			hairs[previousId].SetActive(false);

		if (hairs[currentHair] != null)
			hairs[currentHair].SetActive(true);
	}

	public Texture GetHairTexture()
	{
		// Tests the prefab, not the texture, so a null prefab gives null even if a texture sits at
		// that index.
		if (hairs[currentHair] != null)
		{
			return hairTextures[currentHair];
		}

		return null;
	}

	public void RemoveCurrentHair()
	{
		// Destroyed at once rather than at frame end, and the reference cleared so repeat calls do
		// nothing.
		if (currentHairGO != null)
		{
			DestroyImmediate(currentHairGO);
			currentHairGO = null;
		}
	}

	public void CreateNewHair()
	{
		// Earlier instances are not removed here; call RemoveCurrentHair first or the old one
		// stays on the bone without a reference.
		if (hairs[currentHair] != null)
		{
			currentHairGO = Instantiate(hairs[currentHair]);
			currentHairGO.transform.SetParent(attachProxyBone);
			currentHairGO.transform.localPosition = Vector3.zero;
			currentHairGO.transform.localRotation = Quaternion.identity;
			// Copying the prefab name drops the "(Clone)" suffix that Instantiate adds.
			currentHairGO.name = hairs[currentHair].name;
			// Activated explicitly because the prefab itself may be inactive after Start, Next or
			// Prev.
			currentHairGO.SetActive(true);
		}
	}

	public void CreateNewHair(int hairNum)
	{
		currentHair = hairNum;
		CreateNewHair();
	}

	public void SetHairTexture(Texture tex)
	{
		if (hairs[currentHair] != null)
		{
			Material currentPlayerMat = GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
			// Copies the hair texture into the body texture at pixel (0,0); the other part setters
			// use their own offsets, so one texture serves body and parts.
			Texture2D newPlayerTex = TextureUtil.Blit(tex, currentPlayerMat.mainTexture, 0, 0);
			currentPlayerMat.mainTexture = newPlayerTex;

			// The hair instance then renders with the same material, so CreateNewHair must have
			// run first.
			MeshRenderer hairRenderer = currentHairGO.GetComponentInChildren<MeshRenderer>();
			hairRenderer.material = currentPlayerMat;
		}
	}

	public GameObject GetRandomHair()
	{
		// Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can come
		// back, including a null entry.
		int hairNum = Random.Range(0, hairs.Length);

		return hairs[hairNum];
	}

	public void NextBeard()
	{
		// Same wraparound and hide-then-show order as NextHair, over the beard array.
		int previousId = currentBeard;
		if (currentBeard + 1 < beards.Length)
		{
			currentBeard++;
		}
		else
		{
			currentBeard = 0;
		}

		if (beards[previousId] != null)
			beards[previousId].SetActive(false);

		if (beards[currentBeard] != null)
			beards[currentBeard].SetActive(true);
	}

	public void PrevBeard()
	{
		// With 3 beards, index 0 wraps to 2.
		int previousId = currentBeard;
		if (currentBeard - 1 >= 0)
		{
			currentBeard--;
		}
		else
		{
			currentBeard = beards.Length - 1;
		}

		if (beards[previousId] != null)
			beards[previousId].SetActive(false);

		if (beards[currentBeard] != null)
			beards[currentBeard].SetActive(true);
	}

	public void RemoveCurrentBeard()
	{
		if (currentBeardGO != null)
		{
			DestroyImmediate(currentBeardGO);
			currentBeardGO = null;
		}
	}

	/// <summary>
	/// As with hair, an existing beard instance is not removed first.
	/// </summary>
	public void CreateNewBeard()
	{
		if (beards[currentBeard] != null)
		{
			currentBeardGO = Instantiate(beards[currentBeard]);
			currentBeardGO.transform.SetParent(attachProxyBone);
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
		if (beards[currentBeard] != null)
		{
			return beardTextures[currentBeard];
		}

		return null;
	}

	public void SetBeardTexture(Texture tex)
	{
		if (beards[currentBeard] != null)
		{
			Material currentPlayerMat = GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
			// Beard pixels go to offset (456,233) of the body texture.
			Texture2D newPlayerTex = TextureUtil.Blit(tex, currentPlayerMat.mainTexture, 456, 233);
			currentPlayerMat.mainTexture = newPlayerTex;

			MeshRenderer beardRenderer = currentBeardGO.GetComponentInChildren<MeshRenderer>();
			beardRenderer.material = currentPlayerMat;
		}
	}

	public GameObject GetRandomBeard()
	{
		int beardNum = Random.Range(0, beards.Length);

		return beards[beardNum];
	}

	public void NextAttach()
	{
		int previousId = currentAttachment;
		// Wraps to 0 after the last attachment.
		if (currentAttachment + 1 < attachs.Length)
		{
			currentAttachment++;
		}
		else
		{
			currentAttachment = 0;
		}

		if (attachs[previousId] != null)
			attachs[previousId].SetActive(false);

		if (attachs[currentAttachment] != null)
			attachs[currentAttachment].SetActive(true);
	}

	public void PrevAttach()
	{
		int previousId = currentAttachment;
		if (currentAttachment - 1 >= 0)
		{
			currentAttachment--;
		}
		else
		{
			currentAttachment = attachs.Length - 1;
		}

		if (attachs[previousId] != null)
			attachs[previousId].SetActive(false);

		if (attachs[currentAttachment] != null)
			attachs[currentAttachment].SetActive(true);
	}

	public void RemoveCurrentAttach()
	{
		if (currentAttachGO != null)
		{
			DestroyImmediate(currentAttachGO);
			currentAttachGO = null;
		}
	}

	/// <summary>
	/// An existing attachment instance is not removed first.
	/// </summary>
	public void CreateNewAttach()
	{
		if (attachs[currentAttachment] != null)
		{
			currentAttachGO = Instantiate(attachs[currentAttachment]);
			currentAttachGO.transform.SetParent(attachProxyBone);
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
		if (attachs[currentAttachment] != null)
		{
			return attachTextures[currentAttachment];
		}

		return null;
	}

	public void SetAttachTexture(Texture tex)
	{
		if (attachs[currentAttachment] != null)
		{
			Material currentPlayerMat = GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
			// Attachment pixels go to offset (464,0).
			Texture2D newPlayerTex = TextureUtil.Blit(tex, currentPlayerMat.mainTexture, 464, 0);
			currentPlayerMat.mainTexture = newPlayerTex;

			MeshRenderer attachRenderer = currentAttachGO.GetComponentInChildren<MeshRenderer>();
			attachRenderer.material = currentPlayerMat;
		}
	}

	public GameObject GetRandomAttach()
	{
		int attachNum = Random.Range(0, attachs.Length);

		return attachs[attachNum];
	}

	public void DisableTeeth()
	{
		DestroyImmediate(teethGO);
		teethGO = null;
	}

	/// <summary>
	/// A new teeth instance is made on each call, so a second call without DisableTeeth leaves an
	/// earlier copy on the bone unreferenced.
	/// </summary>
	public void EnableTeeth()
	{
		teethGO = Instantiate(teeth);
		teethGO.transform.SetParent(attachProxyBone);
		teethGO.transform.localPosition = Vector3.zero;
		teethGO.transform.localRotation = Quaternion.identity;
		teethGO.name = teeth.name;
		teethGO.SetActive(true);
	}

	public void NextEyeBrows()
	{
		int previousId = currentEyeBrows;
		// Wraps to 0 after the last eyebrow mesh.
		if (currentEyeBrows + 1 < eyebrows.Length)
		{
			currentEyeBrows++;
		}
		else
		{
			currentEyeBrows = 0;
		}

		if (eyebrows[previousId] != null)
			eyebrows[previousId].SetActive(false);

		if (eyebrows[currentEyeBrows] != null)
			eyebrows[currentEyeBrows].SetActive(true);
	}

	public void PrevEyeBrows()
	{
		int previousId = currentEyeBrows;
		if (currentEyeBrows - 1 >= 0)
		{
			currentEyeBrows--;
		}
		else
		{
			currentEyeBrows = eyebrows.Length - 1;
		}

		if (eyebrows[previousId] != null)
			eyebrows[previousId].SetActive(false);

		if (eyebrows[currentEyeBrows] != null)
			eyebrows[currentEyeBrows].SetActive(true);
	}

	/// <summary>
	/// The texture does not depend on the selected eyebrow index.
	/// </summary>
	public Texture GetEyeBrowsTexture()
	{
		return eyeBrowsTexture;
	}

	public void RemoveCurrentEyeBrows()
	{
		if (currentEyeBrowsGO != null)
		{
			DestroyImmediate(currentEyeBrowsGO);
			currentEyeBrowsGO = null;
		}
	}

	public void CreateNewEyeBrows()
	{
		if (eyebrows[currentEyeBrows] != null)
		{
			currentEyeBrowsGO = Instantiate(eyebrows[currentEyeBrows]);
			currentEyeBrowsGO.transform.SetParent(attachProxyBone);
			currentEyeBrowsGO.transform.localPosition = Vector3.zero;
			currentEyeBrowsGO.transform.localRotation = Quaternion.identity;
			currentEyeBrowsGO.name = eyebrows[currentEyeBrows].name;
			currentEyeBrowsGO.SetActive(true);
		}
	}

	public void CreateNewEyeBrows(int eyeBrowsNum)
	{
		currentEyeBrows = eyeBrowsNum;
		CreateNewEyeBrows();
	}

	public void SetEyeBrowsTexture(Texture tex)
	{
		if (eyebrows[currentEyeBrows] != null)
		{
			Material currentPlayerMat = GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
			// Eyebrow pixels go to offset (0,117).
			Texture2D newPlayerTex = TextureUtil.Blit(tex, currentPlayerMat.mainTexture, 0, 117);
			currentPlayerMat.mainTexture = newPlayerTex;

			MeshRenderer eyeBrowsRenderer = currentEyeBrowsGO.GetComponentInChildren<MeshRenderer>();
			eyeBrowsRenderer.material = currentPlayerMat;
		}
	}

	public void SetHeadAndArmsTexture(Texture head, Texture arms)
	{
		// The as cast yields null if the main texture is not a Texture2D.
		Texture2D def = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;
		Texture2D newPlayerTex = TextureUtil.Blit(head, def, 273, 78);
		// Arms are composited onto the head result, so both land in one new texture before it is
		// assigned.
		newPlayerTex = TextureUtil.Blit(arms, newPlayerTex, 156, 0);

		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newPlayerTex;
	}

	public void SetShoesTexture(Texture tex)
	{
		Texture2D def = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;
		// Shoes use BlitAlpha at (0,154), as gloves do at (457,77).
		Texture2D newPlayerTex = TextureUtil.BlitAlpha(tex, def, 0, 154);
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newPlayerTex;
	}

	public void SetEyeTexture(Texture tex)
	{
		Texture2D def = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;
		// Eyes are alpha-blended at offset (487,183).
		Texture2D newPlayerTex = TextureUtil.BlitAlphaBlend(tex, def, 487, 183, false);
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newPlayerTex;
	}

	public void SetShortsTexture(Texture tex)
	{
		Texture2D def = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;
		Texture2D newPlayerTex = TextureUtil.Blit(tex, def, 312, 0);
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newPlayerTex;
	}

	public void SetSocksTexture(Texture tex)
	{
		Texture2D def = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;
		Texture2D newPlayerTex = TextureUtil.Blit(tex, def, 156, 78);
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newPlayerTex;
	}

	public void SetGlovesTexture(Texture tex)
	{
		Texture2D def = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;
		Texture2D newPlayerTex = TextureUtil.BlitAlpha(tex, def, 457, 77);
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = newPlayerTex;
	}

	/// <summary>
	/// Returns null only when the arrays were never loaded; an index out of range throws.
	/// </summary>
	public Texture GetShirtTexture(int idx, bool isGoalKeeper = false)
	{
		if (!isGoalKeeper)
		{
			if (shirtsTextures == null)
			{
				return null;
			}
			else
			{
				return shirtsTextures[idx];
			}
		}
		else
		{
			if (gkShirtsTextures == null)
			{
				return null;
			}
			else
			{
				return gkShirtsTextures[idx];
			}
		}
	}

	/// <summary>
	/// Records the index and returns the composited texture without applying it; callers chain the
	/// number and emblem, then call ApplyTexture.
	/// </summary>
	public Texture2D SetShirtTexture(int idx, Texture tex)
	{
		currentShirt = idx;

		Texture2D def = playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;
		Texture2D newPlayerTex = TextureUtil.Blit(tex, def, 39, 116);
		return newPlayerTex;
	}

	public Texture2D SetShirtNumber(string number, Texture shirtNumbersTex, Texture2D playerTex)
	{
		// Digits are placed from origin (178,188) in a 53 by 58 box. Each digit's source rectangle
		// in the numbers texture is looked up in ShirtNumberInfo.rectValues by the digit's value.
		Rect rect = new Rect(178, 188, 53, 58);
		int y = (int)rect.y;
		int index1 = 0;
		int index2 = 0;
		Texture2D newPlayerTex;

		// Only the first one or two characters are read, and each must be a digit or int.Parse
		// throws; an empty string throws in Substring.
		if (number.Length == 1)
		{
			index1 = int.Parse(number.Substring(0, 1));

			// For a digit rectangle 40 high, y = 188 + (58 - 40) / 2 = 197.
			y = (int)(rect.y + (rect.height - ShirtNumberInfo.rectValues[index1].height) / 2);

			newPlayerTex = TextureUtil.BlitAlphaBlend(shirtNumbersTex,
				playerTex, (int)rect.x, y, new Rect[] { ShirtNumberInfo.rectValues[index1] });
		}
		else
		{
			index1 = int.Parse(number.Substring(0, 1));
			index2 = int.Parse(number.Substring(1, 1));

			// Centres on the sum of both heights: heights 40 and 42 give 188 + (58 - 82) / 2 =
			// 176.
			y = (int)(rect.y + (rect.height - (ShirtNumberInfo.rectValues[index1].height + ShirtNumberInfo.rectValues[index2].height)) / 2);

			newPlayerTex = TextureUtil.BlitAlphaBlend(shirtNumbersTex,
				playerTex, (int)rect.x, y, new Rect[] { ShirtNumberInfo.rectValues[index1], ShirtNumberInfo.rectValues[index2] });
		}

		return newPlayerTex;
	}

	public Texture2D SetEmblem(Texture emblemTex, Texture2D playerTex, EmblemAlignment alignment = EmblemAlignment.Left)
	{
		// None returns the input unchanged, so callers can always chain the result.
		if (alignment == EmblemAlignment.None)
		{
			return playerTex;
		}

		Rect r;
		if (alignment == EmblemAlignment.Left)
		{
			r = new Rect(108, 224, 28, 28);
		}
		else if (alignment == EmblemAlignment.Right)
		{
			r = new Rect(108, 178, 28, 28);
		}
		else
		{
			// Any alignment other than None, Left or Right uses (88,204).
			r = new Rect(88, 204, 28, 28);
		}

		// Only the rectangle's x and y reach the blit; its size is not passed.
		Texture2D newPlayerTex = TextureUtil.BlitAlphaBlend(emblemTex, playerTex, (int)r.x, (int)r.y, true);
		return newPlayerTex;
	}

	public Texture2D SetSponsor(Texture sponsorTex, Texture2D playerTex)
	{
		// Only the origin (68,196) is passed to the blit.
		Rect r = new Rect(68, 196, 48, 48);
		Texture2D newPlayerTex = TextureUtil.BlitAlphaBlend(sponsorTex, playerTex, (int)r.x, (int)r.y, true);
		return newPlayerTex;
	}

	public void ApplyFullShirtTexture(TeamData teamData, bool editingGoalKeeper, string playerNumber)
	{
		// The goalkeeper flag switches the pattern and both colours to the gk fields, and the
		// pattern index then selects from the goalkeeper shirt array.
		int texId = (!editingGoalKeeper) ? teamData.shirtPattern : teamData.gkShirtPattern;
		Color color1 = (!editingGoalKeeper) ? teamData.shirtColor1.ConvertFromInt() : teamData.gkShirtColor1.ConvertFromInt();
		Color color2 = (!editingGoalKeeper) ? teamData.shirtColor2.ConvertFromInt() : teamData.gkShirtColor2.ConvertFromInt();

		// Multiplies the pattern by the two team colours, then places it at (39,116) of the body
		// texture.
		Texture tex = TextureUtil.ColorizeMultiply(MonoBehaviorSingleton<PlayerPartsFactory>.Instance.GetShirtTexture(texId, editingGoalKeeper), color1, color2);
		Texture2D newPlayerTex = MonoBehaviorSingleton<PlayerPartsFactory>.Instance.SetShirtTexture(texId, tex);

		newPlayerTex = MonoBehaviorSingleton<PlayerPartsFactory>.Instance.SetShirtNumber(playerNumber, MonoBehaviorSingleton<PlayerAssetsLoader>.Instance.ShirtNumbersTex, newPlayerTex);

		// The emblem is looked up by the current user's id rather than from teamData; a null
		// result means no emblem is drawn.
		Texture2D smallEmblemTex = MonoBehaviorSingleton<EmblemCache>.Instance.GetSmallEmblemTexture(Singleton<UserDataManager>.Instance.UserData.userId.ToString());
		if (smallEmblemTex != null)
			newPlayerTex = MonoBehaviorSingleton<PlayerFactory>.Instance.SetEmblem(smallEmblemTex, newPlayerTex, teamData.emblemAlignment);

		// Only this step changes the renderer; the earlier steps just build new textures.
		ApplyTexture(newPlayerTex);
	}

	public void ApplyTexture(Texture2D playerTex)
	{
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().material.mainTexture = playerTex;
	}

	public void SetMeshGoalKeeper()
	{
		// Swaps only the shared mesh; the body texture is left as it is.
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().sharedMesh = goalKeeperMesh;
	}

	public void SetMeshPlayer()
	{
		playerMeshGO.GetComponent<SkinnedMeshRenderer>().sharedMesh = playerMesh;
	}
}
