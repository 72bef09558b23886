// Stand-in for Caliburn.Micro 1.x: the bootstrapper that sets up the application and shows the root view model.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    /// <summary>
    /// Created as an application resource: binds <see cref="Execute"/> to the UI thread, adds the
    /// entry assembly to <see cref="AssemblySource"/>, calls <see cref="Configure"/>, points
    /// <see cref="IoC"/> at <see cref="GetInstance"/>/<see cref="GetAllInstances"/> and hooks the
    /// application's Startup, Exit and DispatcherUnhandledException.
    /// </summary>
    public class Bootstrapper
    {
        public Bootstrapper()
        {
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                StartRuntime();
            }
        }

        private void StartRuntime()
        {
            Execute.InitializeWithDispatcher();
            var entry = Assembly.GetEntryAssembly();
            if (entry != null)
            {
                AssemblySource.Instance.Add(entry);
            }

            var application = Application.Current;
            if (application != null)
            {
                application.Startup += OnStartup;
                application.DispatcherUnhandledException += OnUnhandledException;
                application.Exit += OnExit;
            }

            Configure();
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
        }

        protected virtual void Configure()
        {
        }

        /// <summary>
        /// Without a container: a WindowManager for IWindowManager, else a new instance of the
        /// type.
        /// </summary>
        protected virtual object GetInstance(Type service, string key)
        {
            if (service == typeof(IWindowManager))
            {
                service = typeof(WindowManager);
            }

            return Activator.CreateInstance(service);
        }

        protected virtual IEnumerable<object> GetAllInstances(Type service)
        {
            return new[] { GetInstance(service, null) };
        }

        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }

        protected virtual void OnExit(object sender, EventArgs e)
        {
        }

        protected virtual void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
        }

        /// <summary>
        /// Shows the view model of the given type, taken from <see cref="IoC"/>, in a window.
        /// </summary>
        protected void DisplayRootViewFor(Type viewModelType)
        {
            IoC.Get<IWindowManager>().ShowWindow(IoC.GetInstance(viewModelType, null));
        }
    }

    /// <summary>
    /// A bootstrapper that shows <typeparamref name="TRootModel"/> at startup.
    /// </summary>
    public class Bootstrapper<TRootModel> : Bootstrapper
    {
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            DisplayRootViewFor(typeof(TRootModel));
        }
    }
}
