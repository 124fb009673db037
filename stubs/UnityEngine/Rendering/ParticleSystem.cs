// Stand-in for Unity's ParticleSystem: state only, no particles. As in Unity, a module (main, emission, shape,
// forceOverLifetime, velocityOverLifetime) is a struct that reads and writes its system, so a copy held in a field still
// changes the system; a MinMaxCurve is a constant.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] int maxParticles = 1000;
        [SerializeField] MinMaxCurve rateOverTime = 10f;
        [SerializeField] Vector3 shapeScale = Vector3.one;
        [SerializeField] MinMaxCurve forceX, forceY, forceZ, velocityZ;
        bool playing;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule(this); } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }

        // Plays this system and the ones under it.
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.playing = true;
        }

        [Serializable]
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rateOverTime { get { return system.rateOverTime; } set { system.rateOverTime = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public Vector3 scale { get { return system.shapeScale; } set { system.shapeScale = value; } }
        }

        public struct ForceOverLifetimeModule
        {
            readonly ParticleSystem system;
            internal ForceOverLifetimeModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve x { get { return system.forceX; } set { system.forceX = value; } }
            public MinMaxCurve z { get { return system.forceZ; } set { system.forceZ = value; } }
            public float xMultiplier { get { return system.forceX.constant; } set { system.forceX.constant = value; } }
            public float yMultiplier { get { return system.forceY.constant; } set { system.forceY.constant = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem system;
            internal VelocityOverLifetimeModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve z { get { return system.velocityZ; } set { system.velocityZ = value; } }
            public float zMultiplier { get { return system.velocityZ.constant; } set { system.velocityZ.constant = value; } }
        }
    }
}
