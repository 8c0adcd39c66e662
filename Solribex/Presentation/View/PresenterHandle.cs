namespace Solribex.Presentation.View
{
    /// <summary>
    /// A screen that a navigation controller shows.
    /// </summary>
    public interface PresenterHandle
    {
        string Title { get; }
    }
}
