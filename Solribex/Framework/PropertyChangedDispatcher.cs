namespace Solribex.Framework
{
    /// <summary>
    /// Raises the change of a property; extended by the view's helpers.
    /// </summary>
    public class PropertyChangedDispatcher
    {
    }
}
