/*
 * TopBarCounter whose shown amount is userData.softCurrency.
 */
using UnityEngine;

public class SkulliesCounter : TopBarCounter
{
    protected override int GetRealValue()
    {
        return userData.softCurrency;
    }
}
