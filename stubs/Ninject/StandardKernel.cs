// Stand-in for Ninject: the kernel, written from the callers in 008/024 (bootstrapper, IoC.Get<IKernel>).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Activation;
using Ninject.Modules;
using Ninject.Parameters;
using Ninject.Syntax;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        IBindingToSyntax<T> Bind<T>();

        void Unbind<T>();

        void Unbind(Type service);

        void Load(params INinjectModule[] modules);

        void Load(IEnumerable<Assembly> assemblies);

        void Load(params Assembly[] assemblies);

        T Get<T>(params IParameter[] parameters);

        T Get<T>(string name, params IParameter[] parameters);

        object Get(Type service, params IParameter[] parameters);

        object Get(Type service, string name, params IParameter[] parameters);

        IEnumerable<T> GetAll<T>(params IParameter[] parameters);

        IEnumerable<object> GetAll(Type service, params IParameter[] parameters);
    }

    /// <summary>
    /// Builds objects by constructor injection. A service without a binding that is a concrete
    /// class is built as itself (transient). The kernel resolves itself as <see cref="IKernel"/>.
    /// </summary>
    public class StandardKernel : IKernel
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, List<Binding>> _bindings = new Dictionary<Type, List<Binding>>();
        private readonly Dictionary<string, INinjectModule> _modules = new Dictionary<string, INinjectModule>();
        private readonly Stack<Type> _building = new Stack<Type>();

        public StandardKernel(params INinjectModule[] modules)
        {
            Bind<IKernel>().ToConstant(this);
            Load(modules);
        }

        public IBindingToSyntax<T> Bind<T>()
        {
            var binding = new Binding(typeof(T));
            lock (_lock)
            {
                List<Binding> list;
                if (!_bindings.TryGetValue(typeof(T), out list))
                {
                    _bindings[typeof(T)] = list = new List<Binding>();
                }

                list.Add(binding);
            }

            return new BindingBuilder<T>(binding);
        }

        public void Unbind<T>()
        {
            Unbind(typeof(T));
        }

        public void Unbind(Type service)
        {
            lock (_lock)
            {
                _bindings.Remove(service);
            }
        }

        public void Load(params INinjectModule[] modules)
        {
            foreach (var module in modules)
            {
                lock (_lock)
                {
                    if (_modules.ContainsKey(module.Name))
                    {
                        throw new NotSupportedException("A module named '" + module.Name + "' is already loaded.");
                    }

                    _modules.Add(module.Name, module);
                }

                module.OnLoad(this);
            }
        }

        public void Load(IEnumerable<Assembly> assemblies)
        {
            foreach (var assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetExportedTypes();
                }
                catch (NotSupportedException)
                {
                    // Dynamic assemblies have no exported types.
                    continue;
                }

                var modules = types
                    .Where(t => typeof(INinjectModule).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null)
                    .Select(t => (INinjectModule)Activator.CreateInstance(t))
                    .ToArray();
                Load(modules);
            }
        }

        public void Load(params Assembly[] assemblies)
        {
            Load((IEnumerable<Assembly>)assemblies);
        }

        public T Get<T>(params IParameter[] parameters)
        {
            return (T)Get(typeof(T), null, parameters);
        }

        public T Get<T>(string name, params IParameter[] parameters)
        {
            return (T)Get(typeof(T), name, parameters);
        }

        public object Get(Type service, params IParameter[] parameters)
        {
            return Get(service, null, parameters);
        }

        /// <summary>
        /// Resolves one instance. With a name, only bindings of that name count; without, an
        /// unnamed binding is preferred. More than one candidate is an error.
        /// </summary>
        public object Get(Type service, string name, params IParameter[] parameters)
        {
            lock (_lock)
            {
                var candidates = FindBindings(service).Where(b => name == null || b.Name == name).ToList();
                if (name == null && candidates.Count > 1 && candidates.Any(b => b.Name == null))
                {
                    candidates = candidates.Where(b => b.Name == null).ToList();
                }

                if (candidates.Count > 1)
                {
                    throw new ActivationException("More than one matching binding is available for " + service.FullName + ".");
                }

                if (candidates.Count == 1)
                {
                    return Activate(candidates[0], service, parameters);
                }

                if (name == null && IsSelfBindable(service))
                {
                    return Build(service, parameters);
                }

                throw new ActivationException("No matching binding is available for " + service.FullName + (name == null ? "" : " named '" + name + "'") + ".");
            }
        }

        public IEnumerable<T> GetAll<T>(params IParameter[] parameters)
        {
            return GetAll(typeof(T), parameters).Cast<T>();
        }

        public IEnumerable<object> GetAll(Type service, params IParameter[] parameters)
        {
            lock (_lock)
            {
                return FindBindings(service).Select(b => Activate(b, service, parameters)).ToList();
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                foreach (var binding in _bindings.Values.SelectMany(l => l))
                {
                    var disposable = binding.Instance as IDisposable;
                    // Only singletons built from a type are disposed here; a singleton made by
                    // ToMethod is left alive, while Ninject's kernel disposes every singleton
                    // instance it has activated.
                    if (binding.HasInstance && binding.Implementation != null && disposable != null)
                    {
                        disposable.Dispose();
                    }
                }

                _bindings.Clear();
            }
        }

        private IEnumerable<Binding> FindBindings(Type service)
        {
            List<Binding> list;
            return _bindings.TryGetValue(service, out list) ? list.ToList() : new List<Binding>();
        }

        private static bool IsSelfBindable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);
        }

        private object Activate(Binding binding, Type service, IParameter[] parameters)
        {
            if (binding.IsSingleton && binding.HasInstance)
            {
                return binding.Instance;
            }

            var all = binding.Parameters.Concat(parameters ?? new IParameter[0]).ToList();
            object instance = binding.Method != null
                ? binding.Method(new Context(this))
                : Build(binding.Implementation ?? service, all);

            if (binding.IsSingleton)
            {
                binding.Instance = instance;
                binding.HasInstance = true;
            }

            return instance;
        }

        private bool CanResolve(Type type)
        {
            return _bindings.ContainsKey(type) || IsSelfBindable(type);
        }

        /// <summary>
        /// Picks the constructor marked [Inject], else the one with the most parameters that can
        /// all be satisfied; then sets the [Inject] properties.
        /// </summary>
        private object Build(Type type, IList<IParameter> parameters)
        {
            if (_building.Contains(type))
            {
                throw new ActivationException("Cyclical dependency detected while building " + type.FullName + ".");
            }

            var arguments = parameters.OfType<IConstructorArgument>().ToList();
            Func<ParameterInfo, bool> satisfiable = p => arguments.Any(a => a.Name == p.Name) || p.IsOptional || CanResolve(p.ParameterType);

            var constructors = type.GetConstructors();
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), true))
                ?? constructors.Where(c => c.GetParameters().All(satisfiable)).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
            {
                throw new ActivationException("No usable constructor is available for " + type.FullName + ".");
            }

            _building.Push(type);
            try
            {
                var values = constructor.GetParameters().Select(p =>
                {
                    var argument = arguments.FirstOrDefault(a => a.Name == p.Name);
                    if (argument != null)
                    {
                        return argument.Value;
                    }

                    if (p.IsOptional && !CanResolve(p.ParameterType))
                    {
                        return p.DefaultValue;
                    }

                    return Get(p.ParameterType);
                }).ToArray();

                object instance;
                try
                {
                    instance = constructor.Invoke(values);
                }
                catch (TargetInvocationException e)
                {
                    throw new ActivationException("Building " + type.FullName + " failed: " + e.InnerException.Message, e.InnerException);
                }

                // Non-public [Inject] properties are set too, whereas Ninject by default injects
                // only public members unless its InjectNonPublic setting is on.
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    if (property.CanWrite && property.IsDefined(typeof(InjectAttribute), true))
                    {
                        property.SetValue(instance, Get(property.PropertyType), null);
                    }
                }

                return instance;
            }
            finally
            {
                _building.Pop();
            }
        }
    }
}
