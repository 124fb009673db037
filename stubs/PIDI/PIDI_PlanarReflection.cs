// Stand-in for PIDI Planar Reflections' PIDI_PlanarReflection: a component that would render the floor's reflection;
// here it only keeps its enabled state.
using UnityEngine;

public class PIDI_PlanarReflection : MonoBehaviour { }
