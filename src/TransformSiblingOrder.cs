/*
 * A UI transform paired with a sibling index.
 */
using UnityEngine;

public struct TransformSiblingOrder
{
    public RectTransform transform;
    public int siblingIndex;
}
