using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Installer.Core.Models
{
    /// <summary>
    /// Runs its factory once, on the thread pool, when first awaited or started; every await shares
    /// that one task.
    /// </summary>
    public class AsyncLazy<T>
    {
        private readonly Lazy<Task<T>> _task;

        public AsyncLazy(Func<Task<T>> factory)
        {
            _ = factory ?? throw new ArgumentNullException(nameof(factory));
            _task = new Lazy<Task<T>>(() => Task.Run(factory));
        }

        public TaskAwaiter<T> GetAwaiter() => _task.Value.GetAwaiter();

        public void Start() => _ = _task.Value;
    }
}
