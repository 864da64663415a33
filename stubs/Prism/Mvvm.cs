// Stand-in for the Prism library: BindableBase and ViewModelLocator (Prism.Mvvm).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Prism.Ioc;

namespace Prism.Mvvm
{
    /// <summary>Base class for view models that raise PropertyChanged.</summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Stores the value and raises PropertyChanged; returns false when it was already equal.</summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>Raises PropertyChanged for the named property.</summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>Sets a view's DataContext to its view model, resolved from the container.</summary>
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, OnAutoWireViewModelChanged));

        /// <summary>View type to view model type, from RegisterForNavigation.</summary>
        internal static readonly ConcurrentDictionary<Type, Type> ViewModelTypes = new ConcurrentDictionary<Type, Type>();

        /// <summary>Container used by AutoWireViewModel; set by PrismApplication.</summary>
        internal static IContainerProvider Container { get; set; }

        public static bool GetAutoWireViewModel(DependencyObject obj) => (bool)obj.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject obj, bool value) => obj.SetValue(AutoWireViewModelProperty, value);

        /// <summary>The registered view model type for the view, else the one named by convention (X.Views.V to X.ViewModels.VViewModel).</summary>
        internal static Type GetViewModelType(Type viewType)
        {
            if (ViewModelTypes.TryGetValue(viewType, out Type registered))
            {
                return registered;
            }
            string[] parts = viewType.FullName.Split('.');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (parts[i] == "Views")
                {
                    parts[i] = "ViewModels";
                }
            }
            return viewType.Assembly.GetType(string.Join(".", parts) + "ViewModel");
        }

        /// <summary>Creates the view model for the view through the container, or returns null when none is found.</summary>
        internal static object CreateViewModel(Type viewType, IContainerProvider container)
        {
            Type viewModelType = GetViewModelType(viewType);
            return viewModelType == null ? null : container.Resolve(viewModelType);
        }

        private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is true && d is FrameworkElement view && Container != null)
            {
                object viewModel = CreateViewModel(view.GetType(), Container);
                if (viewModel != null)
                {
                    view.DataContext = viewModel;
                }
            }
        }
    }
}
