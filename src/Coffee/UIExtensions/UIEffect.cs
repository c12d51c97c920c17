using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    /// <summary>
    /// Blur mode.
    /// </summary>
    public enum BlurMode
    {
        None,       // No blur.
        FastBlur,   // Faster blur.
        MediumBlur, // Medium blur.
        DetailBlur, // Generates a detailed Blur.
    }

    /// <summary>
    /// Effect mode.
    /// </summary>
    public enum EffectMode
    {
        None,       // No effect.
        Grayscale,  // Make monochrome.
        Sepia,      // Make sepia color.
        Nega,       // Nega.
        Pixel,      // Make pixelated.
    }

    /// <summary>
    /// Color effect mode.
    /// </summary>
    public enum ColorMode
    {
        /// <summary>
        /// ColorMode has no None member; Multiply is zero and so the default value.
        /// </summary>
        Multiply,   // Multiply color.
        Fill,       // Fill color.
        Add,        // Add color.
        Subtract,   // Subtract color.
    }

    /// <summary>
    /// Fading area.
    /// </summary>
    public enum EffectArea
    {
        /// <summary>
        /// RectTransform is zero, so an unset area uses the RectTransform edges.
        /// </summary>
        RectTransform,  // Around RectTransform edges.
        Fit,   // Around texture edges.
        Character,      // Around text characters.
    }

    public enum ShadowStyle
    {
        /// <summary>
        /// None is zero, the default for an unset ShadowStyle.
        /// </summary>
        None,
        Shadow,
        Outline,
        Outline8,
        Shadow3
    }
}
