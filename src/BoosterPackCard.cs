using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card of an opened booster pack: a player or another reward (currency, item) with its
/// amount. Revealed face up one at a time, it then leaves for its place in the summary.
/// </summary>
public class BoosterPackCard : Card
{
    const float OUTRO_TIME = 0.3f;

    public GameObject cardBack;
    public GameObject otherFront;
    public Image otherImage;
    public LordUITextMeshPro otherAmountText;

    public Action outroCallback;

    Transform summaryPoint;

    public override void InitWithPlayer(PlayerDataProps playerDataProps, bool loadPortrait = true, bool ignoreOwnership = false, bool showLevel = false)
    {
        base.InitWithPlayer(playerDataProps, loadPortrait, ignoreOwnership, showLevel);
        SetFaces(false, true);
    }

    public void InitWithOther(int amountOrId, PrizeItemType prizeItemType)
    {
        playerData = null;
        string id = amountOrId.ToString();
        otherImage.sprite = Singleton<RewardsViewManager>.Instance.GetRewardIcon(prizeItemType, id);
        otherAmountText.SetTags(Singleton<RewardsViewManager>.Instance.GetPrizeDescription(prizeItemType, id));
        SetFaces(false, false);
    }

    void SetFaces(bool revealed, bool isPlayer)
    {
        cardBack.SetActive(!revealed);
        cardFront.SetActive(revealed && isPlayer);
        otherFront.SetActive(revealed && !isPlayer);
    }

    /// <summary>
    /// Turns the card face up after delay; skipped reveals go straight to the summary point.
    /// </summary>
    public void RevealCard(Transform summaryPoint, float delay, bool tenCardsPack, bool firstCard, bool skipped)
    {
        this.summaryPoint = summaryPoint;
        outroCallback = null;
        StartCoroutine(Reveal(delay, skipped));
    }

    IEnumerator Reveal(float delay, bool skipped)
    {
        yield return new WaitForSeconds(delay);
        SetFaces(true, playerData != null);
        if (skipped)
            MoveToSummary();
    }

    public void PlayOutroTransition()
    {
        StartCoroutine(Outro());
    }

    IEnumerator Outro()
    {
        yield return new WaitForSeconds(OUTRO_TIME);
        MoveToSummary();
        if (outroCallback != null)
        {
            Action callback = outroCallback;
            outroCallback = null;
            callback();
        }
    }

    void MoveToSummary()
    {
        if (summaryPoint == null)
            return;
        transform.position = summaryPoint.position;
        transform.localScale = summaryPoint.localScale;
    }

    public void SetUpForSummary()
    {
        SetFaces(true, playerData != null);
        MoveToSummary();
    }
}
