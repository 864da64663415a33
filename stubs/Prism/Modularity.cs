// Stand-in for the Prism library: IModule, IModuleCatalog and InitializationMode (Prism.Modularity).
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    /// <summary>A module: registers its types, then initializes once the shell is shown.</summary>
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    /// <summary>When a module is loaded.</summary>
    public enum InitializationMode
    {
        /// <summary>Loaded at startup.</summary>
        WhenAvailable,

        /// <summary>Recorded only; the stand-in has no way to load it later.</summary>
        OnDemand
    }

    /// <summary>The modules an application loads, in order.</summary>
    public interface IModuleCatalog
    {
        IModuleCatalog AddModule<T>(InitializationMode mode = InitializationMode.WhenAvailable) where T : IModule;
    }

    /// <summary>List-backed IModuleCatalog.</summary>
    internal sealed class ModuleCatalog : IModuleCatalog
    {
        public List<(Type Type, InitializationMode Mode)> Modules { get; } = new List<(Type, InitializationMode)>();

        public IModuleCatalog AddModule<T>(InitializationMode mode = InitializationMode.WhenAvailable) where T : IModule
        {
            Modules.Add((typeof(T), mode));
            return this;
        }
    }
}
