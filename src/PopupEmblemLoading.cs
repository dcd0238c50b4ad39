/// <summary>
/// "Loading" popup of the emblem editor's developer mode, shown while a server request is out.
/// </summary>
public class PopupEmblemLoading : MonoBehaviorSingleton<PopupEmblemLoading>
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
