/*
 * Drives the customize hub in the garage. It shows the player's money and XP, labels the text and
 * paint options, and routes clicks to the text or paint customizers, the garage, the title screen
 * or popups. Awake resets the garage camera before drawing the top bar. Opening the money shop
 * attaches a money-changed handler so the top bar refreshes while the shop is open; closing any
 * popup or destroying the screen removes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizeInterface : GenericInterfaceController
{
	[SerializeField]
	Text  coinsValueText, creditsValueText, xpValueText, textText, paintText;

	public override void Awake()
	{
		base.Awake();

		Singleton<GarageProperties>.Instance.ResetCameraPosition();

		RefreshPlayerStats();

		textText.text = TextLoaderManager.GetText(TextIds.Text.ToString());
		paintText.text = TextLoaderManager.GetText(TextIds.Paint.ToString());
	}

	void RefreshPlayerStats()
	{
		RefreshTotalCoins();
		RefreshTotalCredits();
		RefreshXP();
	}

	void RefreshTotalCoins()
	{
		// The coins label shows TotalDollars and the credits label shows TotalCoins, matching the
		// plane shop's top bar.
		coinsValueText.text = GameStatus.TotalDollars.ToString("N0");
	}

	void RefreshTotalCredits()
	{
		creditsValueText.text = GameStatus.TotalCoins.ToString("N0");
	}

	void RefreshXP()
	{
		xpValueText.text = GeneralFunctions.ColoredText("XP ", new Color32(0, 171, 235, 255)) + GameStatus.TotalXP.ToString("N0");
	}

	/// <summary>
	/// Actions are chosen by the clicked GameObject's name; the shop branches subscribe to money
	/// changes right after loading the popup.
	/// </summary>
	public override void PerformClickActions(GameObject button, int id)
	{
		base.PerformClickActions(button, id);

		if (button.name == "BackButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			AssetsLoader.Load(GUIInterfaceNames.GarageInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
		}
		if (button.name == "CreditsButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
			AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
			GarageInterface.onMoneyChanged += GarageInterface_onMoneyChanged;
		}
		if (button.name == "CoinsButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
			GarageInterface.onMoneyChanged += GarageInterface_onMoneyChanged;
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
		if (button.name == "CustomizeTextButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			AssetsLoader.Load(GUIInterfaceNames.CustomizeTextInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
		}
		if (button.name == "CustomizePaintButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

			AssetsLoader.Load(GUIInterfaceNames.CustomizePaintInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
		}
	}

	void GarageInterface_onMoneyChanged()
	{
		RefreshPlayerStats();
	}

	/// <summary>
	/// Refreshes the top bar for any closed popup, then drops the money handler added when the shop
	/// was opened.
	/// </summary>
	public override void PopupWasClosed(string name)
	{
		base.PopupWasClosed(name);

		RefreshPlayerStats();

		GarageInterface.onMoneyChanged -= GarageInterface_onMoneyChanged;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// Removing an absent handler does nothing, so this has no effect when no shop was opened.
		GarageInterface.onMoneyChanged -= GarageInterface_onMoneyChanged;
	}
}
