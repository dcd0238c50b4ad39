using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Developer popup listing the emblems on the server; picking one loads it into the editor.
/// </summary>
public class PopupEmblemList : MonoBehaviorSingleton<PopupEmblemList>
{
    public Transform content;
    public GameObject elementPrefab;
    public Button closeButton;

    protected override void Initialize()
    {
        closeButton.onClick.AddListener(Hide);
    }

    public void Show(EmblemDefShortList emblemDefList)
    {
        gameObject.SetActive(true);

        // The list is rebuilt on every show, so it follows the server's current list.
        foreach (Transform t in content)
        {
            Destroy(t.gameObject);
        }

        for (int i = 0; i < emblemDefList.plist.Count; i++)
        {
            GameObject go = Instantiate(elementPrefab, content);
            TeamEditorEmblemListElement element = go.GetComponent<TeamEditorEmblemListElement>();
            element.Init(emblemDefList.plist[i].eid);
            element.OnSelected = OnEmblemSelected;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnEmblemSelected(string emblemId)
    {
        Hide();
        EmblemEditor.Instance.LoadEmblem(emblemId);
    }
}
