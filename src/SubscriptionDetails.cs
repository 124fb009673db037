/*
 * Runs a popup that shows the subscription product's store price and starts its purchase. It also
 * opens the privacy policy and terms pages. The purchase result comes back through BuyComplete,
 * which on success adds coins, sets the subscription flag, saves and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubscriptionDetails : GenericPopup
{
    public Text price;

    public override void Start()
    {
        base.Start();
        // The price string comes from the purchaser when Start runs, so it is not refreshed while
        // the popup stays open.
        price.text = GameManager.Instance.Purchaser.GetItemPriceString(ShopProductNames.Subscription);
    }

    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "SubscribeButton")
        {
            GameManager.Instance.Purchaser.BuyProduct(ShopProductNames.Subscription, BuyComplete);
        }

        if (button.name == "PrivacyPolicyButton")
        {
            Application.OpenURL("http://www.studio.example/privacy-policy/");
        }

        if (button.name == "TermsButton")
        {
            Application.OpenURL("http://www.studio.example/terms-of-use/");
        }

        if (button.name == "CloseButton")
        {
         
            ClosePopup();
        }
    }

    /// <summary>
    /// Purchase callback. Only Success changes state. Any other status leaves the game status
    /// untouched and the popup open, and the error text is ignored. The coins added are the value
    /// of the JuniorPackHard product.
    /// </summary>
    void BuyComplete(PurchaseStatus status,string error,ShopElement shopElement)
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
