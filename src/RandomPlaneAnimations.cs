/*
 * Plays two plane fly-by animations. A random plane model is spawned under the first animator and
 * a random trigger is fired; 13 seconds later the same happens on the second animator. Each
 * spawned plane is destroyed 16 seconds after it appears, oldest first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RandomPlaneAnimations : MonoBehaviour {

    [SerializeField] private Animator firstAnimatorController;
    [SerializeField] private Animator secondAnimatorController;

    private List<GameObject> objectToDestroy;

    private PlaneName[] planesName = { PlaneName.AirbusA350, PlaneName.AirbusA380,
        PlaneName.Boeing747, PlaneName.Boeing777,PlaneName.Bombardier, PlaneName.Concorde, PlaneName.Embraer195 };

    public void PlayAnimation()
    {
        StartCoroutine(StartAnim());
    }

    IEnumerator StartAnim()
    {
        objectToDestroy = new List<GameObject>();
        InstantiatePlane(planesName[Random.Range(0, planesName.Length)].ToString(), firstAnimatorController.transform);

        // Random.Range with ints excludes the upper bound, so the trigger name is "1" or "2".
        firstAnimatorController.SetTrigger(Random.Range(1, 3).ToString());

        yield return new WaitForSeconds(13f);

        InstantiatePlane(planesName[Random.Range(0, planesName.Length)].ToString(), secondAnimatorController.transform);
        secondAnimatorController.SetTrigger(Random.Range(1, 3).ToString());
    }

    void InstantiatePlane(string planeName, Transform parent)
    {
        // Prefabs load from Airplanes/Graphics/<plane>-Graphics, so each listed PlaneName needs a
        // matching resource.
        PlaneVisuals planeVisuals = Instantiate(Resources.Load<GameObject>("Airplanes/Graphics/" + planeName + "-Graphics"), parent).GetComponent<PlaneVisuals>();
        planeVisuals.transform.localPosition = Vector3.zero;
        planeVisuals.transform.localRotation = Quaternion.identity;
        planeVisuals.HideJetFire();

        // Lights go on when the game hour is below 7 or above 19.
        if (Singleton<LevelManager>.Instance.gameTimeManager.GetHourOfDay() < 7 || Singleton<LevelManager>.Instance.gameTimeManager.GetHourOfDay() > 19)
        {
            planeVisuals.TurnOnLights(true);
        }
        else
        {
            planeVisuals.TurnOnLights(false);
        }
        planeVisuals.planeShadow.SetActive(false);
        objectToDestroy.Add(planeVisuals.gameObject);
        StartCoroutine(DestroyObject());
    }

    /// <summary>
    /// Each plane starts its own timer, and each timer removes the list's first entry. With planes
    /// spawned at 0 and 13 seconds, the first goes at 16 and the second at 29.
    /// </summary>
    IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(16f);
        if (objectToDestroy.Count > 0)
        {
            Destroy(objectToDestroy[0]);
            objectToDestroy.RemoveAt(0);
        }
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
