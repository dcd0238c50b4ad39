/*
 * A pooled button row that shows a player's name and, on click, hands its PlayerDataProps to the
 * callback given in Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerListElement : MonoBehaviour {

    private Text idText;
    private Button replaceButton;

    PlayerDataProps playerData;
    

    public event System.Action<PlayerDataProps> OnClickCallback;

    private void Awake() {
        idText = GetComponentInChildren<Text>();
        replaceButton = GetComponent<Button>();
    }

    public void Init(PlayerDataProps playerData, System.Action<PlayerDataProps> callback = null) {
        idText.text = playerData.GetName();
        this.playerData = playerData;
        OnClickCallback = callback;

        // Removing the listener first keeps a reused row from gaining a second one, so each click
        // calls back once.
        replaceButton.onClick.RemoveListener(OnClickButton);
        replaceButton.onClick.AddListener(OnClickButton);
    }

    void OnClickButton() {
        if (OnClickCallback != null)
            OnClickCallback(playerData);
    }
}
