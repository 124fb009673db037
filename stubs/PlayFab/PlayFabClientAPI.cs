// Stand-in for the PlayFab client SDK (namespace PlayFab): log-in with Facebook, account linking, user data and server
// time, kept in a local JSON file (playfab_userdata.json under Application.persistentDataPath) so a cloud save made in
// one run can be loaded in a later one. A Facebook token is resolved to its user through the Facebook stand-in's
// current access token, as PlayFab asks Facebook. Every callback is called at once.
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
        public string ApiEndpoint;
        public string ErrorMessage;
        public string GenerateErrorReport() { return ApiEndpoint + ": " + ErrorMessage; }
    }

    public static class PlayFabClientAPI
    {
        // The PlayFab account this session is logged in to; null until a log-in.
        static string session;

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            const string api = "/Client/LoginWithFacebook";
            string facebookUser = FacebookUser(request.AccessToken);
            if (facebookUser == null) { Fail(api, "Invalid Facebook token", errorCallback); return; }
            Store store = Store.Load();
            string id;
            if (!store.Accounts.TryGetValue("facebook:" + facebookUser, out id))
            {
                if (request.CreateAccount != true) { Fail(api, "User not found", errorCallback); return; }
                id = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
                store.Accounts["facebook:" + facebookUser] = id;
                store.Save();
            }
            session = id;
            Debug.Log("PlayFab: logged in as " + id);
            resultCallback?.Invoke(new LoginResult { PlayFabId = id });
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            const string api = "/Client/LinkFacebookAccount";
            if (session == null) { Fail(api, "Must be logged in to call this method", errorCallback); return; }
            string facebookUser = FacebookUser(request.AccessToken);
            if (facebookUser == null) { Fail(api, "Invalid Facebook token", errorCallback); return; }
            Store store = Store.Load();
            string linked;
            if (store.Accounts.TryGetValue("facebook:" + facebookUser, out linked) && linked != session && request.ForceLink != true)
            {
                Fail(api, "This Facebook account is already linked to another player", errorCallback);
                return;
            }
            store.Accounts["facebook:" + facebookUser] = session;
            store.Save();
            Debug.Log("PlayFab: Facebook account linked to " + session);
            resultCallback?.Invoke(new LinkFacebookAccountResult());
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            const string api = "/Client/GetUserData";
            if (session == null) { Fail(api, "Must be logged in to call this method", errorCallback); return; }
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
            const string api = "/Client/UpdateUserData";
            if (session == null) { Fail(api, "Must be logged in to call this method", errorCallback); return; }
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
            if (session == null) { Fail("/Client/GetTime", "Must be logged in to call this method", errorCallback); return; }
            resultCallback?.Invoke(new GetTimeResult { Time = DateTime.UtcNow });
        }

        /// <summary>The Facebook user a token belongs to: the holder of the current access token, if it is that token.</summary>
        static string FacebookUser(string token)
        {
            Facebook.Unity.AccessToken current = Facebook.Unity.AccessToken.CurrentAccessToken;
            return current != null && !string.IsNullOrEmpty(token) && current.TokenString == token ? current.UserId : null;
        }

        static void Fail(string api, string message, Action<PlayFabError> errorCallback)
        {
            Debug.Log("PlayFab: " + api + " failed: " + message);
            errorCallback?.Invoke(new PlayFabError { ApiEndpoint = api, ErrorMessage = message });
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
