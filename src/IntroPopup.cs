/*
 * Plays the intro animation on start and can switch to the main scene when called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroPopup : MonoBehaviour
{
	
	// Use this for initialization
	private void Start ()
	{
	    transform.GetComponent<Animator>().SetTrigger("Start");
	}
	
	public void LoadNewScene()
	{
	    SceneManager.LoadScene("MainScene");
	}
}
