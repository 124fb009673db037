/*
 * Serializable group of renderers tagged with a single ColorType value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlaneComponent
{
    public ColorType type;
    public List<Renderer> components;
}
