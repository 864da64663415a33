// Stand-in for the Prism library: PrismApplication (Prism.Unity), which builds the container, modules and shell.
using System.Collections.Generic;
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;

namespace Prism.Unity
{
    /// <summary>Application base that sets up the container, loads the modules and shows the shell.</summary>
    public abstract class PrismApplication : Application
    {
        /// <summary>The application's container; available from OnStartup on.</summary>
        protected IContainerProvider Container { get; private set; }

        /// <summary>
        /// Registers the container, IRegionManager and IEventAggregator as single instances, calls RegisterTypes,
        /// ConfigureModuleCatalog and each module's RegisterTypes, shows CreateShell() as MainWindow, then calls each
        /// module's OnInitialized in catalog order. OnDemand modules are not loaded.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new UnityContainerExtension();
            Container = container;
            ViewModelLocator.Container = container;
            var regionManager = new RegionManager(container);
            RegionManager.Current = regionManager;
            container.RegisterInstance<IContainerProvider>(container);
            container.RegisterInstance<IContainerRegistry>(container);
            container.RegisterInstance<IRegionManager>(regionManager);
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            RegisterTypes(container);

            var catalog = new ModuleCatalog();
            ConfigureModuleCatalog(catalog);
            var modules = new List<IModule>();
            foreach (var (type, mode) in catalog.Modules)
            {
                if (mode == InitializationMode.WhenAvailable)
                {
                    modules.Add((IModule)container.Resolve(type));
                }
            }
            foreach (IModule module in modules)
            {
                module.RegisterTypes(container);
            }

            Window shell = CreateShell();
            if (shell != null)
            {
                MainWindow = shell;
                shell.Show();
            }
            foreach (IModule module in modules)
            {
                module.OnInitialized(container);
            }
        }

        /// <summary>Registers the application's own types.</summary>
        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        /// <summary>Adds the modules to load; none by default.</summary>
        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        /// <summary>Creates the main window.</summary>
        protected abstract Window CreateShell();
    }
}
