/*
 * Switches which airport's collider group is active. Each group is a scene object named
 * "BoxCollidersHolder_" plus the enum member name. The previous group's children are turned off at
 * once, and the new group's children are turned on one per frame by a coroutine. Calls that repeat
 * the stored airport string do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColliderManager : MonoBehaviour
{
    //Managing the box colliders sets for airports.
    AirportsEnum lastAirport = new AirportsEnum();
    string airport = string.Empty;

    #region PublicMethods
    
    public void UpdateColliders(string airport)
    {
        if (this.airport != airport)
        {
            DeactivateColliders();
            // A null or empty name only turns the current group off and is stored, so the next
            // real name is treated as a change.
            if (!string.IsNullOrEmpty(airport))
            {
                AirportsEnum airportEnum = (AirportsEnum)System.Enum.Parse(typeof(AirportsEnum), airport);
                ActivateColliders(airportEnum);
            }
            this.airport = airport;
        }
    }
    #endregion

    #region LocalMethods

    private void DeactivateColliders()
    {
        // Stops an unfinished activation so it cannot re-enable children of the group being turned
        // off.
        StopAllCoroutines();
        GameObject boxCollidersParent = GameObject.Find("BoxCollidersHolder_" + lastAirport);
        if (boxCollidersParent != null)
        {
            for (int index = 0; index < boxCollidersParent.transform.childCount; index++)
                boxCollidersParent.transform.GetChild(index).gameObject.SetActive(false);
        }
    }

    private void ActivateColliders(AirportsEnum airport)
    {
        lastAirport = airport;
        Transform boxCollidersParent = GameObject.Find("BoxCollidersHolder_" + airport).transform;
        StartCoroutine(ActivateColliders(boxCollidersParent));
    }

    private IEnumerator ActivateColliders(Transform parent)
    {
        for(int i=0;i<parent.childCount;i++)
        {
            parent.GetChild(i).gameObject.SetActive(true);
            yield return null;
        }
    }
    #endregion
}
