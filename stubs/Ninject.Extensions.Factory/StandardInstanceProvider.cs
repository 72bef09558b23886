// Stand-in for Ninject.Extensions.Factory: how a factory method call becomes a kernel request, written from the providers in 008/009.
using System;
using System.Linq;
using System.Reflection;
using Ninject.Parameters;

namespace Ninject.Extensions.Factory
{
    /// <summary>
    /// Turns one call of a factory interface method into an instance.
    /// </summary>
    public interface IInstanceProvider
    {
        object GetInstance(IKernel kernel, MethodInfo methodInfo, object[] arguments);
    }

    /// <summary>
    /// Resolves the method's return type. A method named GetXxx asks for the binding named Xxx;
    /// every factory argument is passed on as the constructor argument of the same name as the
    /// factory parameter, in order.
    /// </summary>
    public class StandardInstanceProvider : IInstanceProvider
    {
        public virtual object GetInstance(IKernel kernel, MethodInfo methodInfo, object[] arguments)
        {
            return kernel.Get(GetType(methodInfo, arguments), GetName(methodInfo, arguments), GetConstructorArguments(methodInfo, arguments));
        }

        protected virtual string GetName(MethodInfo methodInfo, object[] arguments)
        {
            return methodInfo.Name.StartsWith("Get", StringComparison.Ordinal) ? methodInfo.Name.Substring(3) : null;
        }

        protected virtual Type GetType(MethodInfo methodInfo, object[] arguments)
        {
            return methodInfo.ReturnType;
        }

        protected virtual IConstructorArgument[] GetConstructorArguments(MethodInfo methodInfo, object[] arguments)
        {
            var parameters = methodInfo.GetParameters();
            return parameters.Select((p, i) => (IConstructorArgument)new ConstructorArgument(p.Name, arguments[i])).ToArray();
        }
    }
}
