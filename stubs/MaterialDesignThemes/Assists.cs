// Stand-in for the MaterialDesignThemes attached properties that the app's XAML sets. They only
// hold their values: nothing here reads them back to change how a control looks.
using System.Windows;

namespace MaterialDesignThemes.Wpf
{
    public static class ShadowAssist
    {
        /// <summary>
        /// Typed string with a null default here, so any text is kept as given.
        /// MaterialDesignThemes declares this property with its own ShadowDepth enum and draws a
        /// shadow from it.
        /// </summary>
        public static readonly DependencyProperty ShadowDepthProperty = DependencyProperty.RegisterAttached(
            "ShadowDepth", typeof(string), typeof(ShadowAssist), new PropertyMetadata(null));

        public static string GetShadowDepth(DependencyObject element) => (string)element.GetValue(ShadowDepthProperty);
        public static void SetShadowDepth(DependencyObject element, string value) => element.SetValue(ShadowDepthProperty, value);
    }

    public static class TextFieldAssist
    {
        public static readonly DependencyProperty DecorationVisibilityProperty = DependencyProperty.RegisterAttached(
            "DecorationVisibility", typeof(Visibility), typeof(TextFieldAssist), new PropertyMetadata(Visibility.Visible));

        public static Visibility GetDecorationVisibility(DependencyObject element) => (Visibility)element.GetValue(DecorationVisibilityProperty);
        public static void SetDecorationVisibility(DependencyObject element, Visibility value) => element.SetValue(DecorationVisibilityProperty, value);

        public static readonly DependencyProperty TextFieldCornerRadiusProperty = DependencyProperty.RegisterAttached(
            "TextFieldCornerRadius", typeof(CornerRadius), typeof(TextFieldAssist), new PropertyMetadata(default(CornerRadius)));

        public static CornerRadius GetTextFieldCornerRadius(DependencyObject element) => (CornerRadius)element.GetValue(TextFieldCornerRadiusProperty);
        public static void SetTextFieldCornerRadius(DependencyObject element, CornerRadius value) => element.SetValue(TextFieldCornerRadiusProperty, value);

        public static readonly DependencyProperty SuffixTextProperty = DependencyProperty.RegisterAttached(
            "SuffixText", typeof(string), typeof(TextFieldAssist), new PropertyMetadata(null));

        public static string GetSuffixText(DependencyObject element) => (string)element.GetValue(SuffixTextProperty);
        public static void SetSuffixText(DependencyObject element, string value) => element.SetValue(SuffixTextProperty, value);
    }

    public static class HintAssist
    {
        public static readonly DependencyProperty HintProperty = DependencyProperty.RegisterAttached(
            "Hint", typeof(object), typeof(HintAssist), new PropertyMetadata(null));

        public static object GetHint(DependencyObject element) => element.GetValue(HintProperty);
        public static void SetHint(DependencyObject element, object value) => element.SetValue(HintProperty, value);
    }
}
