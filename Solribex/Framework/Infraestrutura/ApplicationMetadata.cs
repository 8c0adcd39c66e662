/*
 * Holds the application's name, which is given once when it is constructed.
 */
namespace Solribex.Framework.Infraestrutura
{
    public sealed class ApplicationMetadata
    {
        public ApplicationMetadata(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }
}
