/*
 * Quits the application when Escape is pressed; the key is checked every frame.
 */
using UnityEngine;

public class TFESC : MonoBehaviour {
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }
}
