/*
 * Declares a component that has no fields and no behaviour.
 */
using Framework.Managers;
using UnityEngine;
using UnityEngine.UI;

public class TFAtlasRenderer : MonoBehaviour {
}
