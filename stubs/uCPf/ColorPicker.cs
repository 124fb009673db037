// Stand-in for the uCPf colour picker (namespace uCPf): ColorPicker keeps its colour both as RGBA and as HSV, converts
// between them, and raises OnChange with the colour whenever either is set (as a drag of the picker does).
// UpdateUI would redraw the picker's widgets; nothing is drawn here.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace uCPf
{
    /// <summary>Hue, saturation and value, each 0..1.</summary>
    [Serializable]
    public struct HSV
    {
        public float h, s, v;
        public HSV(float h, float s, float v) { this.h = h; this.s = s; this.v = v; }
        public override string ToString() { return "HSV(" + h + ", " + s + ", " + v + ")"; }
    }

    public class ColorPicker : MonoBehaviour
    {
        [Serializable] public class ColorChangeEvent : UnityEvent<Color> { }

        public ColorChangeEvent OnChange = new ColorChangeEvent();

        [SerializeField] Color m_color = Color.white;
        [SerializeField] HSV m_hsv = new HSV(0f, 0f, 1f);

        public Color color
        {
            get { return m_color; }
            set
            {
                m_color = value;
                m_hsv = ToHSV(value, m_hsv.h);
                OnChange.Invoke(m_color);
            }
        }

        public HSV hsv
        {
            get { return m_hsv; }
            set
            {
                m_hsv = new HSV(Wrap(value.h), Clamp01(value.s), Clamp01(value.v));
                m_color = ToColor(m_hsv, m_color.a);
                OnChange.Invoke(m_color);
            }
        }

        public void UpdateUI() { }

        /// <summary>A grey has no hue, so it keeps the hue it had (the picker's hue ring does not jump).</summary>
        static HSV ToHSV(Color c, float hueIfGrey)
        {
            float max = Math.Max(c.r, Math.Max(c.g, c.b));
            float min = Math.Min(c.r, Math.Min(c.g, c.b));
            float delta = max - min;
            float h = hueIfGrey;
            if (delta > 0f)
            {
                if (max == c.r) h = (c.g - c.b) / delta;
                else if (max == c.g) h = 2f + (c.b - c.r) / delta;
                else h = 4f + (c.r - c.g) / delta;
                h = Wrap(h / 6f);
            }
            return new HSV(h, max > 0f ? delta / max : 0f, max);
        }

        static float Wrap(float h) { return h - (float)Math.Floor(h); }
        static float Clamp01(float x) { return x < 0f ? 0f : x > 1f ? 1f : x; }

        static Color ToColor(HSV hsv, float alpha)
        {
            float h6 = hsv.h * 6f;
            float floor = (float)Math.Floor(h6);
            int sector = (int)floor % 6;
            float f = h6 - floor;
            float p = hsv.v * (1f - hsv.s);
            float q = hsv.v * (1f - hsv.s * f);
            float t = hsv.v * (1f - hsv.s * (1f - f));
            switch (sector)
            {
                case 0: return new Color(hsv.v, t, p, alpha);
                case 1: return new Color(q, hsv.v, p, alpha);
                case 2: return new Color(p, hsv.v, t, alpha);
                case 3: return new Color(p, q, hsv.v, alpha);
                case 4: return new Color(t, p, hsv.v, alpha);
                default: return new Color(hsv.v, p, q, alpha);
            }
        }
    }
}
