/*
 * Serializable formation slot holding a position scaled by half the field's width and length, plus
 * a facing angle, converted to world space per team side. Team2 negates both half extents,
 * mirroring the slot through the field centre.
 */
using System;
using UnityEngine;

[Serializable]
public struct FieldPlayerPosition {
    public Vector2 fieldPosition;
    public float rotation;

    public void Init() {
        
    }

    public Vector3 GetWorldPositionEditor(Field field, TeamSide teamSide) {
        float width = field.width * 0.5f;
        float length = field.length * 0.5f;
        
        if (teamSide == TeamSide.Team2) {
            width = -width;
            length = -length;
        }
        
        Vector3 offset = field.transform.position;
        // Example: width 40, Team1 and fieldPosition.x 0.5 give 20 × 0.5 × -1, an x offset of -10.
        offset += Vector3.right * (width * fieldPosition.x*-1);
        // Unlike GetWorldPosition, this z term is not negated, so for the same slot and side the
        // two methods give opposite z offsets.
        offset += Vector3.forward * length * fieldPosition.y;
        return offset;
    }

    public Vector3 GetWorldPosition(TeamSide teamSide) {
        Field field = Field.Instance;
        float width = field.width * 0.5f;
        float length = field.length * 0.5f;
        
        if (teamSide == TeamSide.Team2) {
            width = -width;
            length = -length;
        }
        
        Vector3 offset = field.transform.position;
        offset += Vector3.right * width * fieldPosition.x*-1;
        offset += Vector3.forward * length * fieldPosition.y*-1;
        return offset;
    }

    public float GetWorldRotation(TeamSide teamSide) {
        Field field = Field.Instance;
        float thisRotation = rotation;

        // Team1 faces the stored angle plus 180 degrees; Team2 uses it unchanged.
        if (teamSide == TeamSide.Team1) {
            thisRotation += 180;
        }

        return thisRotation;
    }

}
