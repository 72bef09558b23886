// Stand-in for Ninject.Extensions.Factory: ToFactory bindings for factory interfaces (008's IViewModelFactory).
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Ninject.Syntax;

namespace Ninject.Extensions.Factory
{
    public static class FactoryExtensions
    {
        /// <summary>
        /// Binds the interface to a generated implementation whose methods ask the kernel through
        /// a <see cref="StandardInstanceProvider"/>.
        /// </summary>
        public static IBindingWhenInNamedWithOrOnSyntax<TInterface> ToFactory<TInterface>(this IBindingToSyntax<TInterface> syntax)
            where TInterface : class
        {
            return ToFactory(syntax, () => new StandardInstanceProvider());
        }

        /// <summary>
        /// Binds the interface to a generated implementation whose methods ask the kernel through
        /// the provider made by <paramref name="instanceProvider"/>.
        /// </summary>
        public static IBindingWhenInNamedWithOrOnSyntax<TInterface> ToFactory<TInterface>(this IBindingToSyntax<TInterface> syntax, Func<IInstanceProvider> instanceProvider)
            where TInterface : class
        {
            if (!typeof(TInterface).IsInterface)
            {
                throw new NotSupportedException("A factory can only be made for an interface.");
            }

            return syntax.ToMethod(c => (TInterface)new FactoryProxy(typeof(TInterface), c.Kernel, instanceProvider()).GetTransparentProxy());
        }

        private class FactoryProxy : RealProxy
        {
            private readonly IKernel _kernel;
            private readonly IInstanceProvider _provider;

            public FactoryProxy(Type factoryInterface, IKernel kernel, IInstanceProvider provider)
                : base(factoryInterface)
            {
                _kernel = kernel;
                _provider = provider;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                try
                {
                    var result = _provider.GetInstance(_kernel, (MethodInfo)call.MethodBase, call.Args);
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
                catch (Exception e)
                {
                    return new ReturnMessage(e, call);
                }
            }
        }
    }
}
