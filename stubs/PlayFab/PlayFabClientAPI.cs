// Stand-in for the PlayFab client SDK (namespace PlayFab): log-in with Facebook (the account made on the first one),
// account linking, user data and server time, kept in a local JSON file (playfab_userdata.json under
// Application.persistentDataPath) so a cloud save made in one run can be loaded in a later one. The account is found
// from the Facebook stand-in's local user, the holder of the current access token. Every callback is called at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId = string.Empty;
    }

    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        // The PlayFab account this session is logged in to; null until a log-in.
        static string session;

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Store store = Store.Load();
            if (!store.Accounts.TryGetValue(FacebookUser(), out session))
            {
                session = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
                store.Accounts[FacebookUser()] = session;
                store.Save();
            }
            Debug.Log("PlayFab: logged in as " + session);
            resultCallback?.Invoke(new LoginResult { PlayFabId = session });
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Store store = Store.Load();
            store.Accounts[FacebookUser()] = session;
            store.Save();
            Debug.Log("PlayFab: Facebook account linked to " + session);
            resultCallback?.Invoke(new LinkFacebookAccountResult());
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Dictionary<string, UserDataRecord> records;
            Store.Load().UserData.TryGetValue(request.PlayFabId ?? session, out records);
            var data = (records ?? new Dictionary<string, UserDataRecord>())
                .Where(r => request.Keys == null || request.Keys.Contains(r.Key))
                .ToDictionary(r => r.Key, r => r.Value);
            Debug.Log("PlayFab: read " + data.Count + " user data keys of " + (request.PlayFabId ?? session));
            resultCallback?.Invoke(new GetUserDataResult { Data = data });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Store store = Store.Load();
            Dictionary<string, UserDataRecord> records;
            if (!store.UserData.TryGetValue(session, out records)) store.UserData[session] = records = new Dictionary<string, UserDataRecord>();
            foreach (KeyValuePair<string, string> pair in request.Data ?? new Dictionary<string, string>())
                records[pair.Key] = new UserDataRecord { Value = pair.Value, LastUpdated = DateTime.UtcNow };
            store.Save();
            Debug.Log("PlayFab: wrote user data " + string.Join(", ", (request.Data ?? new Dictionary<string, string>()).Keys) + " of " + session);
            resultCallback?.Invoke(new UpdateUserDataResult());
        }

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            resultCallback?.Invoke(new GetTimeResult { Time = DateTime.UtcNow });
        }

        /// <summary>The Facebook user whose account is looked for: the holder of the current access token.</summary>
        static string FacebookUser()
        {
            return "facebook:" + Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
        }

        /// <summary>The local file: which account each Facebook user logs in to, and each account's user data.</summary>
        sealed class Store
        {
            public Dictionary<string, string> Accounts = new Dictionary<string, string>();
            public Dictionary<string, Dictionary<string, UserDataRecord>> UserData = new Dictionary<string, Dictionary<string, UserDataRecord>>();

            static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playfab_userdata.json"); } }

            public static Store Load()
            {
                return File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
            }

            public void Save()
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
            }
        }
    }
}
