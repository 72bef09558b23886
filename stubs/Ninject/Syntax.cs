// Stand-in for Ninject: the fluent binding syntax, written from the callers in 002/008/015/033.
using System;
using System.Collections.Generic;
using Ninject.Activation;
using Ninject.Parameters;

namespace Ninject.Syntax
{
    /// <summary>
    /// First step of a binding: what the service resolves to.
    /// </summary>
    public interface IBindingToSyntax<T>
    {
        /// <summary>
        /// The Ninject interface of this name also offers ToProvider and ToConstructor, which this
        /// stub lacks.
        /// </summary>
        IBindingWhenInNamedWithOrOnSyntax<T> ToSelf();

        IBindingWhenInNamedWithOrOnSyntax<T> To<TImplementation>() where TImplementation : T;

        IBindingWhenInNamedWithOrOnSyntax<T> To(Type implementation);

        IBindingWhenInNamedWithOrOnSyntax<T> ToMethod(Func<IContext, T> method);

        IBindingWhenInNamedWithOrOnSyntax<T> ToConstant(T value);
    }

    /// <summary>
    /// Further steps of a binding: scope, name and constructor arguments.
    /// </summary>
    public interface IBindingWhenInNamedWithOrOnSyntax<T>
    {
        /// <summary>
        /// This stub offers only scope, name and constructor-argument steps; the Ninject interface
        /// of this name also has When, OnActivation and WithPropertyValue steps.
        /// </summary>
        IBindingWhenInNamedWithOrOnSyntax<T> InSingletonScope();

        IBindingWhenInNamedWithOrOnSyntax<T> InTransientScope();

        IBindingWhenInNamedWithOrOnSyntax<T> Named(string name);

        IBindingWhenInNamedWithOrOnSyntax<T> WithConstructorArgument(string name, object value);
    }

    internal class BindingBuilder<T> : IBindingToSyntax<T>, IBindingWhenInNamedWithOrOnSyntax<T>
    {
        private readonly Binding _binding;

        public BindingBuilder(Binding binding)
        {
            _binding = binding;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> ToSelf()
        {
            return To(typeof(T));
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> To<TImplementation>() where TImplementation : T
        {
            return To(typeof(TImplementation));
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> To(Type implementation)
        {
            _binding.Implementation = implementation;
            return this;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> ToMethod(Func<IContext, T> method)
        {
            _binding.Method = c => method(c);
            return this;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> ToConstant(T value)
        {
            _binding.Method = c => value;
            // A constant is the same object on every request.
            _binding.IsSingleton = true;
            return this;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> InSingletonScope()
        {
            _binding.IsSingleton = true;
            return this;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> InTransientScope()
        {
            _binding.IsSingleton = false;
            return this;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> Named(string name)
        {
            _binding.Name = name;
            return this;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> WithConstructorArgument(string name, object value)
        {
            _binding.Parameters.Add(new ConstructorArgument(name, value));
            return this;
        }
    }

    /// <summary>
    /// One registration: a service, optionally named, built from a type or a method, in
    /// transient or singleton scope.
    /// </summary>
    internal class Binding
    {
        public Binding(Type service)
        {
            Service = service;
            Parameters = new List<IParameter>();
        }

        public Type Service { get; private set; }

        public string Name { get; set; }

        public Type Implementation { get; set; }

        public Func<IContext, object> Method { get; set; }

        public bool IsSingleton { get; set; }

        public List<IParameter> Parameters { get; private set; }

        public bool HasInstance { get; set; }

        public object Instance { get; set; }
    }
}
