/*
 * Holds fixed-function lighting settings: whether lighting is on, the ambient colour, and whether
 * specular highlights are on. None is a preset with lighting off.
 */
using SlimDX.Direct3D9;
using System.Drawing;

namespace SlimEngine
{
    public struct LightingState : State
    {
        public static readonly LightingState None;

        bool enabled;
        Color ambientColor;
        bool specularEnable;

        static LightingState()
        {
            // All fields start at their defaults, so None also has specular off and an empty
            // ambient colour.
            None = new LightingState();
            None.Enabled = false;
        }

        public bool Enabled
        {
            set { enabled = value; }
            get { return enabled; }
        }

        public Color AmbientColor
        {
            set { ambientColor = value; }
            get { return ambientColor; }
        }

        public bool SpecularEnable
        {
            set { specularEnable = value; }
            get { return specularEnable; }
        }
    }
}
