/*
 * Component that stores one latitude value on a Unity game object.
 */
using UnityEngine;

public class CityLatitude : MonoBehaviour
{
	/// <summary>
	/// Public, so Unity serializes it and exposes it in the Inspector.
	/// </summary>
	public float latitude;
}
