using UnityEngine;


public class TerrainDistance : MonoBehaviour
{
    Terrain terrain;
    float distance = 500000f;

    // Use this for initialization
    void Awake() {
        terrain = transform.GetComponent<Terrain>();
    }

    // Update is called once per frame
    void Update() {
        terrain.basemapDistance = distance;
    }
}
