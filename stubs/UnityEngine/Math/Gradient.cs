// Stand-in for Unity's Gradient, GradientColorKey and GradientAlphaKey (UnityEngine): colour and alpha keys blended linearly over 0..1, only the members the game calls.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        // A new gradient is opaque white from end to end, as in Unity.
        private GradientColorKey[] colors = { new GradientColorKey(new Color(1f, 1f, 1f, 1f), 0f), new GradientColorKey(new Color(1f, 1f, 1f, 1f), 1f) };
        private GradientAlphaKey[] alphas = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        // Colour at time (clamped to 0..1): each channel blends linearly between the keys around it.
        public Color Evaluate(float time)
        {
            time = Mathf.Clamp(time, 0f, 1f);
            Color c = new Color(1f, 1f, 1f, 1f);
            if (colors.Length > 0)
            {
                int i = Upper(colors.Length, k => colors[k].time, time);
                if (i == 0)
                {
                    c = colors[0].color;
                }
                else if (i == colors.Length)
                {
                    c = colors[colors.Length - 1].color;
                }
                else
                {
                    float t = Fraction(colors[i - 1].time, colors[i].time, time);
                    Color a = colors[i - 1].color, b = colors[i].color;
                    c = new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, 1f);
                }
            }
            c.a = 1f;
            if (alphas.Length > 0)
            {
                int i = Upper(alphas.Length, k => alphas[k].time, time);
                if (i == 0)
                {
                    c.a = alphas[0].alpha;
                }
                else if (i == alphas.Length)
                {
                    c.a = alphas[alphas.Length - 1].alpha;
                }
                else
                {
                    float t = Fraction(alphas[i - 1].time, alphas[i].time, time);
                    c.a = alphas[i - 1].alpha + (alphas[i].alpha - alphas[i - 1].alpha) * t;
                }
            }
            return c;
        }

        // Index of the first key later than time (count when none is).
        private static int Upper(int count, Func<int, float> timeOf, float time)
        {
            int i = 0;
            while (i < count && timeOf(i) <= time)
            {
                i++;
            }
            return i;
        }

        private static float Fraction(float t0, float t1, float time) => t1 > t0 ? (time - t0) / (t1 - t0) : 0f;
    }
}
