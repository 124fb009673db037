// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Init, a log-in that succeeds at once with a local user
// and an access token, a share that succeeds, a Graph API answered from the local user (id and name; no friends,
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
        /// <summary>
        /// Error is always null and Cancelled always false in this stub, unlike the SDK, where a
        /// failed or dismissed dialog or request sets them.
        /// </summary>
        public string Error { get { return null; } }
        public bool Cancelled { get { return false; } }
        public string RawResult { get; private set; }

        public static FacebookResult Answer(object body) { return new FacebookResult { RawResult = JsonConvert.SerializeObject(body) }; }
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

        /// <summary>
        /// Here Init calls onInitComplete before returning and never calls onHideUnity, while the
        /// SDK initializes asynchronously and calls onHideUnity when its dialogs cover the game.
        /// </summary>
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

        /// <summary>
        /// Unlike the SDK, no dialog is shown and log-in never fails or is cancelled. Requested
        /// permissions are split on commas, trimmed and added to those of the current token, and
        /// each call makes a new random token string.
        /// </summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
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
            Debug.Log("FB: shared " + contentURL + " \"" + contentTitle + "\"");
            callback?.Invoke(FacebookResult.Answer(new Dictionary<string, object> { { "postId", Guid.NewGuid().ToString("N") } }));
        }

        /// <summary>Answers a Graph query from the local user: "me" gives its id and name, any other query (friends, scores,
        /// picture) an empty list.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            callback?.Invoke(FacebookResult.Answer(query.Split('?')[0] == "me"
                ? new Dictionary<string, object> { { "id", LocalUserId }, { "name", LocalUserName } }
                : new Dictionary<string, object> { { "data", new object[0] } }));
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
