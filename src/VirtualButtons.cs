/*
 * On-screen shoot, pass and dribble buttons that pass presses on to the MatchManager singleton.
 * Their labels and the shoot button's action change between attack and defence depending on which
 * team holds the ball. Start enables or hides the buttons based on the user's preferred input
 * type. It also measures a bottom-right screen area from the pass and shoot button positions,
 * which IsOverButtonArea uses to test the pointer. The buttonsEnabled flag gates Show and Hide, so
 * once the buttons are disabled they stay hidden until EnableButtons runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualButtons : MonoBehaviorSingleton<VirtualButtons>
{
    private const float ButtonSize = 384f;

    public LordUITextMeshPro shootButtonLabel;
    public LordUITextMeshPro passButtonLabel;
    public LordUITextMeshPro dribbleButtonLabel;
    public Button shootButton;
    public Button passButton;
    private float leftX;
    private bool buttonsEnabled = true;
    /// <summary>
    /// Default button area size in pixels, kept if Start finds no camera under the grandparent
    /// transform.
    /// </summary>
    private float buttonAreaWidth = 375f ;
    private float buttonAreaHeight = 365f;
    /// <summary>
    /// Starts true, so the first Update that finds a Team1 ball owner switches the labels to
    /// attack.
    /// </summary>
    private bool defending = true;


    void Start()
    {
        if (Singleton<UserDataManager>.Instance.UserData.preferredInputType == InputType.VirtualButtons)
        {
            EnableButtons();
        }
        else
        {
            DisableButtons();
        }

        var cameraObjs = transform.parent.parent.GetComponentInChildren<Camera>();

        if (cameraObjs != null)
        {
            var screenPos = cameraObjs.WorldToScreenPoint(passButton.transform.position);
            // Half a button plus the distance from the pass button's centre to the right screen
            // edge. For example, a width of 1920 and a pass x of 1600 gives 192 + 320 = 512.
            buttonAreaWidth = (ButtonSize / 2) + (Screen.width - screenPos.x);

            var screenPos2 = cameraObjs.WorldToScreenPoint(shootButton.transform.position);
            // Half a button plus the shoot button's height above the bottom of the screen.
            buttonAreaHeight = (ButtonSize / 2) + screenPos2.y;
        }
         // This runs even when no camera is found, and then uses the default width.
         leftX = Screen.width - buttonAreaWidth;
    }

    void Update() {
        PlayerLogic p = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
        // Labels are rewritten only when possession changes, not on every frame.
        if(defending && p != null && p.GetTeamSide() == TeamSide.Team1) {
            defending = false;
            shootButtonLabel.SetTags(LordUILocalization.Instance.GetText("HUD", "Shoot", "SHOOT"));
            passButtonLabel.SetTags(LordUILocalization.Instance.GetText("HUD", "Pass", "PASS"));
            dribbleButtonLabel.SetTags(LordUILocalization.Instance.GetText("HUD", "Dribble", "DRIBBLE"));
        } else if(!defending) {
            // A loose ball or Team2 possession switches to defence: shoot becomes tackle, pass
            // becomes switch, and dribble gets an empty label.
            if(p == null || p.GetTeamSide() == TeamSide.Team2) {
                defending = true;
                shootButtonLabel.SetTags(LordUILocalization.Instance.GetText("HUD", "Tackle", "TACKLE"));
                passButtonLabel.SetTags(LordUILocalization.Instance.GetText("HUD", "Switch", "SWITCH"));
                dribbleButtonLabel.SetTags("");
            }
        }
    }

    public bool IsOverButtonArea()
    {
        if (buttonsEnabled == false)
        {
            return false;
        }

         var pos = Input.mousePosition;
        // The area is right of leftX and below buttonAreaHeight, with both edges exclusive.
        return pos.x > leftX && pos.y < buttonAreaHeight;
    }

    public void EnableButtons()
    {
        buttonsEnabled = true;
        // The flag is set before Show because Show does nothing while it is false.
        Show();
    }
    public void DisableButtons()
    {
        // Hide must run before the flag is cleared, because Hide does nothing once buttonsEnabled
        // is false.
        Hide();
        buttonsEnabled = false;
    }

    public void Show()
    {
        if (buttonsEnabled)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (buttonsEnabled)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnButtonPassDown()
    {
        MonoBehaviorSingleton<MatchManager>.Instance.OnActionPassDown();
    }

    public void OnButtonPassUp()
    {
        MonoBehaviorSingleton<MatchManager>.Instance.OnActionPassUp();
    }

    public void OnButtonShootDown()
    {
        // Only the press depends on the state, and OnButtonShootUp always sends the shoot release.
        if(!defending) {
            MonoBehaviorSingleton<MatchManager>.Instance.OnActionShootDown();
        } else {
            MonoBehaviorSingleton<MatchManager>.Instance.OnTackleDown();
        }
    }

    public void OnButtonShootUp()
    {
        MonoBehaviorSingleton<MatchManager>.Instance.OnActionShootUp();
    }

    public void OnButtonDribbleDown()
    {
        MonoBehaviorSingleton<MatchManager>.Instance.OnDribbleDown();
    }

    public void OnButtonDribbleUp()
    {
    }
}
