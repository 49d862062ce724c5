// Stand-in for the MaterialDesignThemes controls that the app's XAML names: PackIcon and Card.
// PackIcon keeps its Kind and draws nothing (a blank placeholder); Card is a plain ContentControl.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// The kinds named in the app's XAML, plus the four strings of NotificationItemViewModel.IconeType.
    /// </summary>
    public enum PackIconKind
    {
        AlertDecagram,
        AlertOutline,
        ArrowRight,
        Bell,
        Cart,
        CheckCircleOutline,
        Cog,
        Info,
        InformationOutline,
        Logout,
        MapMarkerCheck,
        Package,
        Refresh,
        Van,
        ViewDashboard
    }

    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
            nameof(Kind), typeof(PackIconKind), typeof(PackIcon), new PropertyMetadata(default(PackIconKind)));

        public PackIconKind Kind
        {
            get => (PackIconKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }

    public class Card : ContentControl
    {
    }
}
