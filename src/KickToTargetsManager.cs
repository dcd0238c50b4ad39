/*
 * Runs a kick-at-targets minigame round by round. StartRound hides all three targets, picks a
 * random height and, by the stored difficulty, one target size, places that target at a random x
 * inside the goal width and raises it through animator triggers. When HitTarget is called, the
 * ball's x/y distance from the target centre becomes a 0–1 factor that sets the score, prize and
 * XP between the entry's max and min values. Later hits are ignored until the next StartRound.
 * Update floats the prize or points label over the target for about a second. SetMiniGame must run
 * before StartRound, since rounds read difficulty and reward ranges from the stored entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cinemachine;

public class KickToTargetsManager : MonoBehaviorSingleton<KickToTargetsManager>
{
    /// <summary>
    /// Per target size, a hit at this distance or farther from the centre earns only the minimum
    /// rewards. Smaller targets reach that distance sooner.
    /// </summary>
    private const float MaxDistanceBig = 1.2f;
    private const float MaxDistanceMed = 1.0f;
    private const float MaxDistanceSmall = 0.75f;

    [Header("Parameters")]
    public float spawnSize = 5.0f;

    [Space(8)]
    [Header("References")]
    public Transform spawnPoint;
    public Transform refPoint;
    public Transform targetBig;
    public Transform targetMedium;
    public Transform targetSmall;
    public GameObject targetsParent;
    public RectTransform prizePanel;
    public Image itemIcon;
    public TextMeshProUGUI itemText;
    public Sprite gemIcon;
    public Sprite skullyIcon;

    /// <summary>
    /// Supplies difficulty, time limit and every max/min range used for score, skullies, gems and
    /// XP. Set by SetMiniGame and read by StartRound and HitTarget.
    /// </summary>
    private MiniGamesEntry miniGame;
    private TargetType currentTargetType;
    private float minXPos;
    private float maxXPos;
    /// <summary>
    /// Random x chosen in ShowStatic. LateUpdate writes it back every frame.
    /// </summary>
    private float xPos;
    private Transform curTransform;
    private Animator currentTarget;
    private GameObject hitFXPrefab;
    private GameObject currentEffect;
    private TargetYPos yPosType;
    /// <summary>
    /// State for the floating prize label. accumTime runs from 0 to just over 1 second while
    /// animatingItem is set.
    /// </summary>
    bool animatingItem;
    float accumTime;
    Vector3 screenStartPos;

    /// <summary>
    /// Gems granted since SetMiniGame. They are held at or below miniGame.totalMaxGems across every
    /// round.
    /// </summary>
    int totalGems;
    /// <summary>
    /// Set after a hit is handled so one round pays out once. StartRound clears it.
    /// </summary>
    bool ignoreHits;

    bool triggerDing;

    void Start()
    {
        // Loaded once here. Each handled hit instantiates a copy.
        hitFXPrefab = Resources.Load<GameObject>("Particles/CFXM4_Explosion_Quick");

        animatingItem = false;

        // Hides the scoreboard while paused and shows it on resume. OnDestroy removes both
        // listeners only when IsAvailable returns true.
        GameEventDispatcher.Instance.AddListener("EvnPauseEnter", OnPauseEnter);
        GameEventDispatcher.Instance.AddListener("EvnPauseExit", OnPauseExit);
    }

    void OnDestroy()
    {
        base.OnDestroy();

        if (GameEventDispatcher.IsAvailable())
        {
            GameEventDispatcher.Instance.RemoveListener("EvnPauseEnter", OnPauseEnter);
            GameEventDispatcher.Instance.RemoveListener("EvnPauseExit", OnPauseExit);
        }
    }

    private void OnPauseEnter(object sender, GameEvent e)
    {
        MiniGameScoreboard.Instance.Hide();
    }

    private void OnPauseExit(object sender, GameEvent e)
    {
        MiniGameScoreboard.Instance.Show();
    }

	public void SetMiniGame(MiniGamesEntry mg)
    {
        miniGame = mg;

        // StartRound never resets this tally, so the gem cap spans every round of this minigame.
        totalGems = 0;

        MiniGameScoreboard.Instance.SetTotalTime(miniGame.totalTimeInSecs);
    }

    public void StartRound()
    {
        MiniGameScoreboard.Instance.StartTimer();

        ignoreHits = false;

        AudioManager.Instance.PlaySound(SoundsNames.SND_WHISTLE_SHORT);

        // All three targets are hidden first so only the target chosen for this round is visible.
        targetSmall.gameObject.SetActive(false);
        targetMedium.gameObject.SetActive(false);
        targetBig.gameObject.SetActive(false);

        // The spawn range runs from -width/2 to width/2, e.g. a goal width of 7 gives x between
        // -3.5 and 3.5.
        minXPos = Field.Instance.GetGoalWidth() / -2;
        maxXPos = Field.Instance.GetGoalWidth() / 2;

        // Removes the previous hit effect so at most one explosion from this manager remains when
        // a round starts.
        if (currentEffect != null)
            DestroyImmediate(currentEffect);

        // Integer Random.Range excludes its max, so this yields 0, 1 or 2, cast to a TargetYPos.
        TargetYPos yPos = (TargetYPos)UnityEngine.Random.Range(0, 3);

        // Easy always shows Big. NotSoEasy picks Medium or Big at even odds. Medium picks Small
        // below 0.33, Medium below 0.66 and Big otherwise. Any other difficulty raises no target
        // and leaves the previous target fields as they were.
        if (miniGame.difficulty == MiniGameDifficulty.Easy)
        {
            ShowStatic(TargetType.Big, yPos);
        }
        else if (miniGame.difficulty == MiniGameDifficulty.NotSoEasy)
        {
            if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f)
            {
                ShowStatic(TargetType.Medium, yPos);
            }
            else
            {
                ShowStatic(TargetType.Big, yPos);
            }
        }
        else if (miniGame.difficulty == MiniGameDifficulty.Medium)
        {
            float val = UnityEngine.Random.Range(0.0f, 1.0f);

            if (val < 0.33f)
                ShowStatic(TargetType.Small, yPos);
            else if (val < 0.66f)
                ShowStatic(TargetType.Medium, yPos);
            else
                ShowStatic(TargetType.Big, yPos);
        }
    }

    /// <summary>
    /// Records the chosen size, height, animator and transform for HitTarget and LateUpdate, then
    /// activates and places the target and fires the raise trigger for the height. Any size other
    /// than Small or Medium falls through to Big.
    /// </summary>
    private void ShowStatic(TargetType targetType, TargetYPos yPosType)
    {
        currentTargetType = targetType;
        this.yPosType = yPosType;

        switch (targetType)
        {
            case TargetType.Small:
                targetSmall.gameObject.SetActive(true);
                currentTarget = targetSmall.GetComponent<Animator>();
                curTransform = targetSmall;
                break;

            case TargetType.Medium:
                targetMedium.gameObject.SetActive(true);
                currentTarget = targetMedium.GetComponent<Animator>();
                curTransform = targetMedium;
                break;

            default:
                targetBig.gameObject.SetActive(true);
                currentTarget = targetBig.GetComponent<Animator>();
                curTransform = targetBig;
                break;
        }

        xPos = UnityEngine.Random.Range(minXPos, maxXPos);

        curTransform.position = new Vector3(xPos, curTransform.position.y, curTransform.position.z);

        curTransform.localRotation = Quaternion.identity;

        switch (yPosType)
        {
            case TargetYPos.Low:
                currentTarget.SetTrigger("raiseLow");
                break;

            case TargetYPos.Med:
                currentTarget.SetTrigger("raiseMed");
                break;

            case TargetYPos.High:
                currentTarget.SetTrigger("raiseHigh");
                break;
        }

        // The target's TargetTrigger is reset each time the target is raised.
        curTransform.GetComponent<TargetTrigger>().Reset();

        AudioManager.Instance.PlaySound("targetRaise");
    }

    void Update()
    {
        //// DEBUG
        if (Input.GetKeyDown(KeyCode.Q))
        {
            MiniGameScoreboard.Instance.SetTotalTime(1.0f);
        }

        // The label rises 100 UI units per second and its icon and text fade from alpha 1 to 0.
        // For example, at 0.5 s it is 50 units up at half alpha. Past 1 s it is hidden.
        if (animatingItem)
        {
            accumTime += Time.deltaTime;

            prizePanel.anchoredPosition = new Vector2(screenStartPos.x, screenStartPos.y + (accumTime * 100.0f));

            itemIcon.color = new Color(1, 1, 1, 1 - accumTime);
            itemText.color = new Color(1, 1, 1, 1 - accumTime);

            if (accumTime > 1.0f)
            {
                animatingItem = false;
                prizePanel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// LateUpdate runs after animation, so rewriting x here keeps the target at its random position
    /// whatever the animation writes to x.
    /// </summary>
    void LateUpdate()
    {
        if (curTransform != null)
            curTransform.position = new Vector3(xPos, curTransform.position.y, curTransform.position.z);
    }

    /// <summary>
    /// Plays the hit trigger for the raised height, spawns an effect, scores by accuracy, then
    /// either pays a prize plus XP or, during an event challenge, only shows the points.
    /// </summary>
    public void HitTarget()
    {
        if (ignoreHits) return;

        AudioManager.Instance.PlaySound("targetHit");

        switch (yPosType)
        {
            case TargetYPos.Low:
                currentTarget.SetTrigger("hitLow");
                break;

            case TargetYPos.Med:
                currentTarget.SetTrigger("hitMed");
                break;

            case TargetYPos.High:
                currentTarget.SetTrigger("hitHigh");
                break;
        }

        currentEffect = Instantiate(hitFXPrefab);
        currentEffect.transform.SetParent(targetsParent.transform);
        // The effect sits 0.5 units along z from the target.
        currentEffect.transform.position = curTransform.position + new Vector3(0, 0, 0.5f);

        // Distance uses only x and y, so depth between ball and target does not affect accuracy.
        float distance = Mathf.Sqrt(Mathf.Pow(Ball.Instance.Position.x - currentTarget.transform.position.x, 2) + Mathf.Pow(Ball.Instance.Position.y - currentTarget.transform.position.y, 2));

        float factor = 0;

        // A factor of 0 means dead centre and 1 means at or beyond the size's limit. For example,
        // distance 0.4 gives 0.4/1.0 = 0.4 on Medium and 0.4/0.75 ≈ 0.53 on Small.
        if (currentTargetType == TargetType.Big)
        {
            factor = Mathf.Clamp(distance / MaxDistanceBig, 0.0f, 1.0f);
        }
        else if (currentTargetType == TargetType.Medium)
        {
            factor = Mathf.Clamp(distance / MaxDistanceMed, 0.0f, 1.0f);
        }
        else
        {
            factor = Mathf.Clamp(distance / MaxDistanceSmall, 0.0f, 1.0f);
        }

        // Interpolates from max down to min, rounds, and floors at 1. For example, max 100, min 10
        // and factor 0.4 give 100 − 90×0.4 = 64.
        int score = Mathf.Max(1, (int)Mathf.Round(Mathf.Lerp((float)miniGame.maxScorePerHit, (float)miniGame.minScorePerHit, factor)));

        //// Update scoreboard.
        MiniGameScoreboard.Instance.AddScore(score);

        // Outside an event challenge a hit pays skullies or gems plus XP. Inside one only the
        // score label is shown.
        if (!EventChallengeManager.Instance.isPlaying)
        {
            //// Decide if skullies or gems.
            float val = UnityEngine.Random.Range(0.0f, 1.0f);

            // Once the gem cap is reached, skullies are paid whatever the random draw.
            if (val < miniGame.skulliesProb || totalGems >= miniGame.totalMaxGems)
            {
                // Skullies
                AudioManager.Instance.PlaySound("miniPrizeDing");

                // Uses Ceil rather than Round, so 2.1 becomes 3.
                int skullies = Mathf.Max(1, (int)Mathf.Ceil(Mathf.Lerp((float)miniGame.maxSkullies, (float)miniGame.minSkullies, factor)));

                ShowPrize(PrizeItemType.SKULLIES, skullies);

                MiniGameScoreboard.Instance.AddSkulliesAmount(skullies, false);
            }
            else
            {
                // Gems
                AudioManager.Instance.PlaySound("miniPrizeDong");

                int gems = Mathf.Max(1, (int)Mathf.Round(Mathf.Lerp((float)miniGame.maxGems, (float)miniGame.minGems, factor)));

                // Trims the last payout to land exactly on the cap. For example, cap 10, total 8
                // and a roll of 5 pay 2. This branch runs only while the total is under the cap,
                // so the trimmed amount is at least 1.
                if (totalGems + gems > miniGame.totalMaxGems)
                {
                    gems = miniGame.totalMaxGems - totalGems;
                }

                totalGems += gems;

                ShowPrize(PrizeItemType.GEMS, gems);

                MiniGameScoreboard.Instance.AddGemsAmount(gems, false);
            }

            // XP
            int xp = Mathf.Max(1, (int)Mathf.Round(Mathf.Lerp((float)miniGame.maxXP, (float)miniGame.minXP, factor)));
            // XP uses the same accuracy factor and is paid on every rewarded hit, whichever
            // currency was chosen.
            MiniGameScoreboard.Instance.AddXPAmount(xp, true);
        }
        else
        {
            ShowPoints(score);
        }

        // Locks out further hits until StartRound clears the flag.
        ignoreHits = true;
    }

    /// <summary>
    /// Shows the icon for the item at its sprite's native rect size with a "+amount" text, anchors
    /// the panel at the target's screen point and restarts the float-up in Update.
    /// </summary>
    void ShowPrize(PrizeItemType item, int amount)
    {
        itemIcon.enabled = true;

        if (item == PrizeItemType.SKULLIES)
        {
            itemIcon.sprite = skullyIcon;
            itemIcon.rectTransform.sizeDelta = new Vector2(skullyIcon.rect.width, skullyIcon.rect.height);
        }
        else if (item == PrizeItemType.GEMS)
        {
            itemIcon.sprite = gemIcon;
            itemIcon.rectTransform.sizeDelta = new Vector2(gemIcon.rect.width, gemIcon.rect.height);
        }

        itemText.text = string.Format("+{0}", amount);

        // The panel starts at the target's projected screen position.
        screenStartPos = GameCamera.Instance.GetCamera().WorldToScreenPoint(currentTarget.transform.position);
        prizePanel.anchoredPosition = new Vector2(screenStartPos.x, screenStartPos.y);

        prizePanel.gameObject.SetActive(true);

        accumTime = 0;
        animatingItem = true;
    }

    /// <summary>
    /// Same float-up label with the icon hidden. It is used during event challenges to show the
    /// score.
    /// </summary>
    void ShowPoints(int amount)
    {
        itemIcon.enabled = false;

        itemText.text = string.Format("+{0}", amount);

        screenStartPos = GameCamera.Instance.GetCamera().WorldToScreenPoint(currentTarget.transform.position);
        prizePanel.anchoredPosition = new Vector2(screenStartPos.x, screenStartPos.y);

        prizePanel.gameObject.SetActive(true);

        accumTime = 0;
        animatingItem = true;
    }
}
