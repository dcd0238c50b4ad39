/*
 * Drives a player's in-match overlay: a world-space selector mesh under the player and
 * screen-space widgets (name, quality stars, ball cursor, stamina bar, injury icon) that follow
 * the player on screen. Start hides everything, points the parent canvas at the game camera and
 * subscribes to ball-owner changes. Init must run before stamina is shown, because it supplies the
 * props that Update reads, and it creates the selector only for locally controlled teams. Other
 * classes switch widgets through the Show and Hide methods. Update repositions the container,
 * refreshes the stamina fill, ends a timed stamina display and raises the injury icon.
 */
using UnityEngine;

// Handles the UI of each player
public class PlayerUI : MonoBehaviour
{
    private const float RefHeight = 1334f;

    /// <summary>
    /// Shared selector scales: ordinary team-mates get 1.4 on X and Z and the controlled player
    /// gets 2.6, while Y stays 1, so the flat marker only grows across the ground.
    /// </summary>
    private static Vector3 teamSelectorScale = new Vector3(1.4f, 1f, 1.4f);
    private static Vector3 controlledPlayerSelectorScale = new Vector3(2.6f, 1f, 2.6f);

    public GameObject selectorPrefab;
    public Material selectorTeam;
    public Material selectorControlledPlayer;
    public RectTransform playerUIContainer;
    public UnityEngine.UI.Image ballCursor;
    public UnityEngine.UI.Image injuryIcon;
    public TMPro.TextMeshProUGUI playerName;
    public GameObject staminaBarContainer;
    public UnityEngine.UI.Image staminaBar;
    public Material greenMaterial;
    public Material redMaterial;

    public LordUILayout stars;
    

    private GameObject selectorUI;
    private MeshRenderer selectorUIMeshRenderer;
    private PlayerLogic player;
    private PlayerProps props;
    private bool isGoalKeeper;

    private bool isStaminaVisible;
    private float showStaminaTime = 0f;
    private float accumTime = 0f;
    /// <summary>
    /// Set once Start registers the ball-owner listener, so OnDestroy removes only a subscription
    /// that exists.
    /// </summary>
    private bool listenerAdded = false;

    private enum SelectorMarkerState
    {
        NotVisible,
        Active,
        NotActive,
        ChosenForPass
    }

    // Init methods
    void Start()
    {

        LineRenderer line = GetComponent<LineRenderer>();

        if (line != null)
        {
            Destroy(line);
        }

        player = GetComponent<PlayerLogic>();

        // Starts with every widget off, including the selector if Init has already created it.
        HideAll();

        // Adjusting Overlay Canvas to our Game
        Canvas canvas = playerUIContainer.GetComponentInParent<Canvas>();
        // The parent canvas renders through the game camera at a plane distance of 1, just in
        // front of it.
        canvas.worldCamera = MonoBehaviorSingleton<GameCamera>.Instance.GetCamera();
        canvas.planeDistance = 1f;

        // Add Listeners
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnBallChangeOwner", OnBallChangeOwner, "PlayerUI");
        listenerAdded = true;

        if (playerName != null)
        {
            playerName.text = player.GetName();
            playerName.enabled = false;
        }

        // Picks the star layout named after the player's quality, and a quality outside the five
        // listed cases loads no layout. The stars stay hidden until the player becomes the
        // controlled one.
        switch (player.GetProps().progressData.quality)
        {
            case PlayerQuality.COMMON:
                stars.LoadFromLayout("COMMON");
            break;

            case PlayerQuality.RARE:
                stars.LoadFromLayout("RARE");
            break;

            case PlayerQuality.EPIC:
                stars.LoadFromLayout("EPIC");
            break;

            case PlayerQuality.LEGENDARY:
                stars.LoadFromLayout("LEGENDARY");
            break;

            case PlayerQuality.MYTHICAL:
                stars.LoadFromLayout("MYTHICAL");
            break;
        }

        stars.gameObject.SetActive(false);
    }


