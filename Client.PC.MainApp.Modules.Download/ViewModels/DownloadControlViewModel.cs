/*
 * Bindable view model for the "Download" navigation view; it holds no state and runs no logic.
 */
using Client.PC.MainApp.Models;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;

namespace Client.PC.MainApp.Modules.Download.ViewModels
{
    public class DownloadControlViewModel : BindableBase
    {
        public DownloadControlViewModel()
        {


        }
    }
}
