/*
 * Shows a timed in-match notification of one or two text lines, each drawn with a shadow label
 * carrying the same text. Activate sets the texts and colours, resets the timer and marks the
 * notification active; Update adds frame time while active and calls Hide once the duration is
 * exceeded. Shadow labels get only the text, never a colour.
 */
using UnityEngine;
using TMPro;

public class MatchUINotification : MonoBehaviorSingleton<MatchUINotification>
{
	public LordUITextMeshPro lblNotif1, lblNotif1Shadow;
    public LordUITextMeshPro lblNotif2, lblNotif2Shadow;

    private float activeTime;
    private float accumTime;

    private MatchUIEffectState state;

    /// <summary>
    /// Hidden at startup, so nothing shows until Activate is called.
    /// </summary>
    void Awake()
    {
        base.Awake();
        Hide();
    }

    void Update()
    {
        if (state == MatchUIEffectState.Active)
        {
            accumTime += Time.deltaTime;
            // The comparison is strict: with the default 1 s the labels hide on the first frame
            // after more than one second has accumulated.
            if (accumTime > activeTime)
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// The second line is set to null text but its objects are still activated, so the same four
    /// objects are active in both overloads.
    /// </summary>
    public void Activate(string lbl1, Color lbl1Color, float at = 1f)
    {
        activeTime = at;
        accumTime = 0;

        lblNotif1.text = lbl1;
        lblNotif1Shadow.text = lbl1;
        lblNotif1.color = lbl1Color;
        lblNotif2.text = null;
        lblNotif2Shadow.text = null;

        lblNotif1.gameObject.SetActive(true);
        lblNotif1Shadow.gameObject.SetActive(true);
        lblNotif2.gameObject.SetActive(true);
        lblNotif2Shadow.gameObject.SetActive(true);

        this.state = MatchUIEffectState.Active;
    }

    public void Activate(string lbl1, Color lbl1Color, string lbl2, Color lbl2Color, float at = 1f)
    {
        // Calling Activate while a message is showing restarts its timer.
        activeTime = at;
        accumTime = 0;

        lblNotif1.text = lbl1;
        lblNotif1Shadow.text = lbl1;
        lblNotif1.color = lbl1Color;

        lblNotif2.text = lbl2;
        lblNotif2Shadow.text = lbl2;
        lblNotif2.color = lbl2Color;

        lblNotif1.gameObject.SetActive(true);
        lblNotif1Shadow.gameObject.SetActive(true);
        lblNotif2.gameObject.SetActive(true);
        lblNotif2Shadow.gameObject.SetActive(true);

        this.state = MatchUIEffectState.Active;
    }

    /// <summary>
    /// Besides deactivating all four labels, the state change stops Update from counting time.
    /// </summary>
    public void Hide()
    {
        lblNotif1.gameObject.SetActive(false);
        lblNotif1Shadow.gameObject.SetActive(false);
        lblNotif2.gameObject.SetActive(false);
        lblNotif2Shadow.gameObject.SetActive(false);

        this.state = MatchUIEffectState.NotActive;
    }
}