    void OnDestroy()
    {
        // Removal is attempted only when the dispatcher singleton is still available and Start
        // actually subscribed.
        if (MonoBehaviorSingleton<GameEventDispatcher>.IsAvailable() && listenerAdded)
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnBallChangeOwner", OnBallChangeOwner, "PlayerUI");
        }
    }


    // Update loop
    void Update()
    {
        if (playerUIContainer != null && Camera.main != null)
        {
            // Projects the player's world position through the main camera into screen pixels and
            // uses them as the container's anchored position, so the widgets track the player
            // every frame.
            Vector3 resScreenPos = Camera.main.WorldToScreenPoint(transform.position);
            playerUIContainer.anchoredPosition = new Vector2(resScreenPos.x, resScreenPos.y);

            if (isStaminaVisible)
            {
                // Maps stamina onto the bar with 0.05 as empty: stamina 0.525 gives (0.525 - 0.05)
                // / 0.95 = 0.5, a half bar, and anything at or below 0.05 shows an empty bar.
                staminaBar.fillAmount = Mathf.InverseLerp(0.05f, 1f, props.progressData.GetMatchStamina());
            }
        }

        // A positive showStaminaTime means a timed display from ShowStaminaFor. The timer uses
        // unscaled time, so it still runs while the game's time scale is lowered.
        if (showStaminaTime > 0)
        {
            accumTime += Time.unscaledDeltaTime;
            if (accumTime > showStaminaTime)
            {
                HideStamina();
            }
        }

        // Raises the injury icon as soon as the player is injured. Update does not hide it again;
        // HideInjuryIcon or HideAll does that.
        if(injuryIcon != null && player.GetProps().progressData.IsInjured() && !injuryIcon.gameObject.activeSelf)
        {
            ShowInjuryIcon();
        }
    }


    // Show/Hide methods
    //
    public void Init(PlayerLogic player, Team team, bool isGoalKeeper)
    {
        // props is assigned only here, and Update reads it while stamina is visible. A missing
        // value is logged, but execution continues.
        props = player.GetProps();
        if (props == null)
        {
            Debug.LogError(string.Format("Player {0} has not PlayerProps component", name));
        }
        this.isGoalKeeper = isGoalKeeper;

        // Only locally controlled teams get a selector. For other teams selectorUI stays null, and
        // every marker method skips its selector part.
        if (team.GetControlledBy() == ControllerType.LOCAL)
        {
            selectorUI = Instantiate(selectorPrefab);
            selectorUI.name = "Selector";
            selectorUI.transform.parent = transform;
            // Parented under the player and lifted 0.05 above its origin, the selector starts with
            // the team material and the small scale. A goalkeeper's renderer starts disabled.
            selectorUI.transform.localPosition = new Vector3(0f, 0.05f, 0f);
            selectorUIMeshRenderer = selectorUI.GetComponent<MeshRenderer>();
            selectorUIMeshRenderer.sharedMaterial = selectorTeam;
            selectorUI.transform.localScale = teamSelectorScale;
            selectorUI.gameObject.SetActive(true);
            selectorUIMeshRenderer.enabled = !isGoalKeeper;
        }
    }


    public void ShowControllerMarkerSelected()
    {
        if (selectorUI != null)
        {
            // Switches to the controlled-player look, with a larger scale and its own material. It
            // is shown even for a goalkeeper, together with the name and stars.
            selectorUIMeshRenderer.sharedMaterial = selectorControlledPlayer;
            selectorUI.transform.localScale = controlledPlayerSelectorScale;
            selectorUIMeshRenderer.enabled = true;
        }

        if (playerName != null)
        {
            playerName.enabled = true;
        }

        stars.gameObject.SetActive(true);
    }


    public void ShowControlledMarkerNotSelected()
    {
        if (selectorUI != null)
        {
            // Reverts to the team look. A goalkeeper's selector is hidden instead, matching how
            // Init sets it up.
            if (!isGoalKeeper)
            {
                selectorUIMeshRenderer.sharedMaterial = selectorTeam;
                selectorUI.transform.localScale = teamSelectorScale;
                selectorUIMeshRenderer.enabled = true;
            }
            else
            {
                selectorUIMeshRenderer.enabled = false;
            }

        }

        if (playerName != null)
        {
            playerName.enabled = false;
        }

        stars.gameObject.SetActive(false);
    }


    public void ShowMarker()
    {
        if (selectorUIMeshRenderer != null)
        {
            selectorUIMeshRenderer.enabled = true;
        }
    }

    public void HideMarker()
    {
        if (selectorUIMeshRenderer != null)
        {
            selectorUIMeshRenderer.enabled = false;
        }
    }


    // Show Ball cursor
    //
    public void ShowBallCursor()
    {
        // Resets the cursor's horizontal offset to 0 and keeps its vertical offset, so it is
        // centred horizontally on the container.
        RectTransform rt = (ballCursor.transform as RectTransform);
        rt.anchoredPosition = new Vector2(0f, rt.anchoredPosition.y);

        ballCursor.enabled = true;
    }

    public void HideBallCursor()
    {
        if (ballCursor != null)
        {
            ballCursor.enabled = false;
        }
    }


    public void ShowStamina()
    {
        if (staminaBarContainer != null)
        {
            staminaBarContainer.SetActive(true);
            isStaminaVisible = true;
            // A zero duration turns off the timeout in Update, so the bar stays until HideStamina
            // is called.
            showStaminaTime = 0;
        }
    }

    public void ShowStaminaFor(float timeSecs)
    {
        if (staminaBarContainer != null)
        {
            staminaBarContainer.SetActive(true);
            isStaminaVisible = true;
            // Restarts the countdown: with timeSecs 3, the bar hides on the first frame where the
            // accumulated unscaled time exceeds 3 seconds.
            showStaminaTime = timeSecs;
            accumTime = 0f;
        }
    }

    public void HideStamina()
    {
        if (staminaBarContainer != null)
        {
            staminaBarContainer.SetActive(false);
            isStaminaVisible = false;
            showStaminaTime = 0f;
        }
    }


    // Event handlers
    //
    private void OnBallChangeOwner(object sender, GameEvent e)
    {
        // The UI whose player is the new owner shows its cursor, and every other PlayerUI
        // receiving the event hides its own.
        var evt = e as EvnBallChangeOwner;
        PlayerLogic playerNewOwner = evt.playerBallOwner;

        if (playerNewOwner == player)
        {
            ShowBallCursor();
        }
        else
        {
            HideBallCursor();
        }
    }


    /// <summary>
    /// Resets the overlay so nothing is shown. It also ends any timed stamina display, because
    /// HideStamina clears its duration.
    /// </summary>
    public void HideAll()
    {
        HideMarker();
        HideStamina();
        HideInjuryIcon();

        if (playerName != null)
        {
            playerName.enabled = false;
        }

        stars.gameObject.SetActive(false);

        ballCursor.enabled = false;
    }


    public void ShowDebugMove(Vector3 moveTo)
    {
    }

    public void ShowInjuryIcon()
    {
        if(injuryIcon != null)
        {
            injuryIcon.gameObject.SetActive(true);
        }
    }

    public void HideInjuryIcon()
    {
        if (injuryIcon != null)
        {
            injuryIcon.gameObject.SetActive(false);
        }
    }

    public void HideDebugMove()
    {
    }
}
