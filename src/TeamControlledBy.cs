/*
 * Who drives a team, with Human as the 0 default.
 */
using ParadoxNotion;
using ParadoxNotion.Serialization;
using NodeCanvas.Framework;
using UnityEngine;

public enum TeamControlledBy
{
    Human,
    CPU
}
