/*
 * Drives an editor screen where a user edits a football player's appearance and previews it on a
 * 3D model. Appearance moves along three paths. PlayerAppearance (pdata) is copied into the UI
 * widgets by CopyFromPlayerDataToUI. ApplyChangesToPlayer then rebuilds every model part from
 * those widgets through playerPartsFactory, and CopyFromUIToPlayerData reads the widgets back
 * before a save. Server loads and saves go through BlackLord with callbacks that hide the loading
 * popup. Every part and color method needs playerPartsFactory and playerAssetsLoader, which
 * Initialize sets.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PlayerEditor :  MonoBehaviorSingleton<PlayerEditor>
{
	/// <summary>
	/// On save, the text "&lt;new&gt;" in this field is stored as an empty pid; any other text
	/// becomes the pid as typed.
	/// </summary>
	public InputField playerId;
	public InputField playerName;
	public InputField playerNumber;
	public Image hairColor;
	public InputField hairNum;
	public Image beardColor;
	public InputField beardNum;
	public InputField eyeBrowsNum;
	public Image skinColor;
	public Image shirtColor1;
	public Image shirtColor2;
	public Image shoesColor;
	public Image eyesColor;
	public Image eyebrowsColor;
	public Image shortsColor;
	public Image socksColor;
	public Image glovesColor;
	public InputField attachNum;
	public Image attachColor;

	// shirt patterns buttons
	public Button[] patternShirts;
	public Image patternSelector;
	public Texture playerNumbersTex;

	// goalkeeper change
	public Text playerGoalkeeperChange;

	/// <summary>
	/// Currently selected shirt pattern; it indexes patternShirts, so it must stay within that
	/// array's bounds.
	/// </summary>
	private int shirtPattern;
	/// <summary>
	/// Palette indices of the indexed color pickers, passed back to Show so a reopened picker
	/// starts on the last choice. CopyFromPlayerDataToUI does not update them, so after a load they
	/// can disagree with the swatch colors.
	/// </summary>
	private int skinColorIndex;
	private int hairColorIndex;
	private int beardColorIndex;
	private int eyebrowsColorIndex;
	private int eyeColorIndex;

	/// <summary>
	/// Stays null until SetPlayerData, ReloadPlayer, RandomAppearance or a save creates or assigns
	/// it.
	/// </summary>
	PlayerAppearance pdata;
	/// <summary>
	/// Scratch slot for the latest colorized texture; every tint step overwrites it, so it holds
	/// only the last part processed.
	/// </summary>
	Texture tex;

	/// <summary>
	/// Position in playerList for ShowNextPlayer and ShowPrevPlayer; SetPlayerList resets it to 0.
	/// </summary>
	int currentPlayerIdx;
	List<PlayerDefShort> playerList;

	/// <summary>
	/// Flags mirrored into pdata on save; ApplyChangesToPlayer reads them to pick the mesh and the
	/// teeth state.
	/// </summary>
	bool isGoalKeeper;
	bool hasTeeth;

	/// <summary>
	/// Drag state: the mouse x and the model yaw captured on press, so rotation is measured from
	/// where the drag began.
	/// </summary>
	private float mouseStartX;
	private float startRotYAngle;
	/// <summary>
	/// Found by the "Player" tag on the first click and cached afterwards.
	/// </summary>
	private GameObject playerGO;

	private PlayerPartsFactory playerPartsFactory;
	private PlayerAssetsLoader playerAssetsLoader;

	protected override void Initialize()
	{
		playerPartsFactory = PlayerPartsFactory.Instance;
		playerAssetsLoader = PlayerAssetsLoader.Instance;
	}

	/// <summary>
	/// Rotates the preview model about Y by one degree per pixel of horizontal drag. Example:
	/// pressing at x=400 with yaw 10 and dragging to x=370 gives rot=30, so yaw 40. Dragging left
	/// turns the model one way and dragging right the other.
	/// </summary>
	private void Update()
	{
		if (Input.GetMouseButtonDown(0)) {
			mouseStartX = Input.mousePosition.x;
			if (playerGO == null) {
				playerGO = GameObject.FindWithTag ("Player");
			}
			// The yaw is captured on press so each frame sets an absolute angle, not an
			// accumulated delta.
			startRotYAngle = playerGO.transform.localRotation.eulerAngles.y;
		} 

		if (Input.GetMouseButton(0)) {
			float rot = mouseStartX - Input.mousePosition.x;
			playerGO.transform.localRotation = Quaternion.Euler (0, startRotYAngle + rot, 0);
		}
	}

	/// <summary>
	/// Syncs only the hair and beard fields from the factory's current indices before activating;
	/// the other fields keep their text.
	/// </summary>
	public void Show()
	{
		hairNum.text = playerPartsFactory.currentHair.ToString();
		beardNum.text = playerPartsFactory.currentBeard.ToString();
		gameObject.SetActive( true );
	}

	public void Hide()
	{
		gameObject.SetActive( false );
	}

	/// <summary>
	/// Order matters: advance the factory index, remove the old mesh, then build the new one. The
	/// new part's texture is then multiplied by the current hair swatch color so the choice keeps
	/// its tint. Parts without a texture skip tinting. The field shows the factory's index
	/// afterwards, whatever value that ends at.
	/// </summary>
	public void NextHair()
	{
		playerPartsFactory.NextHair();
		playerPartsFactory.RemoveCurrentHair();
		playerPartsFactory.CreateNewHair();

		Texture tex = playerPartsFactory.GetHairTexture();
		if( tex != null ) {
			this.tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetHairTexture(), hairColor.color );
			playerPartsFactory.SetHairTexture( this.tex );
		}

		hairNum.text = playerPartsFactory.currentHair.ToString();
	}

	/// <summary>
	/// Same sequence as NextHair, stepping the factory's hair index backward.
	/// </summary>
	public void PrevHair()
	{
		playerPartsFactory.PrevHair();
		playerPartsFactory.RemoveCurrentHair();
		playerPartsFactory.CreateNewHair();

		Texture tex = playerPartsFactory.GetHairTexture();
		if( tex != null ) {
			this.tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetHairTexture(), hairColor.color );
			playerPartsFactory.SetHairTexture( this.tex );
		}

		hairNum.text = playerPartsFactory.currentHair.ToString();
	}

	/// <summary>
	/// The callback stores the picked palette index and color, then re-tints the hair part's
	/// current texture with that color.
	/// </summary>
	public void OpenColorPickerHairColor()
	{

		PlayerEditorPopupManager.Instance.HairColorPicker.Show( hairColorIndex, delegate(int colorIdx, Color selectedColor) {
			hairColorIndex = colorIdx;
			hairColor.color = selectedColor;

			tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetHairTexture(), selectedColor );
			playerPartsFactory.SetHairTexture( tex );
		});
	}

	// beard
	public void NextBeard()
	{
		playerPartsFactory.NextBeard();
		playerPartsFactory.RemoveCurrentBeard();
		playerPartsFactory.CreateNewBeard();
		
		Texture tex = playerPartsFactory.GetBeardTexture();
		if( tex != null ) {
			this.tex = TextureUtil.ColorizeMultiply( tex, beardColor.color );
			playerPartsFactory.SetBeardTexture( this.tex );
		}
		
		beardNum.text = playerPartsFactory.currentBeard.ToString();
	}
	
	public void PrevBeard()
	{
		playerPartsFactory.PrevBeard();
		playerPartsFactory.RemoveCurrentBeard();
		playerPartsFactory.CreateNewBeard();
		
		Texture tex = playerPartsFactory.GetBeardTexture();
		if( tex != null ) {
			this.tex = TextureUtil.ColorizeMultiply( tex, beardColor.color );
			playerPartsFactory.SetBeardTexture( this.tex );
		}
		
		beardNum.text = playerPartsFactory.currentBeard.ToString();
	}
	
	/// <summary>
	/// Beard colors come from the hair palette, with their own remembered index in beardColorIndex.
	/// </summary>
	public void OpenColorPickerBeardColor()
	{
		
		PlayerEditorPopupManager.Instance.HairColorPicker.Show( beardColorIndex, delegate(int colorIdx, Color selectedColor) {
			beardColorIndex = colorIdx;
			beardColor.color = selectedColor;
			
			tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetBeardTexture(), selectedColor );
			playerPartsFactory.SetBeardTexture( tex );
		});
	}

	// attach
	public void NextAttach()
	{
		playerPartsFactory.NextAttach();
		playerPartsFactory.RemoveCurrentAttach();
		playerPartsFactory.CreateNewAttach();

		Texture tex = playerPartsFactory.GetAttachTexture();
		if( tex != null ) {
			this.tex = TextureUtil.ColorizeMultiply( tex, attachColor.color );
			playerPartsFactory.SetAttachTexture( this.tex );
		}

		attachNum.text = playerPartsFactory.currentAttachment.ToString();
	}

	public void PrevAttach()
	{
		playerPartsFactory.PrevAttach();
		playerPartsFactory.RemoveCurrentAttach();
		playerPartsFactory.CreateNewAttach();

		Texture tex = playerPartsFactory.GetAttachTexture();
		if( tex != null ) {
			this.tex = TextureUtil.ColorizeMultiply( tex, attachColor.color );
			playerPartsFactory.SetAttachTexture( this.tex );
		}

		attachNum.text = playerPartsFactory.currentAttachment.ToString();
	}

	/// <summary>
	/// Uses the free-form ColorPicker seeded with the swatch's color, so no palette index is kept
	/// for attachments.
	/// </summary>
	public void OpenColorPickerAttachColor()
	{
		PlayerEditorPopupManager.Instance.ColorPicker.Show( attachColor.color, delegate(Color selectedColor) {
			attachColor.color = selectedColor;
			
			tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetAttachTexture(), selectedColor );
			playerPartsFactory.SetAttachTexture( tex );
		});
	}
	
	// eyebrows
	public void NextEyeBrows()
	{
		playerPartsFactory.NextEyeBrows();
		playerPartsFactory.RemoveCurrentEyeBrows();
		playerPartsFactory.CreateNewEyeBrows();
		
		Texture tex = playerPartsFactory.GetEyeBrowsTexture();
		if( tex != null ) {
			this.tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetEyeBrowsTexture(), eyebrowsColor.color );
			playerPartsFactory.SetEyeBrowsTexture( this.tex );
		}
		
		eyeBrowsNum.text = playerPartsFactory.currentEyeBrows.ToString();
	}
	
	public void PrevEyeBrows()
	{
		playerPartsFactory.PrevEyeBrows();
		playerPartsFactory.RemoveCurrentEyeBrows();
		playerPartsFactory.CreateNewEyeBrows();
		
		Texture tex = playerPartsFactory.GetEyeBrowsTexture();
		if( tex != null ) {
			this.tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetEyeBrowsTexture(), eyebrowsColor.color );
			playerPartsFactory.SetEyeBrowsTexture( this.tex );
		}
		
		eyeBrowsNum.text = playerPartsFactory.currentEyeBrows.ToString();
	}
	
	/// <summary>
	/// Unlike hair and beard, this tints the base eyebrows texture from playerAssetsLoader rather
	/// than the part's current texture. It shares the hair palette.
	/// </summary>
	public void OpenColorPickerEyebrowsColor()
	{
		
		PlayerEditorPopupManager.Instance.HairColorPicker.Show( eyebrowsColorIndex, delegate(int colorIdx, Color selectedColor) {
			eyebrowsColorIndex = colorIdx;
			eyebrowsColor.color = selectedColor;
			
			tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.EyebrowsTexture, selectedColor );
			playerPartsFactory.SetEyeBrowsTexture( tex );
		});
	}
	
	// teeth
	public void DisableTeeth()
	{
		hasTeeth = false;
		playerPartsFactory.DisableTeeth();
	}
	
	public void EnableTeeth()
	{
		hasTeeth = true;
		playerPartsFactory.EnableTeeth();
	}


	/// <summary>
	/// Fetches the player list from the server; the callback ignores res, hides this editor and
	/// hands the list to the list popup.
	/// </summary>
	public void OpenPlayerListPopup() {

		PlayerEditorPopupManager.Instance.Loading.Show();

		BlackLord.Instance.GetPlayerList( delegate(bool res, List<PlayerDefShort> playerList) {
			
			Hide();
			PopupLoading.Instance.Hide();

			PlayerEditorPopupManager.Instance.PlayerList.LoadPlayerList( playerList );
			PlayerEditorPopupManager.Instance.PlayerList.Show( null );
		});
	}

	/// <summary>
	/// Replaces pdata wholesale and rebuilds the widgets and the model from it.
	/// </summary>
	public void SetPlayerData( PlayerAppearance pdata ) {
		this.pdata = pdata;
		CopyFromPlayerDataToUI();
	}

	/// <summary>
	/// Looks up the player whose id is typed in playerId. On success pdata becomes the server's
	/// copy and the UI is refilled. On failure the widgets reset to defaults while pdata keeps the
	/// id just typed.
	/// </summary>
	public void ReloadPlayer() {
		PlayerEditorPopupManager.Instance.Loading.Show();

		if( pdata == null )
			pdata = new PlayerAppearance();
		pdata.pid = playerId.text;

		BlackLord.Instance.GetPlayerData( pdata.pid, delegate(bool res, PlayerAppearance pd) {
			PopupLoading.Instance.Hide();

			if( res ) {
				pdata = pd;
				PlayerEditor.Instance.CopyFromPlayerDataToUI();
			} else {
				ClearUI();
			}
		});
	}

	// action on save player button pressed
	public void SavePlayer()
	{
		PlayerEditorPopupManager.Instance.Loading.Show();
		
		// CopyFromUIToPlayerData converts the numeric fields with Convert.ToInt32, which throws
		// FormatException on empty or non-integer text, so those fields must hold integers before
		// saving.
		CopyFromUIToPlayerData();

		BlackLord.Instance.AddPlayer( pdata, delegate(bool res, string data) {
			PopupLoading.Instance.Hide();
		});
	}

	public void BackToEditorMenu()
	{
		Hide();
		PlayerEditorPopupManager.Instance.EditorMenu.Show();
	}
	
	public void ShowPlayerList()
	{
		Hide();
		PlayerEditorMenu.Instance.OnPlayerListClick();
	}
	
	/// <summary>
	/// Fills pdata with random values. The int Random.Range excludes its upper bound, so part
	/// indices fall in [0, amount) and playerNum in 0..22. Hair, beard, eye, skin and eyebrow
	/// colors come from their pickers' palettes, while shirt, shorts, socks and shoes get arbitrary
	/// opaque RGB. The attachment, gloves, goalkeeper and teeth values keep whatever pdata already
	/// had.
	/// </summary>
	public void RandomAppearance()
	{
		if( pdata == null )
			pdata = new PlayerAppearance();
		
		pdata.pid = "<specify player id>";
		pdata.hairNum = Random.Range( 0, playerPartsFactory.HairsAmount() );
		pdata.hairColor = PopupHairColorPicker.Instance.GetColorRandom().ConvertFromColor();
		pdata.beardNum = Random.Range( 0, playerPartsFactory.BeardsAmount() );
		pdata.beardColor = PopupHairColorPicker.Instance.GetColorRandom().ConvertFromColor();
		pdata.eyeColor = PopupEyeColorPicker.Instance.GetColorRandom().ConvertFromColor();
		pdata.skinColor = PopupSkinColorPicker.Instance.GetColorRandom().ConvertFromColor();
		pdata.shirtPattern = Random.Range( 0, playerPartsFactory.ShirtsAmount() );
		pdata.shirtColor1 = new Color( Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f) ).ConvertFromColor();
		pdata.shirtColor2 = new Color( Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f) ).ConvertFromColor();
		pdata.playerNum = Random.Range( 0, 23 );
		pdata.eyebrowsNum = Random.Range( 0, playerPartsFactory.EyeBrowsAmount() );
		pdata.eyebrowsColor = PopupHairColorPicker.Instance.GetColorRandom().ConvertFromColor();
		pdata.shortsColor = new Color( Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f) ).ConvertFromColor();
		pdata.socksColor = new Color( Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f) ).ConvertFromColor();
		pdata.shoesColor = new Color( Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f) ).ConvertFromColor();
		
		CopyFromPlayerDataToUI();
	}

	/// <summary>
	/// Writes every pdata value into a widget or flag, then rebuilds the model from those widgets.
	/// The widgets, not pdata, are what ApplyChangesToPlayer reads.
	/// </summary>
	private void CopyFromPlayerDataToUI()
	{
		playerId.text = pdata.pid.ToString();
		hairNum.text = pdata.hairNum.ToString();
		hairColor.color = ColorEx.ConvertFromInt( pdata.hairColor );
		beardNum.text = pdata.beardNum.ToString();
		beardColor.color = ColorEx.ConvertFromInt( pdata.beardColor );
		eyesColor.color = ColorEx.ConvertFromInt( pdata.eyeColor );
		skinColor.color = ColorEx.ConvertFromInt( pdata.skinColor );
		shirtPattern = pdata.shirtPattern;
		shirtColor1.color = ColorEx.ConvertFromInt( pdata.shirtColor1 );
		shirtColor2.color = ColorEx.ConvertFromInt( pdata.shirtColor2 );
		playerNumber.text = pdata.playerNum.ToString();
		eyeBrowsNum.text = pdata.eyebrowsNum.ToString();
		eyebrowsColor.color = ColorEx.ConvertFromInt( pdata.eyebrowsColor );
		shortsColor.color = ColorEx.ConvertFromInt( pdata.shortsColor );
		socksColor.color = ColorEx.ConvertFromInt( pdata.socksColor );
		shoesColor.color = ColorEx.ConvertFromInt( pdata.shoesColor );
		isGoalKeeper = pdata.isGoalKeeper;
		hasTeeth = pdata.hasTeeth;
		attachNum.text = pdata.attachNum.ToString();
		attachColor.color = ColorEx.ConvertFromInt( pdata.attachColor );
		glovesColor.color = ColorEx.ConvertFromInt( pdata.glovesColor );

		ApplyChangesToPlayer();
	}

	/// <summary>
	/// Inverse of CopyFromPlayerDataToUI: parses the text fields as integers and stores each swatch
	/// color in the int form ConvertFromColor gives.
	/// </summary>
	private void CopyFromUIToPlayerData()
	{
		if( pdata == null )
			pdata = new PlayerAppearance();

		if( string.Compare( playerId.text, "<new>" ) == 0 )
			pdata.pid = string.Empty;
		else
			pdata.pid = playerId.text;
		pdata.hairNum = System.Convert.ToInt32( hairNum.text );
		pdata.hairColor = hairColor.color.ConvertFromColor();
		pdata.beardNum = System.Convert.ToInt32( beardNum.text );
		pdata.beardColor = beardColor.color.ConvertFromColor();
		pdata.eyeColor = eyesColor.color.ConvertFromColor();
		pdata.skinColor = skinColor.color.ConvertFromColor();
		pdata.shirtPattern = shirtPattern;
		pdata.shirtColor1 = shirtColor1.color.ConvertFromColor();
		pdata.shirtColor2 = shirtColor2.color.ConvertFromColor();
		pdata.playerNum = System.Convert.ToInt32( playerNumber.text );
		pdata.eyebrowsNum = System.Convert.ToInt32( eyeBrowsNum.text );
		pdata.eyebrowsColor = eyebrowsColor.color.ConvertFromColor();
		pdata.shortsColor = shortsColor.color.ConvertFromColor();
		pdata.socksColor = socksColor.color.ConvertFromColor();
		pdata.shoesColor = shoesColor.color.ConvertFromColor();
		pdata.isGoalKeeper = isGoalKeeper;
		pdata.hasTeeth = hasTeeth;
		pdata.attachNum = System.Convert.ToInt32( attachNum.text );
		pdata.attachColor = attachColor.color.ConvertFromColor();
		pdata.glovesColor = glovesColor.color.ConvertFromColor();
	}

	/// <summary>
	/// Resets to defaults: palette entry 0 for the indexed colors, part 0 everywhere, number 10,
	/// red/blue shirt, outfield mesh and no teeth. The id becomes empty, not "&lt;new&gt;". The
	/// model is rebuilt at the end.
	/// </summary>
	public void ClearUI()
	{
		playerId.text = string.Empty;
		hairNum.text = "0";
		hairColorIndex = 0;
		hairColor.color = PopupHairColorPicker.Instance.GetColorFromIdx( hairColorIndex );
		beardNum.text = "0";
		beardColorIndex = 0;
		beardColor.color = PopupHairColorPicker.Instance.GetColorFromIdx( beardColorIndex );
		eyeColorIndex = 0;
		eyesColor.color = PopupEyeColorPicker.Instance.GetColorFromIdx( eyeColorIndex );
		skinColorIndex = 0;
		skinColor.color = PopupSkinColorPicker.Instance.GetColorFromIdx( skinColorIndex );
		shirtPattern = 0;
		shirtColor1.color = Color.red;
		shirtColor2.color = Color.blue;
		playerNumber.text = "10";
		eyeBrowsNum.text = "0";
		eyebrowsColorIndex = 0;
		eyebrowsColor.color = PopupHairColorPicker.Instance.GetColorFromIdx( eyebrowsColorIndex );
		shortsColor.color = Color.blue;
		socksColor.color = Color.blue;
		shoesColor.color = Color.black;
		isGoalKeeper = false;
		attachNum.text = "0";
		attachColor.color = Color.white;
		glovesColor.color = Color.white;
		hasTeeth = false;

		ApplyChangesToPlayer();
	}

	/// <summary>
	/// Rebuilds the whole model from the current widget values. Hair, beard, eyebrows and
	/// attachment are recreated from their numeric fields. Hair, beard and attachment are tinted
	/// from their new part textures; eyes, skin, eyebrows, shorts, socks, shoes and gloves are
	/// tinted from the loader's base textures.
	/// </summary>
	private void ApplyChangesToPlayer() {

		playerPartsFactory.RemoveCurrentHair();
		playerPartsFactory.CreateNewHair( System.Convert.ToInt32( hairNum.text ) );
		tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetHairTexture(), hairColor.color );
		playerPartsFactory.SetHairTexture( tex );
		
		playerPartsFactory.RemoveCurrentBeard();
		playerPartsFactory.CreateNewBeard( System.Convert.ToInt32( beardNum.text ) );
		tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetBeardTexture(), beardColor.color );
		playerPartsFactory.SetBeardTexture( tex );
		
		tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.EyeTexture, eyesColor.color );
		playerPartsFactory.SetEyeTexture( tex );
		
		Texture2D head = TextureUtil.ColorizeMultiply( playerAssetsLoader.HeadTexture, skinColor.color );
		Texture2D arms = TextureUtil.ColorizeMultiply( playerAssetsLoader.ArmsTexture, skinColor.color );
		playerPartsFactory.SetHeadAndArmsTexture( head, arms );
		
		// SetPattern picks the shirt texture by isGoalKeeper and stamps the number from
		// playerNumber.
		SetPattern( shirtPattern );
		
		playerPartsFactory.RemoveCurrentEyeBrows();
		playerPartsFactory.CreateNewEyeBrows( System.Convert.ToInt32( eyeBrowsNum.text ) );
		tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.EyebrowsTexture, eyebrowsColor.color );
		playerPartsFactory.SetEyeBrowsTexture( tex );
		
		tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.ShortsTexture, shortsColor.color );
		playerPartsFactory.SetShortsTexture( tex );
		
		tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.SocksTexture, socksColor.color );
		playerPartsFactory.SetSocksTexture( tex );
		
		tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.ShoesTexture, shoesColor.color );
		playerPartsFactory.SetShoesTexture( tex );
		
		// The mesh switch and its label run here as well as in ChangePlayerGoalKeeper, so a loaded
		// or cleared player shows the right body type.
		if( isGoalKeeper ) {
			playerGoalkeeperChange.text = "GOALKEEPER";
			playerPartsFactory.SetMeshGoalKeeper();
		}
		else {
			playerGoalkeeperChange.text = "PLAYER";
			playerPartsFactory.SetMeshPlayer();
		}
		
		if( hasTeeth )
			EnableTeeth();
		else
			DisableTeeth();
		
		playerPartsFactory.RemoveCurrentAttach();
		playerPartsFactory.CreateNewAttach( System.Convert.ToInt32( attachNum.text ) );
		tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetAttachTexture(), attachColor.color );
		playerPartsFactory.SetAttachTexture( tex );

		tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.GlovesTexture, glovesColor.color );
		playerPartsFactory.SetGlovesTexture( tex );
	}

	// color pickers

	public void OpenColorPickerSkinColor()
	{
		PlayerEditorPopupManager.Instance.SkinColorPicker.Show( skinColorIndex, delegate(int colorIdx, Color selectedColor) {
			skinColorIndex = colorIdx;
			skinColor.color = selectedColor;
			
			Texture2D head = TextureUtil.ColorizeMultiply( playerAssetsLoader.HeadTexture, selectedColor );
			Texture2D arms = TextureUtil.ColorizeMultiply( playerAssetsLoader.ArmsTexture, selectedColor );
			playerPartsFactory.SetHeadAndArmsTexture( head, arms );
		});
	}

	public void OpenColorPickerShoesColor()
	{
		PlayerEditorPopupManager.Instance.ColorPicker.Show( shoesColor.color, delegate(Color selectedColor) {
			shoesColor.color = selectedColor;
			
			tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.ShoesTexture, selectedColor );
			playerPartsFactory.SetShoesTexture( tex );
		});
	}

	/// <summary>
	/// The shirt is re-tinted with both shirt colors on the current pattern. This path skips the
	/// SetShirtNumber and ApplyTexture steps that SetPattern runs.
	/// </summary>
	public void OpenColorPickerShirtColor1()
	{
		PlayerEditorPopupManager.Instance.ColorPicker.Show( shirtColor1.color, delegate(Color selectedColor) {
			shirtColor1.color = selectedColor;
			patternSelector.transform.position = new Vector3( patternShirts[ shirtPattern ].transform.position.x, patternShirts[ shirtPattern ].transform.position.y, 0.0f );
			tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetShirtTexture( shirtPattern, isGoalKeeper ), shirtColor1.color, shirtColor2.color );
			playerPartsFactory.SetShirtTexture( shirtPattern, tex );
		});
	}
	
	/// <summary>
	/// Mirror of OpenColorPickerShirtColor1 for the second shirt color.
	/// </summary>
	public void OpenColorPickerShirtColor2()
	{
		PlayerEditorPopupManager.Instance.ColorPicker.Show( shirtColor2.color, delegate(Color selectedColor) {
			shirtColor2.color = selectedColor;
			patternSelector.transform.position = new Vector3(patternShirts[shirtPattern].transform.position.x, patternShirts[shirtPattern].transform.position.y, 0.0f);
			tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetShirtTexture( shirtPattern, isGoalKeeper ), shirtColor1.color, shirtColor2.color );
			playerPartsFactory.SetShirtTexture( shirtPattern, tex );
		});
	}

	public void OpenColorPickerEyesColor()
	{
		PlayerEditorPopupManager.Instance.EyeColorPicker.Show( eyeColorIndex, delegate(int colorIdx, Color selectedColor) {
			eyeColorIndex = colorIdx;
			eyesColor.color = selectedColor;
			
			tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.EyeTexture, selectedColor );
			playerPartsFactory.SetEyeTexture( tex );
		});
	}
	
	public void OpenColorPickerShortsColor()
	{
		PlayerEditorPopupManager.Instance.ColorPicker.Show( shortsColor.color, delegate(Color selectedColor) {
			shortsColor.color = selectedColor;
			
			tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.ShortsTexture, selectedColor );
			playerPartsFactory.SetShortsTexture( tex );
		});
	}

	public void OpenColorPickerSocksColor()
	{
		PlayerEditorPopupManager.Instance.ColorPicker.Show( socksColor.color, delegate(Color selectedColor) {
			socksColor.color = selectedColor;

			tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.SocksTexture, selectedColor );
			playerPartsFactory.SetSocksTexture( tex );
		});
	}
	
	public void OpenColorPickerGlovesColor()
	{
		PlayerEditorPopupManager.Instance.ColorPicker.Show( glovesColor.color, delegate(Color selectedColor) {
			glovesColor.color = selectedColor;
			
			tex = TextureUtil.ColorizeMultiply( playerAssetsLoader.GlovesTexture, selectedColor );
			playerPartsFactory.SetGlovesTexture( tex );
		});
	}

	/// <summary>
	/// patternIdx must be a valid index into patternShirts. The selector moves onto that button,
	/// keeping z at 0. The pattern's texture for the current role is tinted with both shirt colors,
	/// and the number from playerNumber is drawn onto it with playerNumbersTex. Only then is the
	/// result applied.
	/// </summary>
	public void SetPattern( int patternIdx ) {
		shirtPattern = patternIdx;
		patternSelector.transform.position = new Vector3(patternShirts[patternIdx].transform.position.x, patternShirts[patternIdx].transform.position.y, 0.0f);
		tex = TextureUtil.ColorizeMultiply( playerPartsFactory.GetShirtTexture( patternIdx, isGoalKeeper ), shirtColor1.color, shirtColor2.color );

		Texture2D t2d = playerPartsFactory.SetShirtTexture( patternIdx, tex );
		t2d = playerPartsFactory.SetShirtNumber( playerNumber.text, playerNumbersTex, t2d );
		playerPartsFactory.ApplyTexture( t2d );
	}
	
	/// <summary>
	/// Resets the cursor to 0 so browsing starts at the first entry of the new list.
	/// </summary>
	public void SetPlayerList( List<PlayerDefShort> playerList ) {
		currentPlayerIdx = 0;
		this.playerList = playerList;
	}
	
	/// <summary>
	/// Requires a non-empty playerList. The clamp pins the cursor at the last entry, so with 5
	/// players and index 4, Clamp(5, 0, 4) stays 4 and the same player is fetched again.
	/// </summary>
	public void ShowNextPlayer() {
		currentPlayerIdx = Mathf.Clamp( currentPlayerIdx + 1, 0, playerList.Count - 1 );
		
		PopupLoading.Instance.Show();
		// The callback passes pd to SetPlayerData only when res is true, since SetPlayerData reads
		// pd.pid at once in CopyFromPlayerDataToUI.
		BlackLord.Instance.GetPlayerData( playerList[currentPlayerIdx].pid, delegate (bool res, PlayerAppearance pd) {
			PopupLoading.Instance.Hide();
			if( res )
				PlayerEditor.Instance.SetPlayerData( pd );
		});
	}

	/// <summary>
	/// At index 0 the clamp keeps 0, so pressing back on the first player refetches that player.
	/// </summary>
	public void ShowPrevPlayer() {
		currentPlayerIdx = Mathf.Clamp( currentPlayerIdx - 1, 0, playerList.Count - 1 );

		PopupLoading.Instance.Show();
		BlackLord.Instance.GetPlayerData( playerList[currentPlayerIdx].pid, delegate (bool res, PlayerAppearance pd) {
			PopupLoading.Instance.Hide();
			if( res )
				PlayerEditor.Instance.SetPlayerData( pd );
		});
	}

	// goalkeeper
	public void ChangePlayerGoalKeeper()
	{
		isGoalKeeper = ! isGoalKeeper;
		if( isGoalKeeper ) {
			playerGoalkeeperChange.text = "GOALKEEPER";
			playerPartsFactory.SetMeshGoalKeeper();
		}
		else {
			playerGoalkeeperChange.text = "PLAYER";
			playerPartsFactory.SetMeshPlayer();
		}
	}

	/// <summary>
	/// Reapplies the current pattern, which also redraws the shirt number from the current
	/// playerNumber text.
	/// </summary>
	public void SetBadge()
	{
		SetPattern( shirtPattern );
	}
}
