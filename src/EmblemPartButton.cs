/*
 * Picker button holding a label entry id; a click passes that id to onClickCallback if one is set,
 * and SetButtonEnabled shows blockerImage while the button is not interactable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EmblemPartButton : MonoBehaviour
{
    public RawImage rawImage;
    public Button button;
    public GameObject blockerImage;

    public Action<string> onClickCallback;

    private string entryId;

    public string EntryId { get { return entryId; } }

    // Start is called before the first frame update
    void Start()
    {
        button.onClick.AddListener(OnClick);
    }

    public void SetEntryId(string id)
    {
        entryId = id;
    }

    private void OnClick()
    {
        if(onClickCallback != null)
        {
            onClickCallback(entryId);
        }
    }

    public void SetButtonEnabled(bool value)
    {
        button.interactable = value;
        blockerImage.SetActive(!value);
    }
}
