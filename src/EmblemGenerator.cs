/*
 * Renders an emblem offscreen and returns it as a Texture2D through a callback. A request by id or
 * by JSON bumps requestCount, turns on the camera and canvas, stores the callback and loads the
 * definition into the shape, pattern, label and decoration generator singletons. The id path gets
 * its data asynchronously from BlackLord.GetEmblemData. Update then waits a couple of frames,
 * reads renderTex into a new texture, returns to IDLE and invokes the callback.
 */
using UnityEngine;
using CALVORIO.utils;

public class EmblemGenerator : MonoBehaviorSingleton<EmblemGenerator>
{
	public Transform emblemParent;
	public RenderTexture renderTex;
	public UnityEngine.UI.RawImage imgShape;
	public GameObject canvasGO;
	public Camera renderCamera;

	private Texture2D fullEmblem;

	/// <summary>
	/// Callback for the current request; a later request overwrites it, so only the most recent
	/// caller is notified.
	/// </summary>
	private EmblemGeneratorRes onComplete;

	private int requestCount;

	private enum State
	{
		IDLE,
		GENERATE_FULL_VERSION,
		WAITING_TO_PREGENERATE,
	}

	private State state = State.IDLE;

	/// <summary>
	/// Frame on which loading finished; Update captures once more than one frame has passed since
	/// then.
	/// </summary>
	private int startFrame;

	private EmblemDataDefinition currentDataDefinition;

	public Transform GetEmblemParent() { return emblemParent; }
	
	private bool generatingEmblems;
	public bool GeneratingEmblems { get { return generatingEmblems; } }
	
	private void Update()
	{
			switch (state)
			{
				case State.GENERATE_FULL_VERSION:
					// Example: with startFrame 100 the capture happens on frame 102, after the
					// enabled camera has had frames to draw the loaded emblem into renderTex.
					if (Time.frameCount - startFrame > 1)
					{
						GenerateTexturesStep1();

						startFrame = Time.frameCount;
						state = State.IDLE;

						// callback
						int request = requestCount;
						if (onComplete != null)
						{
								onComplete.Invoke(true, fullEmblem);
						}

						// If the callback started another request, requestCount has moved on, so
						// the generators, camera and canvas are left as that request set them.
						if (request == requestCount)
						{
							Clear();
							
							SetDisable();
						}
					}
					break;
			}
	}

	public void Clear()
	{
		
		MonoBehaviorSingleton<EmblemShapeGenerator>.Instance.Reset();
		MonoBehaviorSingleton<EmblemPatternGenerator>.Instance.Reset();
		MonoBehaviorSingleton<EmblemLabelGenerator>.Instance.Reset();
		MonoBehaviorSingleton<EmblemDecorationsGenerator>.Instance.Reset();
	}

	public void LoadFromJSON( string json )
	{
		Clear();

		EmblemDataDefinition dataDefinition = JsonUtility.FromJson<EmblemDataDefinition>(json);
		LoadFromData(dataDefinition);
	}

	public void LoadFromData( EmblemDataDefinition ed)
	{
		currentDataDefinition = ed;
		
		MonoBehaviorSingleton<EmblemShapeGenerator>.Instance.LoadShapeFromDef(ed);
		MonoBehaviorSingleton<EmblemPatternGenerator>.Instance.LoadPatternFromDef(ed);

		if (ed.labels != null && ed.labels.Count > 0)
			MonoBehaviorSingleton<EmblemLabelGenerator>.Instance.LoadLabelsFromDef(ed.labels);
		
		if (ed.decos != null && ed.decos.Count > 0)
			MonoBehaviorSingleton<EmblemDecorationsGenerator>.Instance.LoadDecorationsFromDef(ed.decos);

		// Runs after every part has been loaded, and the label and decoration calls follow it.
		MonoBehaviorSingleton<EmblemShapeGenerator>.Instance.LoadSilbingIndex();

		if (ed.labels != null && ed.labels.Count > 0)
			MonoBehaviorSingleton<EmblemLabelGenerator>.Instance.SetSilbingIndex(ed.labels);
		
		if (ed.decos != null && ed.decos.Count > 0)
			MonoBehaviorSingleton<EmblemDecorationsGenerator>.Instance.SetSilbingIndex(ed.decos);
	}
	
	public void LoadEmblem( string emblemId )
	{		
		MonoBehaviorSingleton<BlackLord>.Instance.GetEmblemData(emblemId, OnGetEmblemDataRes);		
	}

	public void OnGetEmblemDataRes( bool res, EmblemDataDefinition ed)
	{
		// Both branches clear first, so parts from an earlier emblem are not left in place.
		Clear();

			// On failure nothing is rendered; the camera and canvas are disabled and onComplete
			// is invoked with a failed result.
			if( res )
			{
					LoadFromData(ed);
					startFrame = Time.frameCount;
					state = State.GENERATE_FULL_VERSION;
			}
			else
			{
					state = State.IDLE;
					SetDisable();
					if (onComplete != null)
					{
							onComplete.Invoke(false, null);
					}
			}
	}

	private void GenerateTexturesStep1()
	{		
			// ReadPixels copies from RenderTexture.active, so renderTex must be made active first;
			// Apply then uploads the pixels, and each capture allocates a new texture without
			// mipmaps.
			RenderTexture.active = renderTex;
			fullEmblem = new Texture2D(renderTex.width, renderTex.height, TextureFormat.RGBA32, false);
			fullEmblem.filterMode = FilterMode.Bilinear;
			fullEmblem.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
			fullEmblem.Apply();
	}

	public void GenerateEmblemById(string emblemId, EmblemGeneratorRes onComplete)
	{
			requestCount++;
			SetEnable();
			this.onComplete = onComplete;
			
			LoadEmblem(emblemId);
	}

	public void GenerateEmblemByJSON(string emblemJSON, EmblemGeneratorRes onComplete)
	{
			requestCount++;
			SetEnable();
			this.onComplete = onComplete;
			
			// Unlike the id path, the definition loads synchronously here, so the frame wait
			// starts at once.
			LoadFromJSON(emblemJSON);
			startFrame = Time.frameCount;
			state = State.GENERATE_FULL_VERSION;
	}

	public void SetEnable()
	{
			renderCamera.enabled = true;
			canvasGO.SetActive(true);
	}

	public void SetDisable()
	{
			renderCamera.enabled = false;
			canvasGO.SetActive(false);
	}

	public string GetCurrentDefinitionJson()
	{
			string json = JsonUtility.ToJson(currentDataDefinition);
			return json;
	}
	
	public string GetCurrentEmblemId()
	{
			return currentDataDefinition.eid;
	}

}
