// Stand-in for Ninject: the [Inject] marker, written from the callers in 008/009/015/024/029.
using System;

namespace Ninject
{
    /// <summary>
    /// On a constructor: the kernel uses this constructor. On a property: the kernel sets the
    /// property after construction.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class InjectAttribute : Attribute
    {
    }

    /// <summary>
    /// Thrown when the kernel cannot build a requested service.
    /// </summary>
    [Serializable]
    public class ActivationException : Exception
    {
        public ActivationException(string message)
            : base(message)
        {
        }

        public ActivationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
