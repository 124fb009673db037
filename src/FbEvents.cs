/*
 * Static relay that passes error text to any subscribers of onErrorMessage; with no subscribers,
 * nothing happens.
 */
using UnityEngine;

public class FbEvents : MonoBehaviour
{
    public delegate void ErrorMessage(string message);
    public static event ErrorMessage onErrorMessage;

    public static void errorMessage(string message)
    {
        if (onErrorMessage != null)
            onErrorMessage(message);
    }

}
