/*
 * Dialog severities, numbered 0 for Trace through 5 for Fatal.
 */
namespace Solribex.Presentation.View
{
    public enum EventLevel
    {
        Trace,
        Debug,
        Information,
        Warning,
        Error,
        Fatal
    }
}
