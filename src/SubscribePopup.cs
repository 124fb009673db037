/*
 * Builds a popup with three social-follow cards (YouTube, Instagram, Facebook), each offering a
 * one-time coin reward. Start fills in the localized labels. For each card it shows either the
 * reward variant or the plain variant, depending on whether GameStatus already records that
 * category as paid. A button tap pays the reward at most once per category, saves, then opens the
 * service's page and closes the popup. Display and payout both read the same FreeCoinsCategory
 * records, so a paid card shows its plain variant the next time the popup starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubscribePopup : GenericPopup
{
    [SerializeField] private GameObject subscribeYoutubeWithPrizeHolder;
    [SerializeField] private GameObject subscribeYoutubeWithoutPrizeHolder;
    [SerializeField] private Text titleText;
    [SerializeField] private Text subscribeYoutubeWithPrizeText;
    [SerializeField] private Text subscribeWithoutWithoutPrizeText;
    [SerializeField] private Text youTubePrizeText;
    [SerializeField] private Text subscribeTitle;

    [SerializeField] private GameObject subscribeInstagramWithPrizeHolder;
    [SerializeField] private GameObject subscribeInstagramWithoutPrizeHolder;
    [SerializeField] private Text subscribeInstagramWithPrizeText;
    [SerializeField] private Text subscribeInstagramWithoutPrizeText;
    [SerializeField] private Text instagramPrizeText;
    [SerializeField] private Text followTitle;

    [SerializeField] private GameObject likeFacebookWithPrizeHolder;
    [SerializeField] private GameObject likeFacebookWithoutPrizeHolder;
    [SerializeField] private Text likeFacebookWithPrizeText;
    [SerializeField] private Text likeFacebookWithoutPrizeText;
    [SerializeField] private Text facebookPrizeText;
    [SerializeField] private Text likeFacebookTitle;

    /// <summary>
    /// Coin reward for each of the three actions. It is shown on every card as "+10" and added to
    /// the totals on the first tap.
    /// </summary>
    private int prize= 10;

    public override void Start()
    {
        base.Start();

        // The title joins two localized words with a space, giving a phrase in the form "Free
        // Coins".
        titleText.text = TextLoaderManager.GetText(TextIds.Free.ToString(), true)+ " "+TextLoaderManager.GetText(TextIds.Coins.ToString(), true) ;

        subscribeYoutubeWithPrizeText.text = TextLoaderManager.GetText(TextIds.Subscribe.ToString(), true);
        subscribeWithoutWithoutPrizeText.text = TextLoaderManager.GetText(TextIds.Subscribe.ToString(), true);
        subscribeTitle.text = TextLoaderManager.GetText(TextIds.Subscribe.ToString(), true)+" "+ TextLoaderManager.GetText(TextIds.On.ToString(), true) +" YOUTUBE";
        youTubePrizeText.text = "+"+ prize.ToString();

        // Shows the reward variant until this category is recorded as paid, then the plain
        // variant. Exactly one of the two holders is active at a time. The same pattern repeats
        // for Instagram and Facebook below.
        if (!GameStatus.FreeCoinsWasGived(FreeCoinsCategory.SubscribeYoutube))
        {
            subscribeYoutubeWithPrizeHolder.SetActive(true);
            subscribeYoutubeWithoutPrizeHolder.SetActive(false);
        }
        else
        {
            subscribeYoutubeWithPrizeHolder.SetActive(false);
            subscribeYoutubeWithoutPrizeHolder.SetActive(true);
        }

        subscribeInstagramWithPrizeText.text = TextLoaderManager.GetText(TextIds.Follow.ToString(), true);
        subscribeInstagramWithoutPrizeText.text = TextLoaderManager.GetText(TextIds.Follow.ToString(), true);
        followTitle.text = TextLoaderManager.GetText(TextIds.FollowUs.ToString(), true) +" "+ TextLoaderManager.GetText(TextIds.On.ToString(), true) + " INSTAGRAM";
        instagramPrizeText.text = "+" + prize.ToString();

        if (!GameStatus.FreeCoinsWasGived(FreeCoinsCategory.SubscribeInstagram))
        {
            subscribeInstagramWithPrizeHolder.SetActive(true);
            subscribeInstagramWithoutPrizeHolder.SetActive(false);
        }
        else
        {
            subscribeInstagramWithPrizeHolder.SetActive(false);
            subscribeInstagramWithoutPrizeHolder.SetActive(true);
        }


        // The Facebook labels are literal English text, except for the "Us" word, which comes from
        // the text loader.
        likeFacebookWithPrizeText.text = "LIKE";
        likeFacebookWithoutPrizeText.text ="LIKE";
        likeFacebookTitle.text =  "LIKE " + TextLoaderManager.GetText(TextIds.Us.ToString(), true) +" ON FACEBOOK" ;
        facebookPrizeText.text = "+" + prize.ToString();

        if (!GameStatus.FreeCoinsWasGived(FreeCoinsCategory.LikeFacebook))
        {
            likeFacebookWithPrizeHolder.SetActive(true);
            likeFacebookWithoutPrizeHolder.SetActive(false);
        }
        else
        {
            likeFacebookWithPrizeHolder.SetActive(false);
            likeFacebookWithoutPrizeHolder.SetActive(true);
        }
    }

    /// <summary>
    /// Runs the base click handling first, then matches the button by its GameObject name. A name
    /// that matches none of the checks does nothing here.
    /// </summary>
    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "CloseButton")
        {
           
            ClosePopup();
        }

        if (button.name == "SubscribeYoutubeButton")
        {
            // Coins go to both the spendable total and the all-time tally. The category is
            // recorded so that a later tap only opens the page. Saving before OpenURL stores the
            // grant before the app hands focus to the browser.
            if (!GameStatus.FreeCoinsWasGived(FreeCoinsCategory.SubscribeYoutube))
            {
                GameStatus.TotalCoins += prize;
                GameStatus.AllTimeCoins += prize;
                GameStatus.AddFreeCoinsCategory(FreeCoinsCategory.SubscribeYoutube);
                GameStatus.SaveGameStatus();
            }

            // The page opens and the popup closes whether or not a reward was paid on this tap.
            Application.OpenURL("http://www.youtube.com/examplestudio");
            ClosePopup();

        }

        if (button.name == "FollowUsInstagramButton")
        {
            // The same once-only payout as the YouTube button, keyed on the Instagram category.
            if (!GameStatus.FreeCoinsWasGived(FreeCoinsCategory.SubscribeInstagram))
            {
                GameStatus.TotalCoins += prize;
                GameStatus.AllTimeCoins += prize;
                GameStatus.AddFreeCoinsCategory(FreeCoinsCategory.SubscribeInstagram);
                GameStatus.SaveGameStatus();
            }
           
            Application.OpenURL("https://www.instagram.com/examplestudio/");
            ClosePopup();
        }

        if (button.name == "LikeOnFacebookButton")
        {
            // The same once-only payout, keyed on the Facebook category.
            if (!GameStatus.FreeCoinsWasGived(FreeCoinsCategory.LikeFacebook))
            {
                GameStatus.TotalCoins += prize;
                GameStatus.AllTimeCoins += prize;
                GameStatus.AddFreeCoinsCategory(FreeCoinsCategory.LikeFacebook);
                GameStatus.SaveGameStatus();
            }

            Application.OpenURL("https://www.facebook.com/examplestudio/");
            ClosePopup();
        }
    }
}
