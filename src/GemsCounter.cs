/*
 * TopBarCounter whose shown amount is userData.hardCurrency.
 */
using UnityEngine;

public class GemsCounter : TopBarCounter
{
    protected override int GetRealValue()
    {
        return userData.hardCurrency;
    }
}
