namespace Coffee.UIExtensions
{
    /// <summary>
    /// The texture that IParameterTexture hands out.
    /// </summary>
    public class ParameterTexture
    {
    }
}
