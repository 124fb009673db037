/*
 * Unity GameObject, Transform and Component extensions. SetLayer assigns a layer down a hierarchy,
 * and SetPosition applies a SerializableTransform's values in local space. GetCopyOf copies
 * another component's state by reflection, and AddComponent uses it to clone a component onto a
 * GameObject.
 */
using UnityEngine;

using System.Reflection;
using System;

public static class ExtensionMethods
{
    public static void SetLayer(this GameObject parent, int layer, bool includeChildren = true)
    {
        parent.layer = layer;

        if (includeChildren)
        {
            // GetComponentsInChildren(true) also returns inactive children and the parent's own
            // Transform.
            foreach (Transform trans in parent.transform.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = layer;
            }
        }
    }

    public static void SetPosition(this Transform trans, SerializableTransform transform)
    {
        trans.localPosition = transform.position;
        trans.localEulerAngles = transform.rotation;
        trans.localScale = transform.scale;
    }

    public static T GetCopyOf<T>(this Component comp, T other) where T : Component
    {
        Type type = comp.GetType();
        // Copying happens only between identical runtime types; otherwise nothing is written and
        // null is returned.
        if (type != other.GetType()) return null;
        // DeclaredOnly limits copying to members declared on the runtime type itself, so inherited
        // state is left as it was.
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default | BindingFlags.DeclaredOnly;
        PropertyInfo[] pinfos = type.GetProperties(flags);
        foreach (var pinfo in pinfos)
        {
            if (pinfo.CanWrite)
            {
                try
                {
                    pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
                }
                catch { } // Some properties throw when read or written; they are skipped.
            }
        }
        FieldInfo[] finfos = type.GetFields(flags);
        foreach (var finfo in finfos)
        {
            finfo.SetValue(comp, finfo.GetValue(other));
        }
        return comp as T;
    }

    public static T AddComponent<T>(this GameObject go, T toAdd) where T : Component
    {
        return go.AddComponent<T>().GetCopyOf(toAdd);
    }

}
