/*
 * Materials a post can be made of, with None as the 0 default.
 */
using UnityEngine;

public enum PostMaterial
{
    None,
    Wood,
    Metal,
    Net,
    ForceField
}
