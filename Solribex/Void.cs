namespace Solribex
{
    /// <summary>
    /// The value of a use case that takes or gives nothing.
    /// </summary>
    public struct Void
    {
        public static readonly Void Value = new Void();
    }
}
