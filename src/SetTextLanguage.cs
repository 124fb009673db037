/*
 * Holds a TextIds value chosen in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;


public class SetTextLanguage : MonoBehaviour
{

	[SerializeField]
	private TextIds textId;


	private void Start()
	{
	}
}
