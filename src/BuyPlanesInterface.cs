/*
 * Drives the plane shop screen in the garage. The player steps through planes ordered by price and
 * sees each plane's stats as numbers and fill circles. From there the player can buy, select,
 * unlock by sharing, or be sent to subscribe. Awake builds the price-ordered list, finds the
 * selected plane's index and draws its stats, then RefreshButtons picks which action buttons show.
 * NextPlane moves the index, spawns the plane model and redraws; that model, held in planeVisual,
 * is what SetupPlaneToAddInSave reads when a purchase is recorded. Money, ownership, selection and
 * subscription state live in GameStatus, which these steps read and write.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public class BuyPlanesInterface : GenericInterfaceController
{
	/// <summary>
	/// Groups the UI pieces for one stat: a localized title, a number, its unit, and a radial
	/// circle whose fill shows the value against that stat's maximum.
	/// </summary>
	[Serializable]
	public struct PlaneCharasteristic
	{
		public Text titleText;
		public Text valueText;
		public Text valueUnitText;
		public Image circleImage;
	}

	[SerializeField]
	Text coinsTopBarText, creditsTopBarText, xpTopBarText, priceCoinsText, priceCreditsText, selectText, shareText, getMoneyText;

	[SerializeField]
	MyButton buyCoinsPlaneButton, buyCreditsPlaneButton, selectPlaneButton, shareButton, subscribeButton;

	[SerializeField]
	GameObject comingSoonHolder;
	[SerializeField]
	Text comingSoonText;
	[SerializeField]
	Image newPlaneImage;
	[SerializeField]
	GameObject statsHolder;

	/// <summary>
	/// Caps for the stat circles; a plane's value divided by the cap gives the fill, so a plane
	/// with 150 seats fills 150 / 600 = 0.25 of its circle.
	/// </summary>
	float topSpeedMax = 2500, rangeMax = 18000000, weightMax = 300, seatsMax = 600;

	[SerializeField]
	PlaneCharasteristic topSpeedChar, rangeChar, weightChar, seatsChar;

	float coinsToCreditsConverter = 100; //100 1 dolar face 100 de credite

	PlaneCharacteristic planeCharacteristic;
	PlaneName currentPlane;
	/// <summary>
	/// Count of PlaneName values, used as the wrap-around bound when stepping through allPlanes.
	/// </summary>
	int planeNumber;
	/// <summary>
	/// Position of currentPlane in allPlanes, not the enum value.
	/// </summary>
	int intCurrentPlane;
	/// <summary>
	/// Plane names in ascending price order, built by SortPlaneCharacteristics.
	/// </summary>
	List<PlaneName> allPlanes;
	/// <summary>
	/// Garage model of the plane on display; its materials and text labels are copied when a plane
	/// is recorded as bought.
	/// </summary>
	PlaneVisuals planeVisual;

	/// <summary>
	/// Set by RefreshPlaneInfo from the shown plane's data and read by RefreshButtons to choose
	/// subscribe over buy.
	/// </summary>
	bool planeForSubscription;

	public override void Awake()
	{
		// Must run before GetIndex below, which searches allPlanes.
		SortPlaneCharacteristics();

		base.Awake();

		newPlaneImage.gameObject.SetActive(false);

		RefreshPlayerStats();

		planeNumber = Enum.GetValues(typeof(PlaneName)).Length;

		Debug.Log(GameStatus.SelectedPlane);
		currentPlane = GameStatus.SelectedPlane;
		// If the selected plane is not in the list, GetIndex falls back to 0, the cheapest plane.
		intCurrentPlane = GetIndex(currentPlane);

		topSpeedChar.titleText.text = TextLoaderManager.GetText(TextIds.TopSpeed.ToString());
		rangeChar.titleText.text = TextLoaderManager.GetText(TextIds.Range.ToString());
		weightChar.titleText.text = TextLoaderManager.GetText(TextIds.Weight.ToString());
		seatsChar.titleText.text = TextLoaderManager.GetText(TextIds.Seats.ToString());

		selectText.text = TextLoaderManager.GetText(TextIds.Select.ToString());
		shareText.text = TextLoaderManager.GetText(TextIds.Share.ToString());
		getMoneyText.text = TextLoaderManager.GetText(TextIds.GetMoney.ToString());

		// Sets planeForSubscription, so it has to come before RefreshButtons.
		RefreshPlaneInfo();

		// Default visibility, which RefreshButtons then overrides for the current plane.
		buyCoinsPlaneButton.gameObject.SetActive(false);
		buyCreditsPlaneButton.gameObject.SetActive(false);
		selectPlaneButton.gameObject.SetActive(true);
		shareButton.gameObject.SetActive(false);
		comingSoonHolder.SetActive(false);

		subscribeButton.gameObject.SetActive(false);

		RefreshButtons();
	}

	void SortPlaneCharacteristics()
	{
		var unsorted = PlanesCharacteristics.planesCharacteristics;

		// OrderBy is stable, so planes with equal prices keep their order from the source list.
		unsorted = unsorted.OrderBy(cond => cond.price).ToList();
		allPlanes = new List<PlaneName>();

		for (int i = 0; i < unsorted.Count; i++)
		{
			allPlanes.Add(unsorted[i].planeName); //allPlanes e sortat
		}
	}

	/// <summary>
	/// Linear search for a plane's position in the price order; an unknown plane yields 0 rather
	/// than -1, so callers always get a usable index.
	/// </summary>
	public int GetIndex(PlaneName plane)
	{
		for (int i = 0; i < allPlanes.Count; i++)
		{
			if (allPlanes[i] == plane)
				return i;
		}

		return 0;
	}

	/// <summary>
	/// Handler added while the money shop popup is open so the top bar updates as purchases land;
	/// removed in PopupWasClosed and OnDestroy.
	/// </summary>
	void GarageInterface_onMoneyChanged()
	{
		RefreshPlayerStats();
	}

	void RefreshPlayerStats()
	{
		RefreshTotalCoins();
		RefreshTotalCredits();
		RefreshXP();
	}

	void RefreshTotalCoins()
	{
		// The coins label shows TotalDollars, while the credits label below shows TotalCoins.
		coinsTopBarText.text = GameStatus.TotalDollars.ToString("N0");
	}

	void RefreshTotalCredits()
	{
		creditsTopBarText.text = GameStatus.TotalCoins.ToString("N0");
	}

	void RefreshXP()
	{
		xpTopBarText.text = GeneralFunctions.ColoredText("XP ", new Color32(0, 171, 235, 255)) + GameStatus.TotalXP.ToString("N0");
	}

	void RefreshPlaneInfo()
	{
		// First throws if currentPlane has no entry in the characteristics list.
		planeCharacteristic = PlanesCharacteristics.planesCharacteristics.First(cond => cond.planeName == currentPlane);

		topSpeedChar.valueText.text = GeneralFunctions.GetSpeed(planeCharacteristic.topSpeed).ToString("N0");
		topSpeedChar.valueUnitText.text = GeneralFunctions.GetSpeedUnit();
		// Value and cap go through the same conversion, so the ratio stays in the displayed unit;
		// with a proportional conversion, a top speed of 1250 against the 2500 cap fills half the
		// circle.
		topSpeedChar.circleImage.fillAmount = (float)GeneralFunctions.GetSpeed(planeCharacteristic.topSpeed) / (float)GeneralFunctions.GetSpeed(topSpeedMax);

		// The shown number is the converted distance divided by 1000, while the fill ratio below
		// uses the undivided values.
		rangeChar.valueText.text = (GeneralFunctions.GetDistance(planeCharacteristic.range) / 1000).ToString("N0");
		rangeChar.valueUnitText.text = GeneralFunctions.GetDistanceUnit();
		rangeChar.circleImage.fillAmount = (float)GeneralFunctions.GetDistance(planeCharacteristic.range) / (float)GeneralFunctions.GetDistance(rangeMax);

		weightChar.valueText.text = GeneralFunctions.GetWeight(planeCharacteristic.weight).ToString("N0");
		weightChar.valueUnitText.text = GeneralFunctions.GetWeightUnit();
		weightChar.circleImage.fillAmount = (float)GeneralFunctions.GetWeight(planeCharacteristic.weight) / (float)GeneralFunctions.GetWeight(weightMax);

		seatsChar.valueText.text = planeCharacteristic.seats.ToString("N0");
		seatsChar.circleImage.fillAmount = planeCharacteristic.seats / seatsMax;


		priceCoinsText.text = planeCharacteristic.price.ToString("N0");
		// Credit price is the coin price divided by the converter, so 25,000 becomes 250.
		priceCreditsText.text = (planeCharacteristic.price / coinsToCreditsConverter).ToString("N0");

		if (planeCharacteristic.forSubscription == true)
			planeForSubscription = true;
		else
			planeForSubscription = false;
	}

	/// <summary>
	/// Dispatches on the clicked button's GameObject name, so renaming a button in the scene
	/// disconnects its action. Shop-opening branches subscribe to money changes before loading the
	/// popup, and the arrow branches are ignored while canClick is false.
	/// </summary>
	public override void PerformClickActions(GameObject button, int id)
	{
		base.PerformClickActions(button, id);

		if (button.name == "BackButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			// Subscribed before loading so the garage model is rebuilt at the transition's
			// midpoint.
			AssetsLoaderManager.onMiddleTransitionReached += AssetsLoaderManager_onMiddleTransitionReached;
			AssetsLoader.Load(GUIInterfaceNames.GarageInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
		}
		if (button.name == "CreditsButton")
		{
			GarageInterface.onMoneyChanged += GarageInterface_onMoneyChanged;

			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
			AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
		}
		if (button.name == "CoinsButton")
		{
			GarageInterface.onMoneyChanged += GarageInterface_onMoneyChanged;

			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
			AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
		}
		if (button.name == "MainMenuButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			AssetsLoader.Load(SceneNames.TitleScreen.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen);
		}
		if (button.name == "ProgressButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			AssetsLoader.Load(PopupNames.StatisticsPopup.ToString(), this);
		}
		if (button.name == "BuyCoinsPlaneButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			BuyPlane(true);
		}
		if (button.name == "BuyCreditsPlaneButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			BuyPlane(false);
		}
		if (button.name == "SelectPlaneButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			SelectPlane();
		}
		if (button.name == "ShareButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			// FacebookShareSuccess is the share callback and only grants anything when the Fokker
			// is shown and not yet owned.
			FbFunctions.Instance.ShareOnFacebook(FacebookShareSuccess);
		}
		if (button.name == "LeftArrowButton" && canClick)
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			NextPlane(-1);
		}
		if (button.name == "RightArrowButton" && canClick)
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			NextPlane(1);
		}
		if (button.name == "ShopButton")
		{
			GarageInterface.onMoneyChanged += GarageInterface_onMoneyChanged;

			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
			AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
		}
		if (button.name == "SubscribeButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
			AssetsLoader.Load(PopupNames.SubscriptionPopup.ToString(), this);
		}
	}

	/// <summary>
	/// One-shot handler: it unsubscribes itself first, then spawns the model for
	/// GameStatus.SelectedPlane at the transition's midpoint.
	/// </summary>
	void AssetsLoaderManager_onMiddleTransitionReached()
	{
		AssetsLoaderManager.onMiddleTransitionReached -= AssetsLoaderManager_onMiddleTransitionReached;

		planeVisual = Singleton<GarageProperties>.Instance.InstantiatePlane(GameStatus.SelectedPlane);
	}

	/// <summary>
	/// Charges the player and records currentPlane as owned. With coins true it checks and spends
	/// TotalDollars at the full price; otherwise it uses TotalCoins at price / 100 truncated, so
	/// 12,550 costs 125. When funds fall short it opens the money shop and returns with nothing
	/// spent. Passing subscription true skips payment entirely.
	/// </summary>
	void BuyPlane(bool coins, bool subscription = false)
	{
		if (!subscription)
		{
			if (coins == true)
			{
				if (GameStatus.TotalDollars < planeCharacteristic.price)
				{
					GarageInterface.onMoneyChanged += GarageInterface_onMoneyChanged;

					AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
					return;
				}

				GameStatus.TotalDollars -= planeCharacteristic.price;
			}
			else
			{
				if (GameStatus.TotalCoins < (int)(planeCharacteristic.price / coinsToCreditsConverter))
				{
					GarageInterface.onMoneyChanged += GarageInterface_onMoneyChanged;

					AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
					return;
				}

				GameStatus.TotalCoins -= (int)(planeCharacteristic.price / coinsToCreditsConverter);
			}
		}

		if (newPlaneImage.gameObject.activeInHierarchy)
		{
			newPlaneImage.gameObject.SetActive(false);
		}

		// Records the plane from the model on display, so planeVisual has to belong to
		// currentPlane at this point.
		SetupPlaneToAddInSave();

		// SelectPlane then selects it, saves and reloads the garage once GameStatus reports it as
		// owned.
		SelectPlane();

		RefreshPlayerStats();

		// Buying the Antonov pushes the special offer counter 10 entries further and saves
		// immediately.
		if (currentPlane == PlaneName.Antonov)
		{
			GameStatus.NumberOfGameEntriesToShowSpecialOffer += 10;

			GameStatus.SaveGameStatus(false);
		}
	}

	/// <summary>
	/// Builds the saved look of a newly bought plane. Body colours are read per material from the
	/// model's _Color property, while spinner holder, spinner, wheels and cockpit default to black.
	/// The four text labels are copied from their TextMeshPro components, and the result is wrapped
	/// in a MyPlane and passed to GameStatus.BuyPlane.
	/// </summary>
	void SetupPlaneToAddInSave()
	{
		//plane body color
		List<CustomColor> bodyColor = new List<CustomColor>();

		// One colour per body material, in material order, so the saved list lines up with that
		// renderer's material slots.
		for (int i = 0; i < planeVisual.bodyColor.materials.Length; i++)
		{
			Color tmpColor = planeVisual.bodyColor.materials[i].GetColor("_Color");

			bodyColor.Add(new CustomColor(tmpColor.r, tmpColor.g, tmpColor.b, tmpColor.a));
		}


		//default colors
		Color spinnerHolderColor = new Color(0, 0, 0, 255);
		Color spinnerColor = new Color(0, 0, 0, 255);
		Color wheelsColor = new Color(0, 0, 0, 255);
		Color cockpitColor = new Color(0, 0, 0, 255);

		//text
		string leftWing = null, rightWing = null, bodyLeft = null, tailLeft = null;

		//leftWing
		leftWing = planeVisual.leftWingText.GetComponent<TMPro.TextMeshPro>().text;

		//rightWing
		rightWing = planeVisual.rightWingText.GetComponent<TMPro.TextMeshPro>().text;

		//bodyLeft
		bodyLeft = planeVisual.bodyLeftText.GetComponent<TMPro.TextMeshPro>().text;

		//tailLeft
		tailLeft = planeVisual.tailLeftText.GetComponent<TMPro.TextMeshPro>().text;  

		//finish
		UpgradeVisual myPlaneVisual = new UpgradeVisual(bodyColor, new CustomColor(spinnerHolderColor.r, spinnerHolderColor.g, spinnerHolderColor.b, spinnerHolderColor.a), new CustomColor(spinnerColor.r, spinnerColor.g, spinnerColor.b, spinnerColor.a),
																  new CustomColor(wheelsColor.r, wheelsColor.g, wheelsColor.b, wheelsColor.a), new CustomColor(cockpitColor.r, cockpitColor.g, cockpitColor.b, cockpitColor.a), leftWing, rightWing, bodyLeft, tailLeft);

		MyPlane plane = new MyPlane(currentPlane, myPlaneVisual);

		GameStatus.BuyPlane(plane);
	}

	/// <summary>
	/// Submits achievements, then either selects an owned plane or, for an unowned one, hands off
	/// to BuyPlane with payment skipped; that call records the plane and calls SelectPlane again.
	/// </summary>
	void SelectPlane()
	{
		//achievement
		if (GameStatus.SelectedPlane != currentPlane)
		{
			// Counts only when switching to a plane other than the one already selected.
			Singleton<GameManager>.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_trying_new_things);
		}

		//achievement
		if (planeNumber == GameStatus.GetMyOwnedPlaneNumber())
		{
			// Awarded when the number of owned planes equals the number of PlaneName values.
			Singleton<GameManager>.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_i_like_planes);
		}

		//select
		if (GameStatus.OwnedPlane(currentPlane) == false)
		{
			Debug.Log("BUY PLANE");
			// Unowned planes reach here when the select button is showing for them, such as a
			// subscription plane for a subscribed player; no money is taken.
			BuyPlane(true, true);
		}
		else
		{
			// Saved before the garage reload so the midpoint handler spawns this plane.
			GameStatus.SelectedPlane = currentPlane;
			GameStatus.SaveGameStatus(false);

			AssetsLoaderManager.onMiddleTransitionReached += AssetsLoaderManager_onMiddleTransitionReached;
			AssetsLoader.Load(GUIInterfaceNames.GarageInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
		}
	}

	/// <summary>
	/// Cleared by NextPlane and restored one second later by EnableClick, throttling the arrow
	/// buttons.
	/// </summary>
	bool canClick = true;

	void EnableClick()
	{
		canClick = true;
	}

	void NextPlane(int val)
	{
		canClick = false;
		// Invoke finds the method by its name string, so renaming EnableClick stops the arrows
		// from re-enabling.
		Invoke("EnableClick", 1f);

		intCurrentPlane += val;

		// Wraps both ways: with 5 planes, stepping right from index 4 gives 0 and stepping left
		// from 0 gives 4.
		if (intCurrentPlane >= planeNumber)
			intCurrentPlane = 0;
		else if (intCurrentPlane < 0)
			intCurrentPlane = planeNumber - 1;

		currentPlane = allPlanes[intCurrentPlane];

		//plane visual
		planeVisual = Singleton<GarageProperties>.Instance.InstantiatePlane(currentPlane);

		// If a share already succeeded, visiting the unowned Fokker grants it straight away.
		if (GameStatus.ShareOnFacebook == true)
			FacebookShareSuccess();

		// Navigating always leaves the stats visible and the coming soon panel hidden.
		if (statsHolder.activeInHierarchy == false)
			statsHolder.SetActive(true);

		if (comingSoonHolder.activeInHierarchy == true)
			comingSoonHolder.SetActive(false);

		RefreshPlaneInfo();

		RefreshButtons();

		// The new plane badge shows once: a NewPlaneShow of 0 or 1 allows it, and setting 2 keeps
		// it from appearing again.
		if (GameStatus.NewPlaneShow <= 1 && currentPlane == GameStatus.NewPlaneName)
		{
			newPlaneImage.gameObject.SetActive(true);

			GameStatus.NewPlaneShow = 2; //A aratat
		}
		else
		{
			newPlaneImage.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Chooses the action buttons from ownership, subscription and plane. An owned plane gets
	/// select, or subscribe instead when it is a subscription plane and the player is not
	/// subscribed. An unowned Fokker gets share only, and an unowned subscription plane gets select
	/// if subscribed, else subscribe. Other unowned planes get both buy buttons.
	/// </summary>
	void RefreshButtons()
	{
		if (GameStatus.OwnedPlane(currentPlane) == true) //AVEM AVIONUL
		{
			Debug.Log("OWNED " + planeForSubscription);

			if (planeForSubscription == true && GameStatus.Subscription == false)
			{
				Debug.Log("NOT SUBSCRIBED");

				selectPlaneButton.gameObject.SetActive(false);
				subscribeButton.gameObject.SetActive(true);
			}
			else
			{
				Debug.Log("SUBSCRIBED");
				selectPlaneButton.gameObject.SetActive(true);
				subscribeButton.gameObject.SetActive(false);
			}

			buyCoinsPlaneButton.gameObject.SetActive(false);
			buyCreditsPlaneButton.gameObject.SetActive(false);
			shareButton.gameObject.SetActive(false);
		}
		else //NU AVEM AVIONUL
		{
			if (currentPlane != PlaneName.Fokker)
			{
				if (planeForSubscription == true)
				{
					if (GameStatus.Subscription == true)
					{
						subscribeButton.gameObject.SetActive(false);
						selectPlaneButton.gameObject.SetActive(true);
					}
					else
					{
						subscribeButton.gameObject.SetActive(true);
						selectPlaneButton.gameObject.SetActive(false);
					}

					buyCoinsPlaneButton.gameObject.SetActive(false);
					buyCreditsPlaneButton.gameObject.SetActive(false);
				}
				else
				{
					subscribeButton.gameObject.SetActive(false);
					buyCoinsPlaneButton.gameObject.SetActive(true);
					buyCreditsPlaneButton.gameObject.SetActive(true);
					selectPlaneButton.gameObject.SetActive(false);
				}

				shareButton.gameObject.SetActive(false);
			}
			else
			{
				buyCoinsPlaneButton.gameObject.SetActive(false);
				buyCreditsPlaneButton.gameObject.SetActive(false);
				selectPlaneButton.gameObject.SetActive(false);
				shareButton.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Share reward: only an unowned Fokker on screen is granted, by recording it and swapping the
	/// share button for select; setting ShareOnFacebook also lets NextPlane grant it later.
	/// </summary>
	void FacebookShareSuccess()
	{
		if (currentPlane == PlaneName.Fokker && GameStatus.OwnedPlane(PlaneName.Fokker) == false)
		{
			GameStatus.ShareOnFacebook = true;

			SetupPlaneToAddInSave();

			buyCoinsPlaneButton.gameObject.SetActive(false);
			buyCreditsPlaneButton.gameObject.SetActive(false);
			selectPlaneButton.gameObject.SetActive(true);
			shareButton.gameObject.SetActive(false);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// Removing a handler that was never added has no effect, so both are removed
		// unconditionally.
		AssetsLoaderManager.onMiddleTransitionReached -= AssetsLoaderManager_onMiddleTransitionReached;
		GarageInterface.onMoneyChanged -= GarageInterface_onMoneyChanged;
	}

	/// <summary>
	/// Runs for any popup; it drops the money handler and redraws the top bar and buttons, since a
	/// purchase or subscription may have changed what is available.
	/// </summary>
	public override void PopupWasClosed(string name)
	{
		base.PopupWasClosed(name);

		GarageInterface.onMoneyChanged -= GarageInterface_onMoneyChanged;

		RefreshPlayerStats();
		RefreshButtons();
	}
}
