/*
 * Asks the player to rate the game: Start sets its localized labels and PerformClickActionsPopup
 * handles its two answers.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatePopup : GenericPopup
{
    [SerializeField]
    Text rateText;
    [SerializeField]
    Text awesomeText;
    [SerializeField]
    Text needsWorkText;

    public override void Start()
    {
        base.Start();
        rateText.text = TextLoaderManager.GetText(TextIds.RateOurGame.ToString()) + " !";
        awesomeText.text = TextLoaderManager.GetText(TextIds.ItsGreat.ToString());
        needsWorkText.text = TextLoaderManager.GetText(TextIds.NeedsWork.ToString());
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        // Only the positive answer sets RateSeen and saves it before opening the store listing.
        if (button.name == "Great")
        {
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("Rate:Great");
            GameStatus.RateSeen = true;
            GameStatus.SaveGameStatus();
            Application.OpenURL("market://details?id=com.example.flightgame");
            
            ClosePopup();
        }
        // Records the answer and closes, leaving RateSeen unchanged.
        if (button.name == "SoAndSo")
        {
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("Rate:NeedsWork");
            ClosePopup();
        }
    }
}
