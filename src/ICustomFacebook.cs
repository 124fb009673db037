/*
 * Facebook contract in which results come back through UnityAction callbacks, with separate
 * success and failure callbacks for login.
 */
using UnityEngine.Events;
/// <summary>
/// Interface for Custom Facebook implementations.
/// </summary>
public interface ICustomFacebook
{
    void ActivateApp();

    void CallFBInit();

    void CallFBLogin(UnityAction CompleteMethod, UnityAction CompleteMethodFail);

    void ShareOnFacebook(UnityAction CompleteMethod);

    void GetUserInfo(UnityAction<FbUser> CompleteMethod);

}
