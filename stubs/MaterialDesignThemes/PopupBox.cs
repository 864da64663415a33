// Stand-in for the MaterialDesignThemes library: PopupBox, a content control that opens a popup below itself.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>Content control whose click toggles a popup showing PopupContent below it.</summary>
    public class PopupBox : ContentControl
    {
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(
            nameof(IsPopupOpen), typeof(bool), typeof(PopupBox),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register(
            nameof(PopupContent), typeof(object), typeof(PopupBox));

        /// <summary>Held here so the popup lives as long as the box (its bindings alone do not keep it).</summary>
        private readonly Popup popup;

        static PopupBox()
        {
            // Something to click when no content is given.
            ContentProperty.OverrideMetadata(typeof(PopupBox), new FrameworkPropertyMetadata("⋮"));
        }

        public PopupBox()
        {
            var presenter = new ContentPresenter();
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(PopupContent)) { Source = this });
            popup = new Popup
            {
                PlacementTarget = this,
                Placement = PlacementMode.Bottom,
                StaysOpen = false,
                Child = new Border { Background = Brushes.White, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Child = presenter }
            };
            popup.SetBinding(DataContextProperty, new Binding(nameof(DataContext)) { Source = this });
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(IsPopupOpen)) { Source = this, Mode = BindingMode.TwoWay });
        }

        public bool IsPopupOpen
        {
            get => (bool)GetValue(IsPopupOpenProperty);
            set => SetValue(IsPopupOpenProperty, value);
        }

        public object PopupContent
        {
            get => GetValue(PopupContentProperty);
            set => SetValue(PopupContentProperty, value);
        }

        /// <summary>A click on the box not handled by its content toggles the popup.</summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (!e.Handled)
            {
                SetCurrentValue(IsPopupOpenProperty, !IsPopupOpen);
                e.Handled = true;
            }
        }
    }
}
