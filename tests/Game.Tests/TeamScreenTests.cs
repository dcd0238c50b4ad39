/*
 * Drives the team screen with real drag and click input on the lineup portraits. The user gets the
 * same ten players in all three saved teams. Two swaps are made: field player 6 is dragged onto
 * reserve 9, then reserve 8 and lineup player 2 are clicked. The formation toggle then moves the
 * user to their second team, and the test checks that the first team kept both swaps.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TeamScreenTests
{
    [Fact]
    public void DragAndClicksSwapLineUpAndReservePlayersAndAFormationChoiceKeepsThem()
    {
        TestSupport.FreshStart();
        Singleton<UserDataManager>.Instance.InitUser(null);
        UserData user = Singleton<UserDataManager>.Instance.UserData;
        string[] ids = { "keeper_01", "defender_01", "defender_02", "defender_03", "striker_01", "striker_02", "striker_03", "defender_04", "striker_04", "keeper_02" };
        foreach (string id in ids)
            user.players.Add(new PlayerDataProps(id, id));
        // All three saved teams start from the same ordering, so every slot position is known in
        // advance.
        for (int team = 0; team < 3; team++)
            user.SaveTeam(team, ids, 0);
        LordUIManager ui = MonoBehaviorSingleton<LordUIManager>.Instance;
        // A new transition manager is installed through reflection before the transitions below
        // run.
        typeof(LordUIManager).GetProperty("TransitionManager").SetValue(ui, new LordUITransitionManager());
        ui.ExecuteTransition("mainmenu");
        ui.ExecuteTransition("teamscreen");
        EngineHost.RunFrames(2);
        var portraits = ui.GetActiveGUI(TeamScreen.GUIName).GetComponent<TeamScreen>().lineUpManager.GetPlayerPortraitList();
        // Nullable, so that Assert.True fails if the drag-end event never fires and also fails if
        // it reports an unsuccessful drop.
        bool? dropped = null;
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnDragPlayerEnd", (s, e) => dropped = ((EvnDragPlayerEnd)e).successfull);

        // Field player 6 dragged onto reserve 9 (the tutorial's gesture).
        TeamDragAndDrop drag = portraits[6].GetComponentInParent<TeamDragAndDrop>();
        // The raycast target is the portrait's image, so OnBeginDrag can tell which portrait is
        // being picked up.
        var data = new PointerEventData(null) { position = portraits[6].transform.position, pointerCurrentRaycast = new RaycastResult { gameObject = portraits[6].portraitImage.gameObject } };
        drag.OnBeginDrag(data);
        data.position = portraits[9].transform.position;
        drag.OnDrag(data);
        drag.OnEndDrag(data);
        Assert.True(dropped);
        // Reserve 8 clicked, then line-up player 2.
        portraits[8].button.onClick.Invoke();
        portraits[2].button.onClick.Invoke();
        // The second formation toggle switches to the user's second saved team, keeping the first's changes.
        ui.GetActiveGUI(TeamScreen.GUIName).transform.Find("buttons/formation1").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        ui.ExecuteTransition("back");

        Assert.Equal(1, user.currrentTeamIndex);

        // Worked from the starting order: dragging 6 onto 9 puts keeper_02 at 6 and striker_03 at
        // 9, then clicking 8 and 2 puts striker_04 at 2 and defender_02 at 8. Every other slot is
        // unchanged.
        Assert.Equal(new[] { "keeper_01", "defender_01", "striker_04", "defender_03", "striker_01", "striker_02", "keeper_02", "defender_04", "defender_02", "striker_03" }, user.team1PlayerIds);
    }
}
