/*
 * Registers the download feature with Prism. The container maps the "Download" navigation key to
 * DownloadControl and its view model, and on initialization the region manager places the resource
 * and map download views into their named regions.
 */
using Client.PC.MainApp.Modules.Download.ViewModels;
using Client.PC.MainApp.Modules.Download.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace VelviRix.Client.PC.MainApp.Modules.Download
{
    public class DownloadModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            var regionManager = containerProvider.Resolve<IRegionManager>();
            regionManager.RegisterViewWithRegion("ResourceDownloadRegion", typeof(ResourceDownloadControl));
            regionManager.RegisterViewWithRegion("MapDownloadRegion", typeof(MapDownloadControl));
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<DownloadControl, DownloadControlViewModel>("Download");
        }
    }
}
