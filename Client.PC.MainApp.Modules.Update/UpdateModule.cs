/*
 * Adds the update screen to a Prism app. Type registration maps the view to its view model under
 * the navigation key "Update". On initialization the view is tied to the region named
 * "UpdateDialogRegion".
 */
using Client.PC.MainApp.Modules.Update.ViewModels;
using Client.PC.MainApp.Modules.Update.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace VelviRix.Client.PC.MainApp.Modules.Update
{
    public class UpdateModule : IModule
    {

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Prism calls this after RegisterTypes, so the registered view can be created whenever
            // this region appears.
            containerProvider.Resolve<IRegionManager>().RegisterViewWithRegion("UpdateDialogRegion", typeof(UpdateControl));
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<UpdateControl, UpdateControlViewModel>("Update");
        }
    }
}
