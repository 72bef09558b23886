namespace Seagull.Administration.Module.IntegrationService
{
    using System.Linq;
    using Ninject;

    /// <summary>
    /// Enable Ninject to inject constructor args, just not those named "name".
    /// </summary>
    public class UseFirstArgumentAsNameInstanceProvider : Ninject.Extensions.Factory.StandardInstanceProvider
    {
        /// <summary>
        /// Return the first argument as a string.
        /// </summary>
        /// <param name="methodInfo"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        protected override string GetName(System.Reflection.MethodInfo methodInfo, object[] arguments)
        {
            // The first factory argument becomes the binding name. It must be a string or null,
            // otherwise the cast throws. A factory method with no arguments throws
            // IndexOutOfRangeException.
            return (string)arguments[0];
        }

        /// <summary>
        /// Removes ctor args like a constructor parameter named "name" if it's not really a key.
        /// </summary>
        /// <param name="methodInfo"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        protected override Ninject.Parameters.IConstructorArgument[] GetConstructorArguments(
            System.Reflection.MethodInfo methodInfo, object[] arguments)
        {
            // Drops the first argument so the name is not also passed to the constructor. The
            // remaining arguments keep their order.
            return
                base.GetConstructorArguments(methodInfo, arguments).Skip(1).ToArray();
        }
    }
}
