/*
 * Singleton holding the configured formations: Initialize runs each formation's Init, and
 * GetFormation returns the first with a matching alignType or null, which callers must handle.
 */
using UnityEngine;

public class FormationManager : MonoBehaviorSingleton<FormationManager> {
    public Formation[] formations;

    protected override void Initialize() {
        for (int i = 0; i < formations.Length; i++) {
            formations[i].Init();
        }
    }

    public Formation GetFormation(AlignmentType at) {
        for (int i = 0; i < formations.Length; i++) {
            if (formations[i].alignType == at) {
                return formations[i];
            }
        }
        
        return null;
    }

}
