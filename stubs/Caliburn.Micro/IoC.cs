// Stand-in for Caliburn.Micro 1.x: the service locator the bootstrapper fills in.
using System;
using System.Collections.Generic;

namespace Caliburn.Micro
{
    /// <summary>
    /// Static access to the container; the bootstrapper sets the two functions.
    /// </summary>
    public static class IoC
    {
        public static Func<Type, string, object> GetInstance = (service, key) =>
        {
            throw new InvalidOperationException("IoC is not initialized.");
        };

        public static Func<Type, IEnumerable<object>> GetAllInstances = service =>
        {
            throw new InvalidOperationException("IoC is not initialized.");
        };

        public static T Get<T>(string key = null)
        {
            return (T)GetInstance(typeof(T), key);
        }
    }
}
