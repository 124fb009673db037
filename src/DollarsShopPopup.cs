/*
 * Shop popup that sells products through GameManager's purchaser and offers two rewarded-video
 * bonuses, dollars and coins, each behind its own five-minute cooldown timer. Start subscribes to
 * two static events, sets up both cooldowns, fills localized labels, sizes the horizontal item
 * strip and fills the product rows. Buying sets one category flag from the product name and
 * disables the popup behind a loading indicator. PurchaseComplete then reads that flag to credit
 * the right currency and re-enables the popup. Timer callbacks raise the static events, whose
 * handlers stop the countdown polling and re-enable the matching button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DollarsShopPopup : GenericPopup
{
    [Serializable]
	public struct ProductVariable
	{
		public ShopProductNames name;
		public Text valueReceived;
		public Text price;
		public Text buyText;
	}

	public delegate void CanWatchRewardedVideoInDollarsShop ();
	public static event CanWatchRewardedVideoInDollarsShop onCanWatchRewardedVideoInDollarsShop;

	public static void TriggerCanWatchRewardedVideoInDollarsShopEvent ()
	{
		// The null check skips the call when nothing is subscribed, because invoking a null event
		// throws NullReferenceException.
		if (onCanWatchRewardedVideoInDollarsShop != null) {
			onCanWatchRewardedVideoInDollarsShop ();
		}
	}

	public delegate void CanWatchRewardedVideoInCoinsShop ();
	public static event CanWatchRewardedVideoInCoinsShop onCanWatchRewardedVideoInCoinsShop;

	public static void TriggerCanWatchRewardedVideoInCoinsShopEvent ()
	{
		if (onCanWatchRewardedVideoInCoinsShop != null) {
			onCanWatchRewardedVideoInCoinsShop ();
		}
	}

	[SerializeField]
	ProductVariable[] products;
	[SerializeField]
	GameObject removeAdsButton;
	[SerializeField]
	RectTransform itemsHolder;
	[SerializeField]
	Text freeCoinsText;
	[SerializeField]
	Text freeCoinsPrizeText;
	[SerializeField]
	Text freeCoinsPriceText;
	[SerializeField]
	Text freeCreditsText;
	[SerializeField]
	Text freeCreditsPrizeText;
	[SerializeField]
	Text freeCreditsPriceText;
	[SerializeField]
	Text shopText;
	[SerializeField]
	Text restorePurchaseText;
	[SerializeField]
	MyButton rewardButtonDollars;
	[SerializeField]
	MyButton rewardButtonCoins;
	[SerializeField]
	GameObject restorePurchaseButton;

	/// <summary>
	/// Cooldown between rewarded videos (0 h, 5 min, 0 s), shared by both timers.
	/// </summary>
	TimeSpan timeToWatchRewardedVideo = new TimeSpan (0, 5, 0);
	/// <summary>
	/// rewardDollars is shown in the freeCoins labels and rewardCoins in the freeCredits labels
	/// (see Start).
	/// </summary>
	int rewardDollars = 25000;
	int rewardCoins = 20;
	TimeManager rewardedVideoDollarsTimeManager;
	TimeManager rewardedVideoCoinsTimeManager;
	/// <summary>
	/// BuyItem sets at most one of these per purchase; PurchaseComplete reads them and clears them.
	/// </summary>
	bool shopSoftCurrency;
	bool shopHardCurrency;
	bool shopAdsFree;

	public override void Start ()
	{
		base.Start ();

		// Handlers are added to static events, so OnDestroy must remove them, or the destroyed
		// popup's handlers would still be called.
		onCanWatchRewardedVideoInDollarsShop += DollarsShopPopup_onCanWatchRewardedVideoInDollarsShop;
		onCanWatchRewardedVideoInCoinsShop += DollarsShopPopup_onCanWatchRewardedVideoInCoinsShop;

		CheckTimeForRewardedVideoDollars ();
		CheckTimeForRewardedVideoCoins ();

		restorePurchaseText.text = TextLoaderManager.GetText (TextIds.RestorePurchase.ToString (), true);
		shopText.text = TextLoaderManager.GetText (TextIds.Shop.ToString (), true);
		freeCoinsText.text = TextLoaderManager.GetText (TextIds.Free.ToString (), true)
		+ " " + TextLoaderManager.GetText (TextIds.Coins.ToString (), true);
		freeCoinsPriceText.text = TextLoaderManager.GetText (TextIds.Watch.ToString (), true);
		freeCreditsText.text = TextLoaderManager.GetText (TextIds.Free.ToString (), true)
		+ " " + TextLoaderManager.GetText (TextIds.Credits.ToString (), true);
		freeCreditsPriceText.text = TextLoaderManager.GetText (TextIds.Watch.ToString (), true);
		freeCoinsPrizeText.text = rewardDollars.ToString ("N0");
		freeCreditsPrizeText.text = rewardCoins.ToString ("N0");
		GameManager.Instance.Analytics.NewDesignEvent ("Shop:Initiate");
		// The strip's size depends only on the child count and layout settings, not on the label
		// text filled afterwards.
		SetScroolRectDimmension();
		SetupTheShop ();
	}

	void DollarsShopPopup_onCanWatchRewardedVideoInCoinsShop ()
	{
		CancelInvoke ("ShowRemainingTimeCoins");
		rewardButtonCoins.interactable = true;
		freeCreditsPriceText.text = TextLoaderManager.GetText (TextIds.Watch.ToString (), true);
	}

	private void SetScroolRectDimmension()
	{
		// Assumes at least one child (GetChild(0) throws on an empty holder) and that every item
		// is as wide as the first. Example: width 200, spacing 10, left padding 20 and 4 children
		// give 20*2 + 200*4 + 10*3 = 870, which is added to the current sizeDelta.x while the
		// height is kept.
		float itemWidth = itemsHolder.GetChild (0).GetComponent<RectTransform> ().rect.width;
		float spaceBetweenElements = itemsHolder.GetComponent<HorizontalLayoutGroup> ().spacing;
		float sizeDeltaX = itemsHolder.GetComponent<HorizontalLayoutGroup> ().padding.left * 2 + itemWidth * itemsHolder.childCount + spaceBetweenElements * (itemsHolder.childCount - 1);
		itemsHolder.GetComponent<RectTransform> ().sizeDelta = new Vector2 (itemsHolder.GetComponent<RectTransform> ().sizeDelta.x + sizeDeltaX, itemsHolder.GetComponent<RectTransform> ().sizeDelta.y);
	}

	void DollarsShopPopup_onCanWatchRewardedVideoInDollarsShop ()
	{
		CancelInvoke ("ShowRemainingTimeDollars");
		rewardButtonDollars.interactable = true;
		freeCoinsPriceText.text = TextLoaderManager.GetText (TextIds.Watch.ToString (), true);
	}

	void SetupTheShop ()
	{
		// The restore button is hidden every time the shop is set up.
		restorePurchaseButton.SetActive (false);
		for (int i = 0; i < products.Length; i++) {
			// Regular products show the value and price string from the purchaser. The ad-removal
			// row is hidden once AdsFree is set; otherwise it shows the "remove ads" text in place
			// of a value.
			if (products [i].name != ShopProductNames.AdsFree) {
				products [i].valueReceived.text = GameManager.Instance.Purchaser.GetItemValue ((int)products [i].name);
				products [i].price.text = GameManager.Instance.Purchaser.GetItemPriceString ((int)products [i].name);
				products [i].buyText.text = TextLoaderManager.GetText (TextIds.Buy.ToString (), true);
			} else {
				if (GameStatus.AdsFree) {
					removeAdsButton.SetActive (false);
				} else {
					products [i].valueReceived.text = TextLoaderManager.GetText (TextIds.RemoveAds.ToString (), true);
					products [i].price.text = GameManager.Instance.Purchaser.GetItemPriceString ((int)products [i].name);
					products [i].buyText.text = TextLoaderManager.GetText (TextIds.Buy.ToString (), true);
				}
			}
		}
	}

	public override void PerformClickActionsPopup (GameObject button, int id)
	{
		base.PerformClickActionsPopup (button, id);

		// Product buttons are named "Button_<n>", with n the integer value of ShopProductNames;
		// for example, "Button_3" calls BuyItem((ShopProductNames)3). If the segment is not
		// numeric, TryParse writes 0, which is then cast.
		if (button.name.Contains ("Button_")) {
			int buttonID = -1;
			int.TryParse (button.name.Split (new char[] { '_' })[1], out buttonID);
			BuyItem ((ShopProductNames)buttonID);
		}
		if (button.name == "CloseButton") {
			AssetsLoader.Load (PopupNames.ParentPopup.ToString());
		}
		if (button.name == "WatchVideoDollarsButton") {
			GameManager.Instance.Analytics.NewDesignEvent ("VideoWatched:ShopDollars");
			Advertisements.Instance.ShowRewardedVideo (VideoWatchedDollars);
		}
		if (button.name == "WatchVideoCreditsButton") {
			GameManager.Instance.Analytics.NewDesignEvent ("VideoWatched:ShopCoins");
			Advertisements.Instance.ShowRewardedVideo (VideoWatchedCoins);
		}
		if (button.name == "RestorePurchaseButton") {
			GameManager.Instance.Purchaser.RestorePurchases (CheckForRestore);
		}
	}

	void CheckForRestore (PurchaseStatus status, string error, ShopElement shopElement)
	{
		// A restored non-consumable sets AdsFree and a restored subscription sets Subscription.
		// The game is saved only on success.
		if (status == PurchaseStatus.Success) {
			if (shopElement.productType == UnityEngine.Purchasing.ProductType.NonConsumable) {
				GameStatus.AdsFree = true;
			}
			if (shopElement.productType == UnityEngine.Purchasing.ProductType.Subscription) {
				GameStatus.Subscription = true;
			}
			GameStatus.SaveGameStatus (false);
		}
	}

	void VideoWatchedDollars (bool complete)
	{
		if (complete) {
			GameStatus.TotalDollars += rewardDollars;
			GameStatus.AllTimeDollars += rewardDollars;
			GameStatus.SaveGameStatus (false);
			GarageInterface.TriggerMoneyChangedEvent ();
		}
		// A new timer is created after every video, completed or not;
		// CheckTimeForRewardedVideoDollars then creates it again under the same key with the last
		// argument false.
		rewardedVideoDollarsTimeManager = GameManager.Instance.TimeManagerWrapper.CreateNewTimeManager ("RewardedVideo_Time_Dollars", timeToWatchRewardedVideo, ReadyToWatchRewardedVideoDollars, true);
		CheckTimeForRewardedVideoDollars ();
	}

	void CheckTimeForRewardedVideoDollars ()
	{
		// Called from Start and after each video. After creating the timer it picks one of three
		// states: a saved cooldown polls the remaining time every 0.3 s and disables the button;
		// with no cooldown and an ad available, it calls TimeExipre and enables the button;
		// otherwise the button stays disabled.
		rewardedVideoDollarsTimeManager = GameManager.Instance.TimeManagerWrapper.CreateNewTimeManager ("RewardedVideo_Time_Dollars", timeToWatchRewardedVideo, ReadyToWatchRewardedVideoDollars,false);
		freeCoinsPriceText.text = TextLoaderManager.GetText (TextIds.Watch.ToString (), true);
		if (rewardedVideoDollarsTimeManager.CheckIfExistInSave ()) {
			// This polling stops in DollarsShopPopup_onCanWatchRewardedVideoInDollarsShop, which
			// runs when the timer calls ReadyToWatchRewardedVideoDollars.
			InvokeRepeating ("ShowRemainingTimeDollars", 0, 0.3f);
			rewardButtonDollars.interactable = false;
			rewardedVideoDollarsTimeManager.InitWriteInSave ();
		} else {
			if (Advertisements.Instance.IsRewardVideoAvailable ()) {
				rewardedVideoDollarsTimeManager.TimeExipre ();
				rewardButtonDollars.interactable = true;
			} else {
				rewardButtonDollars.interactable = false;
			}
		}
	}

	void ShowRemainingTimeDollars ()
	{
		freeCoinsPriceText.text = rewardedVideoDollarsTimeManager.GetRemainingTime ();
	}

	/// <summary>
	/// Timer callback. The name argument is ignored, and the static event reaches every subscribed
	/// shop instance.
	/// </summary>
	void ReadyToWatchRewardedVideoDollars (string _name)
	{
		TriggerCanWatchRewardedVideoInDollarsShopEvent ();
	}

	void VideoWatchedCoins (bool complete)
	{
		if (complete) {
			GameStatus.TotalCoins += rewardCoins;
			GameStatus.AllTimeCoins += rewardCoins;
			GameStatus.SaveGameStatus (false);
			GarageInterface.TriggerMoneyChangedEvent ();
		}
		rewardedVideoCoinsTimeManager = GameManager.Instance.TimeManagerWrapper.CreateNewTimeManager ("RewardedVideo_Time_Coins", timeToWatchRewardedVideo, ReadyToWatchRewardedVideoCoins, true);
		CheckTimeForRewardedVideoCoins ();
	}

	/// <summary>
	/// Same three-way logic as the dollars version, using the coins key, button, label and polling
	/// method.
	/// </summary>
	void CheckTimeForRewardedVideoCoins ()
	{
		rewardedVideoCoinsTimeManager = GameManager.Instance.TimeManagerWrapper.CreateNewTimeManager ("RewardedVideo_Time_Coins", timeToWatchRewardedVideo, ReadyToWatchRewardedVideoCoins, false);
		freeCreditsPriceText.text = TextLoaderManager.GetText (TextIds.Watch.ToString (), true);
		if (rewardedVideoCoinsTimeManager.CheckIfExistInSave ()) {
			InvokeRepeating ("ShowRemainingTimeCoins", 0, 0.3f);
			rewardButtonCoins.interactable = false;
			rewardedVideoCoinsTimeManager.InitWriteInSave ();
		} else {
			if (Advertisements.Instance.IsRewardVideoAvailable ()) {
				rewardedVideoCoinsTimeManager.TimeExipre ();
				rewardButtonCoins.interactable = true;
			} else {
				rewardButtonCoins.interactable = false;
			}
		}
	}

	void ShowRemainingTimeCoins ()
	{
		freeCreditsPriceText.text = rewardedVideoCoinsTimeManager.GetRemainingTime ();
	}

	void ReadyToWatchRewardedVideoCoins (string _name)
	{
		TriggerCanWatchRewardedVideoInCoinsShopEvent ();
	}

	void BuyItem (ShopProductNames buttonName)
	{
		// The category comes from substrings of the enum name, checked in order: "Hard" means
		// coins, then "Ads" means ad removal, and anything else means dollars. A name containing
		// both "Hard" and "Ads" counts as coins.
		if (buttonName.ToString ().Contains ("Hard")) {
			shopHardCurrency = true;
		} else if (buttonName.ToString ().Contains ("Ads")) {
			shopAdsFree = true;
		} else {
			shopSoftCurrency = true;
		}
       Debug.Log("Buy Item");

	    // The loading indicator is shown and the popup disabled before the request;
	    // PurchaseComplete re-enables it through BuyProcessCompleted on both success and failure.
	    BuyProcessStarted();

		GameManager.Instance.Purchaser.BuyProduct (buttonName, PurchaseComplete);
	}

	void PurchaseComplete (PurchaseStatus status, string error, ShopElement shopElement)
	{
		if (status == PurchaseStatus.Success) {
			if (shopSoftCurrency) {
				// shopElement.value is added to the flagged currency and to its all-time total.
				GameStatus.TotalDollars += shopElement.value;
				GameStatus.AllTimeDollars += shopElement.value;
			}
			if (shopHardCurrency) {
				GameStatus.TotalCoins += shopElement.value;
				GameStatus.AllTimeCoins += shopElement.value;
			}
			if (shopAdsFree) {
				GameStatus.AdsFree = true;
                removeAdsButton.SetActive(false);
                Advertisements.Instance.HideBanner();
			}
			shopSoftCurrency = false;
			shopHardCurrency = false;
			shopAdsFree = false;
			GameStatus.SaveGameStatus (false);
			// The analytics event name is "Shop:" followed by the purchased product's name.
			GameManager.Instance.Analytics.NewDesignEvent ("Shop:" + shopElement.productName.ToString ());
			GarageInterface.TriggerMoneyChangedEvent ();
		} else {
			GameManager.Instance.Analytics.NewDesignEvent ("Shop:Failed");
		}
		// The flags are also cleared on failure, so the next BuyItem starts with none set.
		shopSoftCurrency = false;
		shopHardCurrency = false;
		shopAdsFree = false;
		BuyProcessCompleted ();
	}

	void BuyProcessStarted ()
	{
		GeneralFunctions.StartLoadingIndicator ();
		DisablePopup ();
	}

	void BuyProcessCompleted ()
	{
		GeneralFunctions.StopLoadingIndicator ();
		EnablePopup ();
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		onCanWatchRewardedVideoInDollarsShop -= DollarsShopPopup_onCanWatchRewardedVideoInDollarsShop;
		onCanWatchRewardedVideoInCoinsShop -= DollarsShopPopup_onCanWatchRewardedVideoInCoinsShop;
		// Saves on close whether or not anything changed.
		GameStatus.SaveGameStatus (false);
	}
}
