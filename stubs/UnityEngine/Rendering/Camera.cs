// Stand-in for Unity's Camera: Camera.main, the view settings, and the real projection between the world and the screen
// (perspective by fieldOfView, or orthographic by orthographicSize) over the whole Screen. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float[] layerCullDistances = new float[32];

        internal override void Attach(GameObject go)
        {
            base.Attach(go);
            all.Add(this);
        }

        // The first live enabled camera tagged MainCamera, else the first live enabled camera.
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed || c.gameObject.destroyed);
                Camera[] live = all.Where(c => c.enabled && !c.gameObject.isAsset && c.gameObject.activeInHierarchy).ToArray();
                return live.FirstOrDefault(c => c.tag == "MainCamera") ?? live.FirstOrDefault();
            }
        }

        // Half the view's height and width at one unit in front of the camera (or in all, when orthographic).
        void Extent(out float halfWidth, out float halfHeight)
        {
            halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            halfWidth = halfHeight * Screen.width / Screen.height;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Extent(out float w, out float h);
            float depth = orthographic ? 1f : p.z;
            return new Vector3((p.x / (depth * w) + 1f) * 0.5f * Screen.width, (p.y / (depth * h) + 1f) * 0.5f * Screen.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Extent(out float w, out float h);
            float depth = orthographic ? 1f : position.z;
            Vector3 p = new Vector3((position.x / Screen.width * 2f - 1f) * w * depth, (position.y / Screen.height * 2f - 1f) * h * depth, position.z);
            return transform.position + transform.rotation * p;
        }
    }
}
