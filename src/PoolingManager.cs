/*
 * Keeps a pool of inactive cloud objects keyed by weather type and precipitation level. Initialize
 * sets the parent and creates one hidden instance for each configured entry. GetCloud then hands
 * out an inactive matching instance, or creates and pools another from the first matching
 * configuration when none is free.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serves both as an inspector configuration entry, where cloudPrefab is an asset, and as a pool
/// entry, where cloudPrefab holds a scene instance.
/// </summary>
[System.Serializable]
public class WeatherCloudsProperties
{
    public WeatherType weatherType;
    public PrecipitationLevel precipitationsLevel;
    public GameObject cloudPrefab;

}

public class PoolingManager : MonoBehaviour {

    [SerializeField]
    WeatherCloudsProperties[] weatherCloudsProperties;
    List<WeatherCloudsProperties> cloudsObjects;
    Transform cloudParent;

    /// <summary>
    /// Must run before GetCloud, which reads the pool list created here.
    /// </summary>
    public void Initialize(Transform parent){
        cloudParent = parent;
        InstantiateObjects();
    }

    void InstantiateObjects(){
        cloudsObjects = new List<WeatherCloudsProperties>();

        for (int i = 0; i < weatherCloudsProperties.Length; i++){
            WeatherCloudsProperties cloud = new WeatherCloudsProperties();
            cloud.cloudPrefab = Instantiate(weatherCloudsProperties[i].cloudPrefab);
            cloud.cloudPrefab.SetActive(false);
            cloud.weatherType = weatherCloudsProperties[i].weatherType;
            cloud.precipitationsLevel = weatherCloudsProperties[i].precipitationsLevel;
            cloud.cloudPrefab.transform.SetParent( cloudParent );
            cloudsObjects.Add(cloud);
            

        }
    }

    public WeatherCloudsProperties GetCloud (WeatherType _weatherType, PrecipitationLevel _level){
        
        for (int i = 0; i < cloudsObjects.Count; i++){
            // Availability is judged by activeInHierarchy, and the entry is returned still
            // inactive, so the same entry comes back until the caller activates its object.
            if (!cloudsObjects[i].cloudPrefab.activeInHierarchy && cloudsObjects[i].weatherType == _weatherType 
                                                                    && cloudsObjects[i].precipitationsLevel == _level){
                return cloudsObjects[i];
            }
        }

        for (int i = 0; i < weatherCloudsProperties.Length; i++){
            if (weatherCloudsProperties[i].weatherType == _weatherType && weatherCloudsProperties[i].precipitationsLevel == _level){
                WeatherCloudsProperties cloud = new WeatherCloudsProperties();
                cloud.cloudPrefab = Instantiate(weatherCloudsProperties[i].cloudPrefab);
                cloud.cloudPrefab.SetActive(false);
                cloud.weatherType = weatherCloudsProperties[i].weatherType;
                cloud.precipitationsLevel = weatherCloudsProperties[i].precipitationsLevel;
                cloud.cloudPrefab.transform.SetParent( cloudParent );
                cloudsObjects.Add(cloud);
                return cloud;
            }
        }

        // With no matching configuration the result is a new entry with a null cloudPrefab, and it
        // is not added to the pool.
        return new WeatherCloudsProperties();
    }
}
