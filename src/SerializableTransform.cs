/*
 * Keeps position, Euler rotation and scale as plain vectors so a placement can be saved and
 * rebuilt. Every constructor fills all three fields, defaulting rotation to zero and scale to one.
 */
using UnityEngine;

[System.Serializable]
public class SerializableTransform
{
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;

    public SerializableTransform(Vector3 position, Vector3 rotation, Vector3 scale)
    {
        this.position = position;
        this.rotation = rotation;
        this.scale = scale;
    }

    public SerializableTransform(Vector3 position)
    {
        this.position = position;
        rotation = Vector3.zero;
        scale = Vector3.one;
    }

    /// <summary>
    /// Position and rotation are world values but scale is the local one, so a parented object's
    /// stored scale ignores its parent's scale.
    /// </summary>
    public SerializableTransform(Transform transform)
    {
        position = transform.position;
        rotation = transform.eulerAngles;
        scale = transform.localScale;
    }

    public SerializableTransform()
    {
        position = Vector3.zero;
        rotation = Vector3.zero;
        scale = Vector3.one;
    }

    /// <summary>
    /// Vector3 is a struct, so the new instance gets independent copies.
    /// </summary>
    public SerializableTransform(SerializableTransform serializableTransform)
    {
        position = serializableTransform.position;
        rotation = serializableTransform.rotation;
        scale = serializableTransform.scale;
    }
}
