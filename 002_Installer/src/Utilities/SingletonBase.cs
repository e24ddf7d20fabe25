/*
 * Gives type T one shared instance, created lazily behind a lock. It also lets an instance read
 * every public property of T once through reflection.
 */
using System;
using System.Reflection;

namespace Installer.Utilities
{
    public class SingletonBase<T> where T : new()
    {
        private static readonly object Threadlock = new object();
        private static T _instance = default;


        /// <summary>
        /// Provides global access to the instance of type T
        /// </summary>
        public static T Instance 
        {
            get
            {
                lock (Threadlock)
                {
                    // The instance is created on first access while the lock is held, so
                    // concurrent first reads all get the same object.
                    return _instance ??= (T)Activator.CreateInstance(typeof(T));
                }
            }
        }

        public virtual void LoadAllProperties()
        {
            foreach (PropertyInfo item in typeof(T).GetProperties())
                item.GetValue(this);
        }
    }
}
