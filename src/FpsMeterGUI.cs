/*
 * Exposes a frame count that only subclasses can set, plus an editable frequency that starts at
 * 0.5.
 */
using UnityEngine;

public class FpsMeterGUI : MonoBehaviour 
{
	public int FramesPerSec { get; protected set; }
	public float frequency = 0.5f;	
}
