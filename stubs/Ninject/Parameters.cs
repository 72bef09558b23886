// Stand-in for Ninject: constructor arguments, written from the callers in 008/009.
namespace Ninject.Parameters
{
    /// <summary>
    /// A named value handed to the kernel with a request or a binding.
    /// </summary>
    public interface IParameter
    {
        string Name { get; }

        object Value { get; }
    }

    /// <summary>
    /// A value for the constructor parameter of the same name.
    /// </summary>
    public interface IConstructorArgument : IParameter
    {
    }

    public class ConstructorArgument : IConstructorArgument
    {
        public ConstructorArgument(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
