/*
 * Serializable formation for one alignment type holding sets of starting positions. Init forwards
 * to each set's Init, and GetStartingFormation returns the first set whose startingType matches,
 * or null when none does.
 */
using System;
using UnityEngine;

[Serializable]
public class Formation {
    public AlignmentType alignType;
    public FormationPlayerStartingPositions[] startingPositions;

    public void Init() {
        for (int i = 0; i < startingPositions.Length; i++) {
            startingPositions[i].Init();
        }
    }

    public FormationPlayerStartingPositions GetStartingFormation(FormationStartingPositionType startingType) {
        for (int i = 0; i < startingPositions.Length; i++) {
            if (startingPositions[i].startingType == startingType) {
                return startingPositions[i];
            }
        }

        return null;
    }
}
