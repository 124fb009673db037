/*
 * Stores a collider's placement as a value record. The constructor snapshots the live Transform
 * and keeps the prefab name, center and size as given.
 */
using UnityEngine;

[System.Serializable]
public class SerializableCollider
{
    public SerializableTransform transform;
    public string prefabName;
    public Vector3  center;
    public Vector3 size;

    public SerializableCollider(Transform transform, string prefabName, Vector3 center, Vector3 size)
    {
        this.transform = new SerializableTransform(transform);
        this.prefabName = prefabName;
        this.center = center;
        this.size = size;
    }
}
