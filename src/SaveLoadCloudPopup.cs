/*
 * Runs a cloud save or load, chosen by GameStatus.saveLoadCloudOperation, and shows its progress.
 * Start subscribes to the static PlayFabManager.onCloudOperation event and then starts the
 * operation. Each callback retitles the popup and shows success, failure or waiting, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveLoadCloudPopup : GenericPopup
{
    public Text titlePopup;
    public Text stateText;
    public Button closeButton;
    

    public override void Start()
    {
        base.Start();

        // Subscribed before the operation starts, so a callback raised during the call below still
        // reaches the popup.
        PlayFabManager.onCloudOperation += PlayFabManager_onCloudOperation;

        if (GameStatus.saveLoadCloudOperation == Operation.Save)
        {
            Singleton<GameManager>.Instance.PlayFabManager.SaveDataOnCloud();
        }
        else
        {
            Singleton<GameManager>.Instance.PlayFabManager.LoadDataFromCloud();
        }
    }

    /// <summary>
    /// The close button is enabled for success and failure and disabled for any other result, which
    /// is shown as waiting. Operations other than save or load are titled as login.
    /// </summary>
    private void PlayFabManager_onCloudOperation(Operation operation, ResultOperation result)
    {
        closeButton.interactable = true;
        if (operation == Operation.Save)
        {
            titlePopup.text = TextLoaderManager.GetText(TextIds.Save.ToString()) + " " + TextLoaderManager.GetText(TextIds.Game.ToString());
        }
        else if(operation == Operation.Load)
        {
            titlePopup.text = TextLoaderManager.GetText(TextIds.Load.ToString()) + " " + TextLoaderManager.GetText(TextIds.Game.ToString());
        }
        else
        {
            titlePopup.text = TextLoaderManager.GetText(TextIds.Login.ToString());
        }

        if (result == ResultOperation.Success)
            stateText.text = TextLoaderManager.GetText(TextIds.Successful.ToString());
        else if (result == ResultOperation.Fail)
            stateText.text = TextLoaderManager.GetText(TextIds.Failed.ToString());
        else
        {
            closeButton.interactable = false;
            stateText.text = TextLoaderManager.GetText(TextIds.Waiting.ToString()) + "...";
        }

    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if(button.name == "CloseButton")
        {
            // Returns to ParentPopup instead of calling ClosePopup.
            AssetsLoader.Load(PopupNames.ParentPopup.ToString());
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The event is static, so without this it would keep calling into a destroyed popup.
        PlayFabManager.onCloudOperation -= PlayFabManager_onCloudOperation;
    }
}
