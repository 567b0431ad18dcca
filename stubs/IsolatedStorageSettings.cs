// Stand-in for the Windows Phone (Silverlight) runtime: only the members the app calls.
using System.Collections.Concurrent;

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// The application's settings, kept in memory for the life of the process.
    /// </summary>
    public class IsolatedStorageSettings
    {
        private static readonly IsolatedStorageSettings applicationSettings = new IsolatedStorageSettings();
        private readonly ConcurrentDictionary<string, object> values = new ConcurrentDictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                return applicationSettings;
            }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public object this[string key]
        {
            get
            {
                return values[key];
            }

            set
            {
                values[key] = value;
            }
        }
    }
}
