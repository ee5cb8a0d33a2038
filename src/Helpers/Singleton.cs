/*
 * Creates one shared T per type argument on first Instance read; Lazy's default mode makes that
 * creation thread-safe.
 */
using System;

namespace BraroDex.Helpers
{
    public static class Singleton<T> where T : new()
    {
        private static readonly Lazy<T> _Instance = new Lazy<T>(() => new T());

        public static T Instance
        {
            get { return _Instance.Value; }
        }
    }
}
