// Stand-in for Unity's LayerMask: a mask of layers and the names of the layers, which are Unity's built-in ones and the
// game's own list (the enum CustomLayerNames, whose values are the layer indices; the first name of an index is its name).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct LayerMask
    {
        static List<KeyValuePair<string, int>> names;
        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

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

        public static string LayerToName(int layer) { return Names().FirstOrDefault(n => n.Value == layer).Key ?? ""; }
    }
}
