/*
 * A toggle for one formation. It starts on when formationIndex equals the user's current team
 * index, and it reports formationIndex through OnFormationSelected only when switched on, not when
 * switched off.
 */
using UnityEngine;
using UnityEngine.UI;

public class FormationToggle : MonoBehaviour {
    public int formationIndex;

    public FormationSelected OnFormationSelected;
    public delegate void FormationSelected(int formationIndex);

    public void Start() {
        Toggle toggle = GetComponent<Toggle>();
        toggle.isOn = formationIndex == Singleton<UserDataManager>.Instance.UserData.currrentTeamIndex;
        toggle.onValueChanged.AddListener(OnValueChanged);
    }

    void OnValueChanged(bool value) {
        if (value && OnFormationSelected != null) {
            OnFormationSelected(formationIndex);
        }
    }
}
