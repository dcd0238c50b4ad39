/*
 * Holds startup gift data from JSON. Each entry keeps its gifts as a JSON string, and
 * DeserializeGifts turns that string into Prize objects once the outer object is filled.
 */
using Prime31;
using UnityEngine;

public class StartupGiftsResponse
{
    public StartupGiftInfo[] startupGiftsInfo;

    public void DeserializeGifts()
    {
        for (int i = 0; i < startupGiftsInfo.Length; i++)
        {
            startupGiftsInfo[i].DeserializeGifts();
        }
    }
}

[System.Serializable]
public class StartupGiftInfo
{
    public long id;
    public string msg;
    public bool read;
    public string giftStrings;

    public Prize[] gifts;

    public void DeserializeGifts()
    {
        // giftStrings must be a JSON object with a "content" array, because JsonUtility cannot
        // parse a bare top-level array.
        PrizeArrayContainer prizeArray = JsonUtility.FromJson<PrizeArrayContainer>(giftStrings);
        gifts = prizeArray.content;
        Debug.Log("TRYING TO PARSE: " + msg);
    }
}

[System.Serializable]
public class PrizeArrayContainer
{
    public Prize[] content;
}
