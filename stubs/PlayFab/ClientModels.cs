// Stand-in for the PlayFab client SDK's request and result models (PlayFab.ClientModels) the game uses.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithFacebookRequest
    {
        public string TitleId;
        public bool? CreateAccount;
        public string AccessToken;
    }
    public class LoginResult
    {
        public string PlayFabId;
    }

    public class LinkFacebookAccountRequest
    {
        public string AccessToken;
        public bool? ForceLink;
    }
    public class LinkFacebookAccountResult { }

    public class GetUserDataRequest
    {
        public string PlayFabId;
        public List<string> Keys;
    }
    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }
    /// <summary>
    /// This record keeps only the value and its update time, while PlayFab's UserDataRecord also
    /// carries the data's permission.
    /// </summary>
    public class UserDataRecord
    {
        public string Value;
        public DateTime LastUpdated;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }
    public class UpdateUserDataResult { }

    public class GetTimeRequest { }
    public class GetTimeResult
    {
        public DateTime Time;
    }
}
