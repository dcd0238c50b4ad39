/*
 * Shows one pooled shop row: its icon, name and price, where the price layout and the price text
 * come from the entry's currency type. When the player owns fewer gems than a gem-priced entry
 * costs, the price turns red. Currency-change events keep that colour current for gem-priced
 * entries in the GEMS category. A click hands the entry to the callback passed to Init, through a
 * confirmation popup when the price is in gems.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class ShopItem : MonoBehaviour
{
    public LordUIButton button;
    public Image icon;
    public LordUITextMeshPro priceText;
    public LordUILayout priceLayout;
    public LordUITextMeshPro nameText;

    ShopEntry shopEntry;
    private Action<ShopEntry> buttonCallback;


    public void Awake()
    {
        
        button.onClick.AddListener(OnButtonClick);
        

        // The listener is added once per instance rather than in Init, so a pooled row that is
        // reused never gains a second registration.
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnCurrencyValueUpdate", OnCurrencyValueChanged, "ShopItem");
        
    }

    public void OnDestroy()
    {
        // The check skips removal when the dispatcher singleton is no longer ready, for example
        // during shutdown.
        if (MonoBehaviorSingleton<GameEventDispatcher>.IsReady())
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnCurrencyValueUpdate", OnCurrencyValueChanged, "ShopItem");
        }
    }

    /// <summary>
    /// Init must run before any click, since OnButtonClick and OnCurrencyValueChanged read
    /// shopEntry.
    /// </summary>
    public void Init(ShopEntry entry, Action<ShopEntry> buttonCallback)
    {
        shopEntry = entry;
        this.buttonCallback = buttonCallback;

        icon.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(entry.Icon);
        // The colour is reset to white first, so a reused row does not keep red from an earlier
        // gem entry.
        priceText.color = Color.white;

        switch (entry.CurrencyType)
        {
            case CurrencyType.SOFT_CASH:
                priceLayout.LoadFromLayout("coins");
                priceText.SetTags(entry.Price);
                break;

            case CurrencyType.HARD_CASH:
                priceLayout.LoadFromLayout("gems");
                priceText.SetTags(entry.Price);
                // At 90 gems and a price of 100, 90 >= 100 is false and the price shows red.
                priceText.color = Singleton<UserDataManager>.Instance.UserData.hardCurrency >= entry.Price
                    ? Color.white
                    : Color.red;
                break;

            case CurrencyType.IN_APP:
                priceLayout.LoadFromLayout("inapps");
                priceText.SetTags(entry.PriceInApp);
                break;
        }

        nameText.SetTags(entry.Description);
    }

    public void OnButtonClick()
    {
        // The button's world position is recorded before buying, presumably as the start point for
        // reward animations.
        MonoBehaviorSingleton<UIFlyingObjectsManager>.Instance.SetInitialPosition(button.transform.position);

        if (shopEntry.CurrencyType == CurrencyType.HARD_CASH)
        {
            ShopConfirmPopup.Show(OnBuy, shopEntry);
        }
        else
        {
            OnBuy();
        }
    }

    private void OnBuy()
    {
        if (buttonCallback != null)
            buttonCallback(shopEntry);
    }



    private void OnCurrencyValueChanged(object sender, GameEvent e)
    {
        // Before Init, shopEntry is null and the event is ignored.
        if (shopEntry != null && shopEntry.CurrencyType == CurrencyType.HARD_CASH)
        {
            if (shopEntry.ShopCategory == ShopCategory.GEMS)
                priceText.color = Singleton<UserDataManager>.Instance.UserData.hardCurrency >= shopEntry.Price
                    ? Color.white
                    : Color.red;
        }
    }
}
