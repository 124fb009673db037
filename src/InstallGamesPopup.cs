/*
 * Promotes installing another game and grants a one-time coin prize for it. Start chooses one of
 * two layouts and button sprites depending on whether the InstallGame free-coins category was
 * already granted. Clicking install credits the prize only if it was not yet granted, records the
 * category and saves. It then opens the store page and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstallGamesPopup : GenericPopup
{
	[SerializeField]
	GameObject installWithPrizeHolder;
	[SerializeField]
	GameObject installWithoutPrizeHolder;
	[SerializeField]
	Image installButtonBg;
	[SerializeField]
	Text installTitleText;
	[SerializeField]
	Text installWithPrizeText;
	[SerializeField]
	Text installWithoutPrizeText;
	[SerializeField]
	Text prizeText;
	[SerializeField]
	Sprite installWithPrizeSprite;
	[SerializeField]
	Sprite installWithoutPrizeSprite;

	/// <summary>
	/// Shown as "+10" and added once to TotalCoins and AllTimeCoins.
	/// </summary>
	int prize = 10;

	public override void Start ()
	{
		base.Start ();
		installTitleText.text = TextLoaderManager.GetText (TextIds.Free.ToString(), true) + " " + TextLoaderManager.GetText (TextIds.Credits.ToString(), true);
		installWithPrizeText.text = TextLoaderManager.GetText (TextIds.Install.ToString(), true);
		installWithoutPrizeText.text = TextLoaderManager.GetText (TextIds.Install.ToString(), true);
		prizeText.text = "+" + prize.ToString ();
		if (!GameStatus.FreeCoinsWasGived (FreeCoinsCategory.InstallGame)) {
			installWithPrizeHolder.SetActive (true);
			installWithoutPrizeHolder.SetActive (false);
			installButtonBg.sprite = installWithPrizeSprite;
		} else {
			installWithPrizeHolder.SetActive (false);
			installWithoutPrizeHolder.SetActive (true);
			installButtonBg.sprite = installWithoutPrizeSprite;
		}
	}

	public override void PerformClickActionsPopup (GameObject button, int id)
	{
		base.PerformClickActionsPopup (button, id);

		if (button.name == "CloseButton") {
			ClosePopup (true);
		}
		if (button.name == "InstallButton") {
			// The prize is paid on this click, before the store page opens; later clicks only open
			// the page.
			if(!GameStatus.FreeCoinsWasGived (FreeCoinsCategory.InstallGame))
			{
			GameStatus.TotalCoins += prize;
			GameStatus.AllTimeCoins += prize;
			// Recording the category makes FreeCoinsWasGived return true afterwards, which also
			// switches Start to the no-prize layout.
			GameStatus.AddFreeCoinsCategory(FreeCoinsCategory.InstallGame);
			GameStatus.SaveGameStatus(false);
			}
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.selvonex.trainsim2018");
			ClosePopup (true);
		}
	}
}
