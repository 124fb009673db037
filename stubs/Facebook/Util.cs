// Stand-in for the Facebook SDK sample helper Util the game uses (here in Facebook.Unity, where the caller looks):
// the Graph path of a user's picture, the picture URL read from that path's answer, and error logging.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class Util
    {
        public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
        {
            var query = new List<string> { "redirect=false" };
            if (width.HasValue) query.Add("width=" + width.Value);
            if (height.HasValue) query.Add("height=" + height.Value);
            if (type != null) query.Add("type=" + type);
            return "/" + facebookID + "/picture?" + string.Join("&", query);
        }

        /// <summary>The url inside a picture answer: {"data": {"url": ...}}.</summary>
        public static string DeserializePictureURLString(string response)
        {
            var answer = MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
            object data, url;
            if (answer == null || !answer.TryGetValue("data", out data)) return null;
            var picture = data as Dictionary<string, object>;
            return picture != null && picture.TryGetValue("url", out url) ? url as string : null;
        }

        public static void LogError(string message) { Debug.LogError(message); }
    }
}
