/*
 * Status bar methods whose bodies are empty, so calls have no effect.
 */
using Prime31;
using UnityEngine;

public static class StatusBarManager
{
    public static void Show(bool isShow) { }
    public static void BarStyle(int style) { }
    public static void BarAnim(int anim) { }
}
