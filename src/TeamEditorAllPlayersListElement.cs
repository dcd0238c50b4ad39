/*
 * One row of the all-players list: clicking it asks TeamEditorPlayerList to replace a player with
 * this row's id, then hides the list, which destroys this row.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamEditorAllPlayersListElement : MonoBehaviour
{
    public Text idText;
    public Button button;

    private string id;

    // Start is called before the first frame update
    void Start()
    {
        button.onClick.AddListener(OnReplaceButton);
    }

    public void Init(string id)
    {
        this.id = id;
        idText.text = id;
    }

    void OnReplaceButton()
    {
        TeamEditorPlayerList.Instance.ReplacePLayer(id);
        TeamEditorAllPlayersList.Instance.Hide();
    }
}
