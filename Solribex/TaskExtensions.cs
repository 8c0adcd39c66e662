using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Solribex
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Continues on the captured synchronization context.
        /// </summary>
        public static ConfiguredTaskAwaitable WithSync(this Task task)
            => task.ConfigureAwait(true);

        /// <summary>
        /// Continues on the captured synchronization context.
        /// </summary>
        public static ConfiguredTaskAwaitable<T> WithSync<T>(this Task<T> task)
            => task.ConfigureAwait(true);
    }
}
