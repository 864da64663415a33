/*
 * Prism BindableBase view model with no properties or commands; its constructor does nothing.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Client.PC.MainApp.Modules.ServerList.ViewModels
{
    public class EditFastSelectorServerListControlViewModel: BindableBase
    {


        public EditFastSelectorServerListControlViewModel()
        {
        }



    }



}
