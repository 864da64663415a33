// Stand-in for the Prism library: region manager, navigation context and INavigationAware (Prism.Regions).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Prism.Ioc;
using Prism.Mvvm;

namespace Prism.Regions
{
    /// <summary>Places views into named regions and navigates between them.</summary>
    public interface IRegionManager
    {
        /// <summary>Shows a new instance of the view type in every region with this name that appears, and in the current one.</summary>
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        /// <summary>Adds the view instance to the region, now or when the region appears.</summary>
        IRegionManager AddToRegion(string regionName, object view);

        /// <summary>Shows the view registered for navigation under the name, now or when the region appears.</summary>
        void RequestNavigate(string regionName, string source);
    }

    /// <summary>Implemented by view models (or views) that take part in navigation.</summary>
    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);

        /// <summary>Called on the view being left.</summary>
        void OnNavigatedFrom(NavigationContext navigationContext);

        /// <summary>Whether this existing instance may be shown again for the request.</summary>
        bool IsNavigationTarget(NavigationContext navigationContext);
    }

    /// <summary>Describes one navigation request.</summary>
    public class NavigationContext
    {
        public NavigationContext(string regionName, Uri uri)
        {
            RegionName = regionName;
            Uri = uri;
        }

        public string RegionName { get; }

        /// <summary>The navigation name, as a relative Uri.</summary>
        public Uri Uri { get; }
    }

    /// <summary>IRegionManager for ContentControl regions, which show one active view each.</summary>
    public class RegionManager : IRegionManager
    {
        /// <summary>Makes a ContentControl the region with this name.</summary>
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        /// <summary>Navigation name to view type, from RegisterForNavigation.</summary>
        internal static readonly ConcurrentDictionary<string, Type> NavigationTargets = new ConcurrentDictionary<string, Type>();

        private readonly IContainerProvider container;
        private readonly Dictionary<string, List<Type>> registeredTypes = new Dictionary<string, List<Type>>();
        private readonly Dictionary<string, List<object>> addedViews = new Dictionary<string, List<object>>();
        private readonly Dictionary<string, string> pendingNavigation = new Dictionary<string, string>();
        private readonly Dictionary<string, Region> regions = new Dictionary<string, Region>();

        public RegionManager(IContainerProvider container)
        {
            this.container = container;
        }

        /// <summary>The application's region manager, reached by the attached property; set by PrismApplication.</summary>
        internal static RegionManager Current { get; set; }

        public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            GetList(registeredTypes, regionName).Add(viewType);
            if (regions.TryGetValue(regionName, out Region region))
            {
                region.Add(CreateView(viewType));
            }
            return this;
        }

        public IRegionManager AddToRegion(string regionName, object view)
        {
            GetList(addedViews, regionName).Add(view);
            if (regions.TryGetValue(regionName, out Region region))
            {
                region.Add(view);
            }
            return this;
        }

        /// <summary>Throws InvalidOperationException when no view is registered under the name.</summary>
        public void RequestNavigate(string regionName, string source)
        {
            if (regions.TryGetValue(regionName, out Region region))
            {
                Navigate(region, source);
            }
            else
            {
                pendingNavigation[regionName] = source;
            }
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ContentControl host && e.NewValue is string name && name.Length > 0)
            {
                Current?.OnRegionAppeared(name, host);
            }
        }

        private static List<T> GetList<T>(Dictionary<string, List<T>> lists, string key)
        {
            if (!lists.TryGetValue(key, out List<T> list))
            {
                list = new List<T>();
                lists[key] = list;
            }
            return list;
        }

        private static bool HasOwnDataContext(FrameworkElement element)
        {
            return element.ReadLocalValue(FrameworkElement.DataContextProperty) != DependencyProperty.UnsetValue;
        }

        /// <summary>The view itself or its own (not inherited) DataContext, when navigation aware.</summary>
        private static INavigationAware GetNavigationAware(object view)
        {
            if (view is INavigationAware aware)
            {
                return aware;
            }
            return view is FrameworkElement element && HasOwnDataContext(element) ? element.DataContext as INavigationAware : null;
        }

        /// <summary>A new region for the host: new instances of the registered types, the added views, then any pending navigation.</summary>
        private void OnRegionAppeared(string name, ContentControl host)
        {
            var region = new Region(name, host);
            regions[name] = region;
            if (registeredTypes.TryGetValue(name, out List<Type> types))
            {
                foreach (Type type in types.ToArray())
                {
                    region.Add(CreateView(type));
                }
            }
            if (addedViews.TryGetValue(name, out List<object> views))
            {
                foreach (object view in views.ToArray())
                {
                    region.Add(view);
                }
            }
            if (pendingNavigation.Remove(name, out string source))
            {
                Navigate(region, source);
            }
        }

        /// <summary>Resolves the view and, unless it set its own DataContext, gives it its view model.</summary>
        private object CreateView(Type viewType)
        {
            object view = container.Resolve(viewType);
            if (view is FrameworkElement element && !HasOwnDataContext(element))
            {
                object viewModel = ViewModelLocator.CreateViewModel(viewType, container);
                if (viewModel != null)
                {
                    element.DataContext = viewModel;
                }
            }
            return view;
        }

        private void Navigate(Region region, string source)
        {
            if (!NavigationTargets.TryGetValue(source, out Type viewType))
            {
                throw new InvalidOperationException($"No view is registered for navigation as '{source}'.");
            }
            var context = new NavigationContext(region.Name, new Uri(source, UriKind.RelativeOrAbsolute));
            object view = region.Views.Find(v => v.GetType() == viewType
                && (!(GetNavigationAware(v) is INavigationAware aware) || aware.IsNavigationTarget(context)));
            if (view == null)
            {
                view = CreateView(viewType);
                region.Views.Add(view);
            }
            object previous = region.Active;
            if (previous != null && previous != view)
            {
                GetNavigationAware(previous)?.OnNavigatedFrom(context);
            }
            region.Activate(view);
            GetNavigationAware(view)?.OnNavigatedTo(context);
        }

        /// <summary>A ContentControl region: the views it was given and the one it shows.</summary>
        private sealed class Region
        {
            public Region(string name, ContentControl host)
            {
                Name = name;
                Host = host;
            }

            public string Name { get; }

            public ContentControl Host { get; }

            public List<object> Views { get; } = new List<object>();

            public object Active { get; private set; }

            /// <summary>Keeps the view; shows it when nothing is shown yet.</summary>
            public void Add(object view)
            {
                if (!Views.Contains(view))
                {
                    Views.Add(view);
                }
                if (Active == null)
                {
                    Activate(view);
                }
            }

            /// <summary>Shows the view, taking it out of another ContentControl that still shows it.</summary>
            public void Activate(object view)
            {
                if (view is FrameworkElement element && element.Parent is ContentControl previousHost && previousHost != Host
                    && previousHost.Content == view)
                {
                    previousHost.Content = null;
                }
                Active = view;
                Host.Content = view;
            }
        }
    }
}
