/*
 * Hooks the loading dialog view into the region named "LoadingCustomDialogRegion" when Prism
 * initializes the module; RegisterTypes adds no container registrations.
 */
using Client.PC.MainApp.Modules.CustomDialogs.Views;
using MaterialDesignThemes.Wpf;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;

namespace VelviRix.Client.PC.MainApp.Modules.CustomDialogs
{
	public class CustomDialogsModule : IModule
	{
		public void OnInitialized(IContainerProvider containerProvider)
		{
			containerProvider.Resolve<IRegionManager>().RegisterViewWithRegion("LoadingCustomDialogRegion", typeof(LoadingCustomDialogControl));
		}

		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
		}
	}
}
