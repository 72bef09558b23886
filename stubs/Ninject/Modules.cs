// Stand-in for Ninject: modules of bindings, written from the NinjectBindings classes of 002/008/009/015/033.
using System;
using Ninject.Syntax;

namespace Ninject.Modules
{
    public interface INinjectModule
    {
        string Name { get; }

        void OnLoad(IKernel kernel);
    }

    /// <summary>
    /// A set of bindings; the kernel calls <see cref="Load"/> once when the module is loaded.
    /// </summary>
    public abstract class NinjectModule : INinjectModule
    {
        public IKernel Kernel { get; private set; }

        /// <summary>
        /// The module's type name; the kernel loads a module of a given name only once.
        /// </summary>
        public virtual string Name
        {
            get { return GetType().FullName; }
        }

        public void OnLoad(IKernel kernel)
        {
            Kernel = kernel;
            Load();
        }

        public abstract void Load();

        public IBindingToSyntax<T> Bind<T>()
        {
            return Kernel.Bind<T>();
        }
    }
}
