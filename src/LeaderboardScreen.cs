/*
 * Shows a leaderboard fetched from GameServer as pooled rows keyed by socialId, with prev, next
 * and page-dot controls. InitCommon first requests up to RanksCountToDownload rows only to learn
 * the total. OnInitialize caps that total and calls RetrieveLeaderboards, whose response is stored
 * by OnGetUserInfo and drawn by RefreshItems. The paging state fromRank, toRank and currentPage is
 * moved by the buttons and by GoPage. Update shows prev and next based on currentPage and
 * pagesCount, and only once EmblemCache reports the emblems as generated.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class LeaderboardScreen : LordUIScreen
{
    public const string GUIName = "LeaderboardScreen";
    /// <summary>
    /// RanksCount is the number of rows per page; RanksCountToDownload caps how many rows are
    /// fetched.
    /// </summary>
    public int RanksCount = 10;
    public int RanksCountToDownload = 20;
    public GameObject Content;

    public LordUITab GlobalTab;
    public LordUITab FriendsTab;
    public LordUITab LeaderboardTab;
    public LordUITab HistoryTab;
    public GameObject LeaderboardPanel;
    public GameObject HistoryPanel;
    public GameObject LoadingIcon;

    public LordUIButton PrevBtn;
    public LordUIButton NextBtn;
    public GameObject[] Dots;

    /// <summary>
    /// fromRank is the first row index. toRank is passed as the second GetLeaderboard argument and
    /// is clipped as a row count while paging.
    /// </summary>
    int fromRank, toRank;
    int totalPositions;
    int currentPage;
    int pagesCount;

    UserInfo[] userInfo;

    /// <summary>
    /// Keyed by socialId, so entries with the same id share one row.
    /// </summary>
    Dictionary<string, LeaderboardItem> items = new Dictionary<string, LeaderboardItem>();

    protected override void InitCommon()
    {
        GlobalTab.OnShowCallback += OnShowCallback;
        FriendsTab.OnShowCallback += OnShowCallback;
        HistoryTab.OnShowCallback += OnShowLeaderboardHistoryCallback;
        LeaderboardTab.OnShowCallback += OnShowLeaderboardHistoryCallback;

        PrevBtn.onClick.AddListener(OnPrevClick);
        NextBtn.onClick.AddListener(OnNextClick);

        // Preset before the size request finishes; OnInitialize overwrites these.
        fromRank = 0;
        toRank = RanksCountToDownload;

        LoadingIcon.SetActive(true);

        for (int i = 0; i < Dots.Length; ++i)
        {
            Dots[i].GetComponent<PageDot>().screen = this;
        }
        ClearDots();

        // This first request is used only to count the rows returned.
        MonoBehaviorSingleton<GameServer>.Instance.GetLeaderboard(0, RanksCountToDownload, OnGetLeaderboardSize);
    }

    /// <summary>
    /// The first rows downloaded give the total; the local user (never signed in) has no position.
    /// </summary>
    void OnGetLeaderboardSize(bool res, UserInfoResponse userInfoRes)
    {
        // Succeeds only when the response and its list are all present. The number of rows
        // returned becomes the total, or 0 on failure.
        bool ok = res && userInfoRes != null && userInfoRes.status == UserInfoStatus.Ok && userInfoRes.userList != null && userInfoRes.userList.ulist != null;
        OnInitialize(ok, ok ? userInfoRes.userList.ulist.Count : 0, -1);
    }

    void OnInitialize(bool res, int total, int position)
    {
        if (res)
        {
            // The total is capped at the download limit; 35 rows with a cap of 20 gives 20, and
            // toRank becomes 20 for the next request.
            totalPositions = Mathf.Min(total, RanksCountToDownload);
            fromRank = 0;
            currentPage = 0;
            toRank = totalPositions;
            RetrieveLeaderboards();
        }
        else
        {
            LoadingIcon.SetActive(false);
            string title = LordUILocalization.Instance.GetText(GUIName, "NoConnectionTitle", "Leaderboard");
            string message = LordUILocalization.Instance.GetText(GUIName, "NoConnectionMessage", "The leaderboard can't be reached now.");
            LordUIMsgBoxManager.Instance.ShowPopup("MessagePopup", message, title);
        }
    }

	public void GoPage(int page){
		// GoPage jumps to a page: page 2 with 10 rows per page gives fromRank 20. toRank is left
		// unchanged.
		fromRank = page * RanksCount;
		currentPage = page;
		RefreshItems();
	}

    /// <summary>
    /// With fromRank 10, 10 rows per page and a total of 20, this moves to fromRank 0 and toRank
    /// 10. At fromRank 0 both the offset and the page stay at 0.
    /// </summary>
    void OnPrevClick()
    {
        if (fromRank > 0)
            fromRank -= RanksCount;

        currentPage--;
        if (currentPage < 0) currentPage = 0;

        fromRank = Mathf.Max(0, fromRank);
        toRank = RanksCount;
        if (fromRank + toRank >= totalPositions)
        {
            toRank = totalPositions - fromRank;
        }

        RefreshItems();
    }

    /// <summary>
    /// The page number is clamped to the last dot, but fromRank is not. With a total of 15, going
    /// from 0 moves to fromRank 10 with toRank clipped to 5.
    /// </summary>
    void OnNextClick()
    {
        currentPage++;

        if (currentPage >= Dots.Length) currentPage = Dots.Length - 1;

        fromRank += RanksCount;
        toRank = RanksCount;
        if (fromRank + toRank >= totalPositions)
        {
            toRank = totalPositions - fromRank;
        }

        RefreshItems();
    }

    void OnShowCallback(LordUITab tab)
    {
        // The Global and Friends tabs both trigger the same full refetch.
        RetrieveLeaderboards();
    }

    void OnShowLeaderboardHistoryCallback(LordUITab tab)
    {
        // Only a tab whose IsActive is true swaps the history and leaderboard panels.
        if (tab == HistoryTab && tab.IsActive)
        {
            HistoryPanel.SetActive(true);
            LeaderboardPanel.SetActive(false);
        }
        else if (tab == LeaderboardTab && tab.IsActive)
        {
            HistoryPanel.SetActive(false);
            LeaderboardPanel.SetActive(true);
        }
    }

    public void RetrieveLeaderboards()
    {
        // Resets to the first page but keeps the current toRank as the request size. Existing rows
        // go back to the pool before the request.
        fromRank = 0;
		currentPage = 0;

        LoadingIcon.SetActive(true);

        Debug.Log("Retrieving Leaderboards");
        RecycleItems();

        MonoBehaviorSingleton<GameServer>.Instance.GetLeaderboard(fromRank, toRank, OnGetUserInfo);
    }

    void RecycleItems()
    {
        Debug.Log("RecycleItems");
        foreach (LeaderboardItem item in items.Values)
        {
            // Each row is unparented, keeping its local transform, before it returns to the pool.
            // The dictionary is then cleared so RefreshItems creates fresh rows.
            item.gameObject.transform.SetParent(null, false);
            item.GetComponent<PoolGameObject>().Return();
        }

        items.Clear();
    }

    protected override void OnAboutToBeHidden()
    {
        RecycleItems();
    }

    /// <summary>
    /// Makes or reuses a row for each stored entry and fills it. Entries with emblem JSON are
    /// collected into two parallel lists, so index i of socialIdList matches index i of dataList.
    /// </summary>
    void RefreshItems()
    {
        List<string> socialIdList = new List<string>();
        List<string> dataList = new List<string>();
        if (userInfo != null)
        {
            foreach (UserInfo info in userInfo)
            {
                if (!items.ContainsKey(info.socialId))
                {
                    PoolGameObject row = MonoBehaviorSingleton<PoolManager>.Instance.GetPool("LeaderboardItem").Retrieve();
                    row.transform.SetParent(Content.transform, false);
                    items[info.socialId] = row.GetComponent<LeaderboardItem>();
                }
                if (items.ContainsKey(info.socialId))
                {
                    LeaderboardItem item = items[info.socialId];
                    item.SetUserInfo(info);

                    if (!System.String.IsNullOrEmpty(info.emblemDataJson))
                    {
                        dataList.Add(info.emblemDataJson);
                        socialIdList.Add(info.socialId);
                    }
                }
            }
        }

        if (socialIdList.Count > 0)
        {
            // The completion callback is empty; Update and PageDot instead poll
            // EmblemsWereGenerated every frame.
            EmblemCache.Instance.GenerateEmblemsIfNecessary(socialIdList, dataList, true, OnGenerationDone);
        }
    }

    void OnGenerationDone()
    {

    }

    void OnGetUserInfo(bool res, UserInfoResponse userInfoRes)
    {
        Debug.Log("OnGetLeaderboard: res = " + res + " - userInfoRes: " + userInfoRes);

        // On a failed response, userInfo keeps its previous array, so the last successful rows are
        // drawn again.
        if (res && userInfoRes != null && userInfoRes.status == UserInfoStatus.Ok && userInfoRes.userList != null && userInfoRes.userList.ulist != null)
        {
            userInfo = userInfoRes.userList.ulist.ToArray();
        }
        LoadingIcon.SetActive(false);

        RefreshItems();
    }

    void Update()
    {
        // With pagesCount 2 and currentPage 0, next is shown and prev is hidden. Both stay hidden
        // until emblem generation finishes.
        bool nextEnabled = currentPage < pagesCount - 1;
        bool prevEnabled = currentPage > 0;

        bool emblemWereGenerated = EmblemCache.Instance.EmblemsWereGenerated();
        nextEnabled = nextEnabled && emblemWereGenerated;
        prevEnabled = prevEnabled && emblemWereGenerated;

        PrevBtn.gameObject.SetActive(prevEnabled);
        NextBtn.gameObject.SetActive(nextEnabled);
    }

    void ClearDots()
    {
        foreach (GameObject go in Dots)
        {
            go.SetActive(false);
        }
    }

    void RefreshDots(int entriesCount)
    {
        ClearDots();

        // 15 entries at 10 per page gives ceil(1.5) = 2 dots. The dot for the current page is
        // disabled, and pagesCount must not exceed Dots.Length.
        pagesCount = Mathf.CeilToInt((float)entriesCount / RanksCount);

        for (int pageIndex = 0; pageIndex < pagesCount; ++pageIndex)
        {
            GameObject dot = Dots[pageIndex];
            dot.SetActive(true);
            PageDot pageDot = dot.GetComponent<PageDot>();
            pageDot.SetEnabled(currentPage != pageIndex);
        }
    }
}
