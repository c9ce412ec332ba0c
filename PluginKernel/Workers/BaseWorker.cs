using System;
using System.Threading;
using LogManager;

namespace Workers
{
    /// <summary>
    /// Calls Elapsed every interval on a timer thread, one call at a time, and logs what it throws.
    /// A worker created with isRun false does not tick. Dispose stops the timer.
    /// </summary>
    public abstract class BaseWorker : IDisposable
    {
        private readonly Timer timer;
        private int running;
        private bool disposed;

        protected BaseWorker(string name, TimeSpan interval, bool isRun)
        {
            Name = name;
            Logger = LogDIController.GetLogger(name);
            timer = new Timer(Tick, null, isRun ? interval : Timeout.InfiniteTimeSpan, interval);
        }

        public string Name { get; }

        public ILogger Logger { get; }

        public abstract void Elapsed();

        private void Tick(object state)
        {
            if (disposed || Interlocked.Exchange(ref running, 1) == 1)
            {
                return;
            }

            try
            {
                Elapsed();
            }
            catch (Exception e)
            {
                Logger.Error(e, $"{Name}: {e.Message}");
            }
            finally
            {
                Interlocked.Exchange(ref running, 0);
            }
        }

        public void Dispose()
        {
            disposed = true;
            timer.Dispose();
        }
    }
}
