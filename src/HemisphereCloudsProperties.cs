/*
 * Holds serializable particle settings: a clouds object, a parent and a child particle system, and
 * an integer value and Vector2 range for each.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HemisphereCloudsProperties
{
    public GameObject cloudsObject;
    public ParticleSystem parentParticle;
    public ParticleSystem childParticle;
    public int childParticleValue;
    public Vector2 parentParticleLimit = new Vector2(20, 700);
    public Vector2 childParticleLimit = new Vector2(0, 20);
    public int parentParticleValue = 20;
}
