/*
 * Serializable bundle of a particle system, its material and its force-over-lifetime module.
 */
using System;
using UnityEngine;

[Serializable]
public class JetEffect
{
    public ParticleSystem effect;
    public Material effectMaterial;
    public ParticleSystem.ForceOverLifetimeModule forceOverLifetime;
}
