using System;

namespace Solribex.Infraestrutura.Dependency
{
    /// <summary>
    /// Marks the constructor that a container uses.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class InjectableAttribute : Attribute
    {
        public InjectableAttribute(string name = null)
        {
            this.Name = name;
        }

        public string Name { get; }
    }
}
