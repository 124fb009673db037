/*
 * Runs a subscription offer popup that shows the store price and starts the purchase directly. Its
 * iOS button instead loads the SubscriptionDetails popup. A successful purchase adds coins, sets
 * the subscription flag, saves and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubscriptionPopup : GenericPopup
{
    public Text price;
    public GameObject androidButton;
    public GameObject iosButton;

    public override void Start()
    {
        base.Start();
        price.text = GameManager.Instance.Purchaser.GetItemPriceString(ShopProductNames.Subscription);
        // The iOS button is hidden at Start and nothing here shows it again, so only the Android
        // button is visible unless other code enables it.
        iosButton.SetActive(false);
    }

    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "SubscribeButton")
        {
            GameManager.Instance.Purchaser.BuyProduct(ShopProductNames.Subscription, BuyComplete);
        }

        if (button.name == "SubscribeIOSButton")
        {
            // Loads the details popup by its PopupNames key, with no completion callback. This
            // popup stays open underneath.
            AssetsLoader.Load(PopupNames.SubscriptionDetails.ToString(), null);
        }

        if (button.name == "CloseButton")
        {
          
            ClosePopup();
        }
    }

    /// <summary>
    /// Changes state only on Success, adding the JuniorPackHard product's coin value. Failures
    /// leave the popup open.
    /// </summary>
    void BuyComplete(PurchaseStatus status, string error, ShopElement shopElement)
    {
        if (status == PurchaseStatus.Success)
        {
            GameStatus.TotalCoins += GameManager.Instance.Purchaser.GetItemValue(ShopProductNames.JuniorPackHard);
            GameStatus.Subscription = true;
            GameStatus.SaveGameStatus();
            ClosePopup();
        }
    }
}
