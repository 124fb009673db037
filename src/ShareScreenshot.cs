/*
 * Shows a given screenshot sprite in the assigned UI image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareScreenshot : MonoBehaviour {

    public Image displayImage;

    public void SetImage(Sprite screenshot)
    {
        displayImage.sprite = screenshot;
    }  
}
