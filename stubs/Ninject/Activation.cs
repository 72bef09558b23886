// Stand-in for Ninject: the context a ToMethod binding is called with.
using System;
using System.Collections.Generic;
using Ninject.Parameters;

namespace Ninject.Activation
{
    /// <summary>
    /// What is being resolved: the kernel, the requested service and the parameters passed.
    /// </summary>
    public interface IContext
    {
        IKernel Kernel { get; }

        Type Service { get; }

        IList<IParameter> Parameters { get; }
    }

    internal class Context : IContext
    {
        public Context(IKernel kernel, Type service, IList<IParameter> parameters)
        {
            Kernel = kernel;
            Service = service;
            Parameters = parameters;
        }

        public IKernel Kernel { get; private set; }

        public Type Service { get; private set; }

        public IList<IParameter> Parameters { get; private set; }
    }
}
