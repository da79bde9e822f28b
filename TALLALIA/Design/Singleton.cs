/*
 * Gives each derived type T one shared instance, built once through Activator with non-public
 * constructors allowed, plus a shared lock object; nothing here calls Initialize.
 */
using System;

namespace TALLALIA.Design
{
    public abstract class Singleton<T> where T : class
    {
        private static readonly T _instance = (T)Activator.CreateInstance(typeof(T), true);
        private static readonly object _syncRoot = new object();

        public static T Instance
        {
            get
            {
                return _instance;
            }
        }

        public static object SyncRoot
        {
            get
            {
                return _syncRoot;
            }
        }

        public abstract void Initialize();
    }
}
