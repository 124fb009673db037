/*
 * Saves and loads the player's progress as PlayFab user data, logging in through Facebook first
 * when no PlayFab ID is known yet. SaveDataOnCloud and LoadDataFromCloud store the requested
 * operation in currentOperation before logging in, so LoginFacebookSucces can resume that
 * operation once playFabID is set. Each stage reports through the static onCloudOperation event as
 * Waiting, Success or Fail, and that event is the only result callers receive.
 */
using System.Collections.Generic;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class PlayFabManager : MonoBehaviour
{           
    private string playFabID;
    private string saveCloudFileName = "GameSave";
    /// <summary>
    /// Only Save picks the save path after login, and any other value resumes a load.
    /// </summary>
    private Operation currentOperation;

    public static event CloudOperation onCloudOperation;

    public static void TriggerCloudOperation(Operation operation, ResultOperation result)
    {
        if (onCloudOperation != null)
        {
            onCloudOperation(operation, result);
        }
    }

    public void GetServerTime(System.Action<PlayFabError> onServerTimeFailed, System.Action<GetTimeResult> onServerTimeSuccess)
    {
        GetTimeRequest request = new GetTimeRequest();
        // This wrapper takes the failure callback first, while the API call takes the success
        // callback before it.
        PlayFabClientAPI.GetTime(request, onServerTimeSuccess, onServerTimeFailed);
    }

    //----------------------- LINKING WITH FB ---------------------------//
    private void LinkFacebookAccount(string token)
    {
        var request = new LinkFacebookAccountRequest
        {
            AccessToken = token,
            ForceLink = false
        };

        PlayFabClientAPI.LinkFacebookAccount(request, result =>
        {
      
        }, error =>
        {
      
        });
    }


    //---------------------------------- CLOUD SAVE --------------------//
    private void LoginOnPlayFabWithFacebook()
    {

        print("APELEZ FUNCTIA SA MA LOGHEZ CU FACEBOOK");
        // If the Facebook session is missing, Facebook login runs with this method as its success
        // callback, so a successful Facebook login comes back here and goes on to the PlayFab
        // login.
        if (FbFunctions.Instance.IsLoggedIn())
        {
            print("INTRU SA MA LOGHEZ CU FACEBOOK");
            // CreateAccount true makes the first login with a given Facebook token create a
            // PlayFab account instead of failing.
            var request = new LoginWithFacebookRequest
            {
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true,
                AccessToken = AccessToken.CurrentAccessToken.TokenString
            };
            PlayFabClientAPI.LoginWithFacebook(request, result =>
            {
                LoginFacebookSucces(result);
                print("LOGAT CU SUCCES PE PLAYFAB");
            }, error =>
            {
                print("FAIL LA LOGIN PE PLAYFAB");
                LoginFacebookFail(error);
            });
        }
        else
        {
            FbFunctions.Instance.CallFBLogin(LoginOnPlayFabWithFacebook, FailLoginOnPlayFabWithFacebook);
        }
    }

    private void FailLoginOnPlayFabWithFacebook()
    {
        // A failed Facebook login ends the operation as a Login failure, not as a Save or Load
        // failure.
        PlayFabManager.TriggerCloudOperation(Operation.Login, ResultOperation.Fail);
    }

    private void LoginFacebookFail(PlayFabError error)
    {
        PlayFabManager.TriggerCloudOperation(Operation.Login, ResultOperation.Fail);
        print(error.ErrorMessage);
    }

    private void LoginFacebookSucces(LoginResult result)
    {
        playFabID = result.PlayFabId;

        if (currentOperation == Operation.Save)
        {
            SaveDataOnCloud();
        }
        else
        {
            LoadDataFromCloud();
        }
    }

    public void SaveDataOnCloud()
    {
        // Waiting is raised on every call, so a call that must log in first raises it twice: once
        // before the login and once when the operation resumes.
        PlayFabManager.TriggerCloudOperation(Operation.Save, ResultOperation.Waiting);

        currentOperation = Operation.Save;
        if (playFabID != null)
        {
            // The saved properties become JSON, then bytes, are encrypted in place and are stored
            // as Base64 text under the single key saveCloudFileName. The load path undoes these
            // steps in reverse order.
            string data = JsonUtility.ToJson(Singleton<GameManager>.Instance.GameStatus.GetUserSavedProperties());

            byte[] bytes = BinarySerializationUtility.GetBytes(data);

            BinarySerializationUtility.EncryptData(ref bytes);

            data = System.Convert.ToBase64String(bytes);

            var request = new UpdateUserDataRequest()
            {
                Data = new Dictionary<string, string>
                {
                    {saveCloudFileName, data}
                }
            };

            PlayFabClientAPI.UpdateUserData(request, SaveOnCloudSuccess, SaveOnCloudError);
        }
        else
        {
            LoginOnPlayFabWithFacebook();
        }
    }

    private void SaveOnCloudError(PlayFabError error)
    {
        PlayFabManager.TriggerCloudOperation(Operation.Save, ResultOperation.Fail);
        print("SAVE ON CLOUD FAILLLLLLLLLLLL");
        print(error.ErrorMessage);
    }

    private void SaveOnCloudSuccess(UpdateUserDataResult result)
    {
        PlayFabManager.TriggerCloudOperation(Operation.Save, ResultOperation.Success);
        print("SAVE ON CLOUD SUCCESSSSSSSS");
    }

    public void LoadDataFromCloud()
    {
        PlayFabManager.TriggerCloudOperation(Operation.Load, ResultOperation.Waiting);


        currentOperation = Operation.Load;

        if (playFabID != null)
        {
            // Null Keys requests every key in the player's data, and only saveCloudFileName is
            // read from it.
            var request = new GetUserDataRequest()
            {
                PlayFabId = playFabID,
                Keys = null
            };

            PlayFabClientAPI.GetUserData(request, result =>
            {
                // An empty or missing data set leaves the local save untouched but still goes on
                // to report Load success.
                if (result.Data == null || result.Data.Count == 0)
                {
                    Debug.Log("No user data available" + result.Data + "   " + (result.Data == null ? 0 : result.Data.Count));
                }
                else
                {
                    string savedData = result.Data[saveCloudFileName].Value;

                    byte[] decodedBytes = System.Convert.FromBase64String(savedData);
                    BinarySerializationUtility.DecryptData(ref decodedBytes);
                    string loaded = BinarySerializationUtility.GetString(decodedBytes);

                    SavedPlayerProperties mySave = JsonUtility.FromJson<SavedPlayerProperties>(loaded);

                    // The decoded save replaces the game's saved properties before Success is
                    // raised, so listeners see the restored state.
                    Singleton<GameManager>.Instance.GameStatus.SetUserSavedProperties(mySave);
                }

                LoadFromCloudSuccess(result);

            }, error =>
             {

                 LoadFromCloudFail(error);

             });
        }
        else
        {
            LoginOnPlayFabWithFacebook();
        }
    }

    private void LoadFromCloudFail(PlayFabError error)
    {
        PlayFabManager.TriggerCloudOperation(Operation.Load, ResultOperation.Fail);
        print("LOAD FROM CLOUD FAILLLLLLLLLLLLLL");
        print(error.ErrorMessage);
    }

    private void LoadFromCloudSuccess(GetUserDataResult result)
    {
        PlayFabManager.TriggerCloudOperation(Operation.Load, ResultOperation.Success);
        print("LOAD FROM CLOUD SUCCESSSSSSSS");
    }
}
