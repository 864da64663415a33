// Stand-in for the Prism library: IContainerRegistry and IContainerProvider (Prism.Ioc), backed by a Unity container.
using System;
using Prism.Mvvm;
using Prism.Regions;
using Unity;

namespace Prism.Ioc
{
    /// <summary>Registers types with the container.</summary>
    public interface IContainerRegistry
    {
        /// <summary>Makes T resolve to the given instance.</summary>
        IContainerRegistry RegisterInstance<T>(T instance);

        /// <summary>Registers TView under the navigation name, with TViewModel as its view model.</summary>
        IContainerRegistry RegisterForNavigation<TView, TViewModel>(string name);
    }

    /// <summary>Resolves types from the container; unregistered concrete classes are built by constructor injection.</summary>
    public interface IContainerProvider
    {
        T Resolve<T>();

        object Resolve(Type type);
    }

    /// <summary>IContainerRegistry and IContainerProvider over one Unity container.</summary>
    internal sealed class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        private readonly IUnityContainer container = new UnityContainer();

        public IContainerRegistry RegisterInstance<T>(T instance)
        {
            container.RegisterInstance(instance);
            return this;
        }

        public IContainerRegistry RegisterForNavigation<TView, TViewModel>(string name)
        {
            RegionManager.NavigationTargets[name] = typeof(TView);
            ViewModelLocator.ViewModelTypes[typeof(TView)] = typeof(TViewModel);
            return this;
        }

        public T Resolve<T>() => container.Resolve<T>();

        public object Resolve(Type type) => container.Resolve(type);
    }
}
