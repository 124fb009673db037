// Stand-in for Unity's LayerMask: the names of the layers, which are Unity's built-in ones and the
// game's own list (the enum CustomLayerNames, whose values are the layer indices).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct LayerMask
    {
        static List<KeyValuePair<string, int>> names;

        static List<KeyValuePair<string, int>> Names()
        {
            if (names != null) return names;
            names = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>("Default", 0), new KeyValuePair<string, int>("TransparentFX", 1),
                new KeyValuePair<string, int>("Ignore Raycast", 2), new KeyValuePair<string, int>("Water", 4), new KeyValuePair<string, int>("UI", 5)
            };
            Type own = typeof(LayerMask).Assembly.GetType("CustomLayerNames");
            if (own != null && own.IsEnum)
                foreach (FieldInfo f in own.GetFields(BindingFlags.Public | BindingFlags.Static))
                    names.Add(new KeyValuePair<string, int>(f.Name, Convert.ToInt32(f.GetValue(null))));
            return names;
        }

        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<string, int> n in Names()) if (n.Key == layerName) return n.Value;
            return -1;
        }

    }
}
