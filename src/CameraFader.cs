using UnityEngine;

/// <summary>
/// Se encarga de hacer un fadeOut(negro que invade la pantalla), y un "fadeIn". Se dispara mediante el metodo ejecutar,
/// </summary>

//Used by the new Fx

/// <summary>
/// Draws fadeOutTexture over the whole screen at the current alpha, where 1 is fully covered.
/// FadeOut raises alpha to 1, and FadeIn lowers it to 0.
/// </summary>
public class CameraFader : MonoBehaviorSingleton<CameraFader> {

	public Texture2D fadeOutTexture;        // textura que cmo efecto de setear el alpha a 0 o 1.
	public float fadeTargetTime = 1.0F;        // velocidad del efecto de cambio.
    public float alpha = 0.0F;                 // Valor del alpha actual, con maximo 1 y minimo 0.
	private int fadeDir = 0;                // direccion del efecto en base a un delta
    private fadeCompleted cb = null;		// referncia a un metodo (callback), para ser destaparo cuando se termine de ejecutar el fade de la cámara.

    /// <summary>
    /// About 30 frames after Initialize, alpha is forced to 0 and any running fade stops. A fade
    /// started in those frames never calls its callback.
    /// </summary>
    bool mustInit = true;
    int lastFrameCount = 0;

    protected override void Initialize()
	{
        mustInit = true;
        lastFrameCount = Time.frameCount;
    }
    
    void OnGUI()
	{
		if (alpha > 0)
		{
			// Only the alpha changes; the existing GUI colour tint is kept.
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			GUI.depth = -1000;        // Depth -1000 so that the fade texture is drawn on top of the rest of the GUI
			// Se pinta la textura del fade sobre la pantalla
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
		}
	}

    private void Update()
	{
        if (mustInit && Time.frameCount - lastFrameCount >= 30)
        {
            SetAlpha(0);
            mustInit = false;
        }
        
		if (fadeDir != 0)
		{
            //Resta o suma el delta-time a la transparencia de la imagen. Cuando alcanza 1 o 0 se queda estatico
            alpha += fadeDir * Time.unscaledDeltaTime / fadeTargetTime;
			alpha = Mathf.Clamp01(alpha);      
			// Cuando se dispara el fadeout y el alpha ya es 0 se sabe q ya se ejecuto todo y manda de mensaje la callback
			if ((fadeDir == 1 && alpha >= 1.0f) || (fadeDir == -1 && alpha <= 0.0f))
			{
				// This is cleared before the callback, so the callback can start a new fade
				// without it being cancelled.
				fadeDir = 0;
				if (cb != null)
                cb();
            }
		}
	}

	/// <summary>
	/// recibe un parametr time para que termine el efecto y una referencia a un metodo.
	/// cb es nula, pero si se manda un metodo se ejecuta en el metodo Upadate y se "envia" como mensaje.
	/// </summary>
	public void FadeIn(float time = 1.0f, fadeCompleted cb = null)
	{
		fadeTargetTime = time;
		this.cb = cb;
		fadeDir = -1;
		// Always starts from full black, whatever the current alpha.
		alpha = 1;
	    
    }

	/// <summary>
	/// recibe un parametr time para que termine el efecto y una referencia a un metodo.
	/// cb es nula, pero si se manda un metodo se ejecuta en el metodo Upadate y se "envia" como mensaje.
	/// </summary>
	public void FadeOut(float time = 1.0f, fadeCompleted cb = null)
	{
		fadeTargetTime = time;
		this.cb = cb;
		fadeDir = 1;
		alpha = 0;
	    
    }

    /// <summary>
    /// Seteo instantaneo sin efecto de fade. Se recibe un valor de alpha de 0 , para dejar la transparencia.
    /// </summary>
    /// <param name="alphaValue"></param>
    public void SetAlpha(float alphaValue)
	{
		alpha = alphaValue;
		fadeDir = 0;        
	}

	public float GetAlpha()
	{
		return alpha;
	}

	/// <summary>
	/// Between 0.1 and 0.9, both IsFadeOut and IsFadeIn return false.
	/// </summary>
	public bool IsFadeOut()
	{
		return (alpha > 0.9f);
	}

	public bool IsFadeIn()
	{
		return (alpha < 0.1f);
	}
}
