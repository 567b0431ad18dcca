// Stand-in for the Windows Phone (Silverlight) runtime: only the members the app calls.
using System.Collections.Concurrent;

namespace System.Windows.Threading
{
    /// <summary>
    /// Queues work for the UI thread. The host runs the queue on its own thread with Pump.
    /// </summary>
    public class Dispatcher
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        /// <summary>
        /// Queues the delegate; it runs later, in order, when the host pumps the queue.
        /// </summary>
        public void BeginInvoke(Action action)
        {
            queue.Add(action);
        }

        /// <summary>
        /// Runs the queued delegates in order until none has been queued for the idle time.
        /// </summary>
        public void Pump(TimeSpan idle)
        {
            Action action;
            while (queue.TryTake(out action, idle))
            {
                action();
            }
        }
    }
}
