/*
 * Prism module for the server list. On initialization it places ServerListInfoControl in the
 * "ServerListShowServerInfoRegion" region, and at type registration it makes the list view and the
 * fast-selector editing view navigable by name.
 */
using Client.PC.MainApp.Modules.ServerList.Views;
using Client.PC.MainApp.Modules.ServerList.ViewModels;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace VelviRix.Client.PC.MainApp.Modules.ServerList
{

    public class ServerListModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            containerProvider.Resolve<IRegionManager>().RegisterViewWithRegion("ServerListShowServerInfoRegion", typeof(ServerListInfoControl));
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // These views are reached by the string keys given here, not by their type names.
            containerRegistry.RegisterForNavigation<ServerListControl, ServerListControlViewModel>("ServerList");
            containerRegistry.RegisterForNavigation<EditFastSelectorServerListControl, EditFastSelectorServerListControlViewModel>("EditFastSelectorServerList");
        }
    }
}
