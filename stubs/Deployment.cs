// Stand-in for the Windows Phone (Silverlight) runtime: only the members the app calls.
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// The running application's deployment; the app reaches the UI thread's dispatcher through it.
    /// </summary>
    public class Deployment
    {
        private static readonly Deployment current = new Deployment();
        private readonly Dispatcher dispatcher = new Dispatcher();

        public static Deployment Current
        {
            get
            {
                return current;
            }
        }

        public Dispatcher Dispatcher
        {
            get
            {
                return dispatcher;
            }
        }
    }
}
