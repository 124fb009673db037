/*
 * Offers a fixed dollar prize for watching a rewarded video, using the garage interface's
 * TimeManager as a cooldown. Start subscribes to the garage's static "can watch" event and sets
 * the watch button: while a cooldown is saved it polls the remaining time every 0.3 s, otherwise
 * it enables the button only if an ad is available. After a video it credits the prize on
 * completion, has the garage renew its timer, re-reads that timer and checks again. OnDestroy
 * removes the static subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardPopup : GenericPopup
{
	[SerializeField]
	Text dailyRewardText;
	[SerializeField]
	Text prizeText;
	[SerializeField]
	Text watchText;
	[SerializeField]
	MyButton watchVideoButton;

	TimeManager rewardedVideoTimeManager;
	/// <summary>
	/// Added to both TotalDollars and AllTimeDollars on a completed video; the "N0" format shows it
	/// with group separators and no decimals.
	/// </summary>
	int prize = 50000;

	public override void Start ()
	{
		base.Start ();
		rewardedVideoTimeManager = parent.GetComponent<GarageInterface> ().rewardedVideoTimeManager;
		GarageInterface.onCanWatchRewardedVideo += DailyRewardPopup_onCanWatchRewardedVideo;
		CheckTimeForRewardedVideo ();

		dailyRewardText.text = TextLoaderManager.GetText (TextIds.DailyReward.ToString (), true);
		prizeText.text = prize.ToString ("N0");
	}

	void DailyRewardPopup_onCanWatchRewardedVideo ()
	{
		// Stops the ShowRemainingTime polling started in CheckTimeForRewardedVideo, so the
		// countdown no longer overwrites the label.
		CancelInvoke ();
		watchVideoButton.interactable = true;
		watchText.text = TextLoaderManager.GetText (TextIds.Watch.ToString (), true);
	}

	void CheckTimeForRewardedVideo ()
	{
		// A saved timer entry means the cooldown is still running.
		if (rewardedVideoTimeManager.CheckIfExistInSave ()) {
			InvokeRepeating ("ShowRemainingTime", 0, 0.3f);
			watchVideoButton.interactable = false;
			watchText.text = string.Empty;
		} else {
			if (Advertisements.Instance.IsRewardVideoAvailable ()) {
				watchVideoButton.interactable = true;
				watchText.text = TextLoaderManager.GetText (TextIds.Watch.ToString (), true);
			} else {
				watchVideoButton.interactable = false;
				watchText.text = TextLoaderManager.GetText (TextIds.Watch.ToString (), true);
			}
		}
	}

	void ShowRemainingTime ()
	{
		watchText.text = rewardedVideoTimeManager.GetRemainingTime ();
	}

	void VideoWatched (bool complete)
	{
		if (complete) {
			GameStatus.TotalDollars += prize;
			GameStatus.AllTimeDollars += prize;
			GameStatus.SaveGameStatus (false);
		}
		// Runs whether or not the video completed; the timer field is then re-read because the
		// garage may hold a new instance.
		parent.GetComponent<GarageInterface> ().RenewTimeManager (true);
		rewardedVideoTimeManager = parent.GetComponent<GarageInterface> ().rewardedVideoTimeManager;
		CheckTimeForRewardedVideo ();
	}

	public override void PerformClickActionsPopup (GameObject button, int id)
	{
		base.PerformClickActionsPopup (button, id);

		if (button.name == "ShowVideoButton") {
			// Disabled at once so the button cannot request a second video while one is showing.
			watchVideoButton.interactable = false;
			GameManager.Instance.Analytics.NewDesignEvent ("VideoWatched:DailyReward");
			Advertisements.Instance.ShowRewardedVideo (VideoWatched);
		}
		if (button.name == "CancelButton") {
			ClosePopup (true);
		}
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		GarageInterface.onCanWatchRewardedVideo -= DailyRewardPopup_onCanWatchRewardedVideo;
	}
}
