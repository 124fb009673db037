/*
 * Records one placed prefab by name, together with a snapshot of its Transform taken at
 * construction.
 */
using UnityEngine;

[System.Serializable]
public class Building
{
    public SerializableTransform transform;
    public string prefabName;

    public Building(Transform transform, string prefabName)
    {
        this.transform = new SerializableTransform(transform);
        this.prefabName = prefabName;
    }
}
