// Stand-in for the missing part of the BlendModes asset (namespace BlendModes): the BlendModeEffect
// component and the enums the project's BlendMaterials/BlendMaterial/Demo* scripts use. Draws nothing.
using UnityEngine;

namespace BlendModes
{
    public enum BlendMode
    {
        Normal,
        Darken,
        Multiply,
        ColorBurn,
        LinearBurn,
        DarkerColor,
        Lighten,
        Screen,
        ColorDodge,
        LinearDodge,
        LighterColor,
        Overlay,
        SoftLight,
        HardLight,
        VividLight,
        LinearLight,
        PinLight,
        HardMix,
        Difference,
        Exclusion,
        Subtract,
        Divide,
        Hue,
        Saturation,
        Color,
        Luminosity
    }

    public enum ObjectType
    {
        MeshDefault,
        ParticleDefault
    }

    public enum RenderMode
    {
        Grab,
        Framebuffer
    }

    /// <summary>
    /// Keeps the blend mode chosen for its object. The project's BlendMaterials lives in the game
    /// assembly, which this one cannot reach, so no material is changed.
    /// </summary>
    public class BlendModeEffect : MonoBehaviour
    {
        public BlendMode BlendMode { get; set; }
    }
}
