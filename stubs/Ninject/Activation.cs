// Stand-in for Ninject: the context a ToMethod binding is called with.
namespace Ninject.Activation
{
    /// <summary>
    /// What is being resolved: the kernel that resolves it.
    /// </summary>
    public interface IContext
    {
        IKernel Kernel { get; }
    }

    internal class Context : IContext
    {
        public Context(IKernel kernel)
        {
            Kernel = kernel;
        }

        public IKernel Kernel { get; private set; }
    }
}
