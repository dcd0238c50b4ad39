/*
 * A labelled button for one emblem id; a click reports the id through OnSelected and does nothing
 * when no handler is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamEditorEmblemListElement : MonoBehaviour
{
    public Button button;
    public Text text;
    public RawImage rawImage;
    public string emblemId;

    public delegate void Callback(string id);

    public Callback OnSelected;

    public void Init(string id)
    {
        text.text = id;
        emblemId = id;

        // Each Init call adds another listener, so a second Init makes one click report twice.
        button.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        if (OnSelected != null)
        {
            OnSelected.Invoke(emblemId);
        }
    }
}
