/*
 * Holds three materials, orig, diff and splatmap; the Serializable attribute lets Unity store the
 * struct in serialized fields.
 */
using UnityEngine;

[System.Serializable]
struct GroundMaterial
{
    public Material orig;
    public Material diff;
    public Material splatmap;
}
