using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings' gift console: the code typed in its field is redeemed at the server, and the
/// prizes it holds are given and shown; an empty or refused code is answered in the popup's text.
/// </summary>
public class GiftConsolePopUp : LordUIMsgBox
{
    public InputField codeInput;

    /// <summary>
    /// UI callback of the redeem button.
    /// </summary>
    public void RedeemCode()
    {
        string code = codeInput.text.Trim();
        if (string.IsNullOrEmpty(code))
        {
            TextField.text = LordUILocalization.Instance.GetText("GiftConsole", "EmptyCode", "Type a gift code");
            return;
        }
        MonoBehaviorSingleton<BlackLord>.Instance.RedeemGiftCode(code, OnCodeRedeemed);
    }

    void OnCodeRedeemed(bool res, PrizePacketDefinition prizePacket)
    {
        if (!res || prizePacket == null || prizePacket.content == null)
        {
            TextField.text = LordUILocalization.Instance.GetText("GiftConsole", "InvalidCode", "This code is not valid");
            return;
        }
        codeInput.text = string.Empty;
        Close(MsgBoxResult.Yes);
        foreach (Prize prize in prizePacket.content)
        {
            Singleton<RewardsDataManager>.Instance.AddReward(prize.type, prize.id, prize.amount);
            Singleton<RewardsViewManager>.Instance.ShowPrizeScreen(RewardType.GIFT_CODE, prize.type, prize.id, prize.amount);
        }
    }
}
