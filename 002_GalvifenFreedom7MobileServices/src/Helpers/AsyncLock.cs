/*
 * Gives async code a mutual-exclusion lock built on a one-slot SemaphoreSlim. Awaiting LockAsync
 * yields a Releaser, and disposing that Releaser frees the slot for the next waiter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Helpers
{
    public class AsyncLock
    {
        private readonly SemaphoreSlim m_semaphore;
        private readonly Task<Releaser> m_releaser;

        public AsyncLock()
        {
            m_semaphore = new SemaphoreSlim(1);
            // One completed task, shared and returned whenever the slot is free at once, so an
            // uncontended lock needs no new task.
            m_releaser = Task.FromResult(new Releaser(this));
        }

        public Task<Releaser> LockAsync()
        {
            Task wait = m_semaphore.WaitAsync();
            // If the wait already finished, the cached task is returned. Otherwise a continuation
            // builds a Releaser once the slot is granted.
            return wait.IsCompleted ?
                m_releaser :
                wait.ContinueWith((_, state) => new Releaser((AsyncLock)state),
                    this, CancellationToken.None,
                    TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        public struct Releaser : IDisposable
        {
            private readonly AsyncLock m_toRelease;
            internal Releaser(AsyncLock toRelease) => m_toRelease = toRelease;

            public void Dispose()
            {
                // A default Releaser has no owner, so disposing it releases nothing.
                if (m_toRelease != null)
                    m_toRelease.m_semaphore.Release();
            }
        }
    }
}
