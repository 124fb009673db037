// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Init, a log-in that succeeds at once with a local user
// and an access token, a share that succeeds, a Graph API answered from the local user (name and id, no friends,
// no scores, no picture), and the app events written to the log. Every callback is called at once.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IGraphResult : IResult { }

    sealed class FacebookResult : ILoginResult, IShareResult, IGraphResult
    {
        public string Error { get; private set; }
        public bool Cancelled { get { return false; } }
        public string RawResult { get; private set; }

        public static FacebookResult Answer(object body) { return new FacebookResult { RawResult = JsonConvert.SerializeObject(body) }; }
        public static FacebookResult Failed(string error) { return new FacebookResult { Error = error, RawResult = string.Empty }; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal AccessToken(string userId, IEnumerable<string> permissions)
        {
            TokenString = Guid.NewGuid().ToString("N");
            UserId = userId;
            Permissions = permissions.ToList();
        }
    }

    public static class FB
    {
        // The user this device signs in as.
        internal const string LocalUserId = "local-user";
        internal const string LocalUserName = "Local Player";

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
        // No Facebook settings exist here, so the app has no id.
        public static string AppId { get { return string.Empty; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("FB: initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Debug.Log("FB: app activated"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (!IsInitialized)
            {
                callback?.Invoke(FacebookResult.Failed("FB.Init has not been called"));
                return;
            }
            IEnumerable<string> asked = (permissions ?? Enumerable.Empty<string>()).SelectMany(p => p.Split(',')).Select(p => p.Trim()).Where(p => p.Length > 0);
            IEnumerable<string> held = AccessToken.CurrentAccessToken == null ? Enumerable.Empty<string>() : AccessToken.CurrentAccessToken.Permissions;
            AccessToken token = new AccessToken(LocalUserId, held.Union(asked));
            AccessToken.CurrentAccessToken = token;
            Debug.Log("FB: logged in as " + LocalUserName + " with " + string.Join(",", token.Permissions));
            callback?.Invoke(FacebookResult.Answer(new Dictionary<string, object>
            {
                { "access_token", token.TokenString }, { "user_id", token.UserId }, { "granted_permissions", token.Permissions }
            }));
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            if (!IsInitialized)
            {
                callback?.Invoke(FacebookResult.Failed("FB.Init has not been called"));
                return;
            }
            Debug.Log("FB: shared " + contentURL + " \"" + contentTitle + "\"");
            callback?.Invoke(FacebookResult.Answer(new Dictionary<string, object> { { "postId", Guid.NewGuid().ToString("N") } }));
        }

        /// <summary>Answers a Graph query from what this device knows: the local user, who has no friends, no scores and no picture.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            callback?.Invoke(Graph(query));
        }

        static FacebookResult Graph(string query)
        {
            if (!IsLoggedIn) return FacebookResult.Failed("An active access token must be used to query information about the current user.");
            string[] parts = query.Split(new[] { '?' }, 2);
            string[] path = parts[0].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string node = path.Length == 0 ? string.Empty : path[0];
            string edge = path.Length > 1 ? path[1] : null;
            bool self = node == "me" || node == LocalUserId;
            if (self && edge == null)
            {
                var user = new Dictionary<string, object> { { "id", LocalUserId } };
                IEnumerable<string> fields = Query(parts, "fields")?.Split(',') ?? new[] { "name" };
                if (fields.Contains("name")) user["name"] = LocalUserName;
                return FacebookResult.Answer(user);
            }
            if ((self && edge == "friends") || path.LastOrDefault() == "scores") return FacebookResult.Answer(new Dictionary<string, object> { { "data", new object[0] } });
            if (self && edge == "picture") return FacebookResult.Failed("The local user has no picture.");
            return FacebookResult.Failed("Unknown path components: /" + parts[0].TrimStart('/'));
        }

        static string Query(string[] parts, string key)
        {
            if (parts.Length < 2) return null;
            foreach (string pair in parts[1].Split('&'))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                if (kv[0] == key) return kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
            }
            return null;
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB: app event " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : string.Empty) + Describe(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB: purchase " + logPurchase + " " + currency + Describe(parameters));
        }

        static string Describe(Dictionary<string, object> parameters)
        {
            return parameters == null || parameters.Count == 0 ? string.Empty : " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        }
    }
}
