// Stand-in for the MaterialDesignThemes library: DialogHost, which shows dialog content over its own content.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>Content control that, while open, covers its content with a dimmed overlay showing the dialog content.</summary>
    public class DialogHost : ContentControl
    {
        public static readonly DependencyProperty IdentifierProperty = DependencyProperty.Register(
            nameof(Identifier), typeof(object), typeof(DialogHost));

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            nameof(IsOpen), typeof(bool), typeof(DialogHost),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenChanged));

        public static readonly DependencyProperty DialogContentProperty = DependencyProperty.Register(
            nameof(DialogContent), typeof(object), typeof(DialogHost), new PropertyMetadata(null, (d, e) => ((DialogHost)d).UpdateDialog()));

        public static readonly DependencyProperty CloseOnClickAwayProperty = DependencyProperty.Register(
            nameof(CloseOnClickAway), typeof(bool), typeof(DialogHost));

        /// <summary>Loaded hosts, the most recently loaded last.</summary>
        private static readonly List<DialogHost> LoadedHosts = new List<DialogHost>();
        private static readonly ControlTemplate HostTemplate = CreateTemplate();

        private Border overlay;
        private ContentControl dialog;
        private object shownContent;

        public DialogHost()
        {
            // The template is set as a local value, so a style cannot replace it, unlike the
            // library's themed default template.
            Template = HostTemplate;
            Loaded += (s, e) =>
            {
                LoadedHosts.Remove(this);
                LoadedHosts.Add(this);
            };
            Unloaded += (s, e) => LoadedHosts.Remove(this);
        }

        /// <summary>Name used by Show and Close.</summary>
        public object Identifier
        {
            get => GetValue(IdentifierProperty);
            set => SetValue(IdentifierProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        /// <summary>Shown while open, unless Show gave other content.</summary>
        public object DialogContent
        {
            get => GetValue(DialogContentProperty);
            set => SetValue(DialogContentProperty, value);
        }

        /// <summary>Whether a click on the dimmed overlay closes the dialog.</summary>
        public bool CloseOnClickAway
        {
            get => (bool)GetValue(CloseOnClickAwayProperty);
            set => SetValue(CloseOnClickAwayProperty, value);
        }

        /// <summary>
        /// Opens the last loaded host with the identifier, showing the content instead of its DialogContent until it
        /// closes.
        /// </summary>
        public static void Show(object content, object dialogIdentifier)
        {
            // This returns nothing and does not wait, and an already open host just takes the new
            // content; the library's Show returns a task that completes when the dialog closes and
            // throws when the host is already open.
            DialogHost host = Find(dialogIdentifier);
            host.shownContent = content;
            host.SetCurrentValue(IsOpenProperty, true);
            host.UpdateDialog();
        }

        /// <summary>Closes the last loaded host with the identifier.</summary>
        public static void Close(object dialogIdentifier)
        {
            Find(dialogIdentifier).SetCurrentValue(IsOpenProperty, false);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            overlay = (Border)GetTemplateChild("PART_Overlay");
            dialog = (ContentControl)GetTemplateChild("PART_Dialog");
            overlay.MouseLeftButtonDown += OnOverlayMouseLeftButtonDown;
            UpdateDialog();
        }

        private static DialogHost Find(object dialogIdentifier)
        {
            // When several loaded hosts share the identifier, the most recently loaded one is
            // used; the library throws instead.
            for (int i = LoadedHosts.Count - 1; i >= 0; i--)
            {
                if (Equals(LoadedHosts[i].Identifier, dialogIdentifier))
                {
                    return LoadedHosts[i];
                }
            }
            throw new InvalidOperationException($"No loaded DialogHost has the identifier '{dialogIdentifier}'.");
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var host = (DialogHost)d;
            if (!host.IsOpen)
            {
                host.shownContent = null;
            }
            host.UpdateDialog();
        }

        /// <summary>Grid with a presenter for Content and, above it, the overlay holding the dialog on a card.</summary>
        private static ControlTemplate CreateTemplate()
        {
            var dim = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0));
            dim.Freeze();
            var dialog = new FrameworkElementFactory(typeof(ContentControl), "PART_Dialog");
            dialog.SetValue(FocusableProperty, false);
            var card = new FrameworkElementFactory(typeof(Border));
            card.SetValue(Border.BackgroundProperty, Brushes.White);
            card.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            card.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            card.AppendChild(dialog);
            var overlay = new FrameworkElementFactory(typeof(Border), "PART_Overlay");
            overlay.SetValue(Border.BackgroundProperty, dim);
            overlay.SetValue(VisibilityProperty, Visibility.Collapsed);
            overlay.AppendChild(card);
            var grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            grid.AppendChild(overlay);
            var template = new ControlTemplate(typeof(DialogHost)) { VisualTree = grid };
            template.Seal();
            return template;
        }

        private void UpdateDialog()
        {
            if (overlay == null)
            {
                return;
            }
            overlay.Visibility = IsOpen ? Visibility.Visible : Visibility.Collapsed;
            dialog.Content = IsOpen ? shownContent ?? DialogContent : null;
        }

        private void OnOverlayMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CloseOnClickAway && e.OriginalSource == overlay)
            {
                SetCurrentValue(IsOpenProperty, false);
            }
        }
    }
}
