/*
 * Holds the loading dialog's bindable message and font name, defaulting to "Loading..." and
 * "Roboto", and notifies bindings when either changes.
 */
using Prism.Mvvm;

namespace Client.PC.MainApp.Modules.CustomDialogs.ViewModels
{
	public class LoadingCustomDialogControlViewModel : BindableBase
	{
		private string _Text = "Loading...";

		public string Text
		{
			get { return _Text; }
			set { SetProperty(ref _Text,value); }
		}

		private string _FontFamily = "Roboto";

		public string FontFamily
		{
			get { return _FontFamily; }
			set { SetProperty(ref _FontFamily,value); }
		}
	}
}
