/*
 * Prism BindableBase view model that declares nothing beyond an empty constructor.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Client.PC.MainApp.Modules.ServerList.ViewModels
{
    public class EditServerListControlViewModel : BindableBase{


        public EditServerListControlViewModel()
        {
        }



    }



}
