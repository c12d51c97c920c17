using UnityEngine;

namespace Coffee.UIExtensions
{
    /// <summary>
    /// Interface to receive parameter texture.
    /// </summary>
    public interface IParameterTexture
    {
        /// <summary>
        /// The parameter index.
        /// </summary>
        int parameterIndex { get; set; }

        /// <summary>
        /// The parameter texture.
        /// </summary>
        ParameterTexture ptex { get; }
    }
}
