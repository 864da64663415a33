/*
 * Registers the Home module with Prism: the Home view and its view model are registered for
 * navigation under "Home", HomeControl goes into "ContentRegion", and one FastSelectorControl is
 * added to each of the regions "FastSelector1" to "FastSelector3". Each selector learns its slot
 * number, 1 to 3, over an event aggregator of its own.
 */
using Client.PC.MainApp.Extends;
using Client.PC.MainApp.Modules.Home.ViewModels;
using Client.PC.MainApp.Modules.Home.Views;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace VelviRix.Client.PC.MainApp.Modules.Home
{
    public class HomeModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            IRegionManager regionManager = containerProvider.Resolve<IRegionManager>();
            regionManager.RegisterViewWithRegion("ContentRegion", typeof(HomeControl));

            RegisterFastSelector(regionManager, "FastSelector1",1);
            RegisterFastSelector(regionManager, "FastSelector2", 2);
            RegisterFastSelector(regionManager, "FastSelector3", 3);

        }
        public void RegisterFastSelector(IRegionManager regionManager, string name,int num)
        {
            // A new aggregator for each selector, not the container's shared one, so the slot
            // number published here reaches only this selector's view model.
            IEventAggregator eventAggregator = new EventAggregator();
            var item = new FastSelectorControl
            {
                DataContext = new FastSelectorControlViewModel(eventAggregator)
            };
            // Must come after the view model is built, because its constructor is what subscribes;
            // publishing triggers that tile's first server refresh.
            eventAggregator.GetEvent<IntSentEvent>().Publish(num);
            regionManager.AddToRegion(name, item);
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<HomeControl, HomeControlViewModel>("Home");
        }
    }
}
