/*
 * Shows one user amount in the top bar and animates increases with flying objects. Start
 * subscribes to currency-update and show-flying-objects events and writes the current value. A
 * rise seen while the top bar is active is stored as pending. The next matching show event
 * launches up to 12 flying objects from the icon, and their callback plays a sound, pulses the
 * icon and counts the text up. Subclasses override GetRealValue to choose which amount is shown.
 */
using UnityEngine;

public class TopBarCounter : MonoBehaviour
{
    public AmountIncreaseEffect amountIncreaseEffect;
    public Transform iconTransform;
    public FlyingObjectTypes objectType;

    protected int currentValueShow;
    protected int realValue;
    protected int valueDiff;
    protected Pulse iconPulse;
    protected UserData userData;
    protected UserDataManager userDataManager;

    private bool needUpdate;
    private int totalFlyingItems;

    protected void Start()
    {
        iconPulse = iconTransform.GetComponent<Pulse>();
        userDataManager = Singleton<UserDataManager>.Instance;
        userData = userDataManager.UserData;
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnCurrencyValueUpdate", new OnGameEvent(OnCurrencyValueUpdate), "TopBarCounter");
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnShowFlyingObjects", new OnGameEvent(OnShowFlyingObjectsEvn), "TopBarCounter");
        realValue = GetRealValue();
        InitText();
    }

    private void OnDestroy()
    {
        // Skips removal when the dispatcher is already gone, such as during teardown.
        if (MonoBehaviorSingleton<GameEventDispatcher>.IsAvailable())
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnCurrencyValueUpdate", new OnGameEvent(OnCurrencyValueUpdate), "TopBarCounter");
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnShowFlyingObjects", new OnGameEvent(OnShowFlyingObjectsEvn), "TopBarCounter");
        }
    }

    protected virtual void InitText()
    {
        amountIncreaseEffect.UpdateValue(realValue);
    }

    protected void OnCurrencyValueUpdate(object sender, GameEvent e)
    {
        bool topBarActive = MonoBehaviorSingleton<LordUIManager>.Instance.IsActive(TopBarScreen.GUIName);
        realValue = GetRealValue();
        currentValueShow = amountIncreaseEffect.CurrentValue;
        // The difference is taken from what is on screen, not from the previous real value, so a
        // count still running is included.
        valueDiff = realValue - currentValueShow;
        if (valueDiff > 0 && topBarActive)
        {
            // For example, shown 100 and real 130 give a difference of 30, capped at 12 items.
            // Drops, or rises while the top bar is hidden, jump straight to the new value.
            totalFlyingItems = Mathf.Min(valueDiff, 12);
            needUpdate = true;
        }
        else
        {
            amountIncreaseEffect.UpdateValue(realValue);
        }
    }

    protected void OnShowFlyingObjectsEvn(object sender, GameEvent e)
    {
        EvnShowFlyingObjects value = (EvnShowFlyingObjects)e;

        // UNSPECIFIED events apply to every counter. Other types only apply to the matching
        // counter.
        if (value.flyingObjectType != FlyingObjectTypes.UNSPECIFIED && value.flyingObjectType != objectType)
        {
            return;
        }
        if (needUpdate)
        {
            MonoBehaviorSingleton<UIFlyingObjectsManager>.Instance.ShowFlyingObject(objectType, totalFlyingItems, iconTransform.position, OnFlyingItemEnd);
            needUpdate = false;
        }
    }

    public void OnFlyingItemEnd()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("addCurrency");
        if (iconPulse.IsNotScaling())
        {
            iconPulse.StartPulse();
        }
        // Only a callback that finds the effect idle starts the count. Later callbacks during the
        // count only play the sound and pulse.
        if (!amountIncreaseEffect.Counting)
        {
            amountIncreaseEffect.StartEffect(currentValueShow, realValue);
        }
    }

    protected virtual int GetRealValue()
    {
        return 0;
    }
}
