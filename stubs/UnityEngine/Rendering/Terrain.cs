// Stand-in for Unity's Terrain: state only; no terrain exists here (the world's art is placeholders).
namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        public float basemapDistance = 1000f;
    }
}
