/*
 * Delegate signatures shared by the game's buttons, shops, cloud operations and screen
 * transitions; all of them return void.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;

public delegate void BackButtonPressed ();
public delegate void ButtonClick(GameObject button, int id);
public delegate void ButtonDown(GameObject button, int id);
public delegate void ButtonUp(GameObject button, int id);
public delegate void CanWatchRewardedVideoInCoinsShop ();
public delegate void CanWatchRewardedVideoInDollarsShop ();
/// <summary>
/// Reports which cloud step ran and whether it is waiting, succeeded or failed.
/// </summary>
public delegate void CloudOperation (Operation operation, ResultOperation result);
public delegate void NegativeTransitionDone ();
public delegate void PositiveTransitionDone ();
