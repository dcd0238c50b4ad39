/// <summary>
/// "Loading" popup of the developer editors, shown while a server request is out.
/// </summary>
public class PopupLoading : MonoBehaviorSingleton<PopupLoading>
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
