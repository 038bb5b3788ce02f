using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Soldetia.Shared.WPF.Lib.Controls
{
    /// <summary>
    /// A button drawn flat, in the style of a tool bar button. Setting <see cref="Text"/> or
    /// <see cref="ImageSource"/> makes the content an image followed by the text.
    /// </summary>
    public class FlatButton : Button
    {
        private StackPanel _imageAndText;

        public FlatButton()
        {
            // A Style set on the element replaces this one.
            SetResourceReference(StyleProperty, ToolBar.ButtonStyleKey);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(FlatButton),
                new FrameworkPropertyMetadata(null, OnImageOrTextChanged));

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(FlatButton),
                new FrameworkPropertyMetadata(null, OnImageOrTextChanged));

        private static void OnImageOrTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlatButton)d).ShowImageAndText();
        }

        /// <summary>
        /// Builds the content once; the image and the text are bound, so later changes show up
        /// without rebuilding it.
        /// </summary>
        private void ShowImageAndText()
        {
            if (_imageAndText != null)
            {
                return;
            }

            var image = new Image { Stretch = Stretch.Uniform, Margin = new Thickness(2) };
            image.SetBinding(Image.SourceProperty, new Binding("ImageSource") { Source = this });
            var text = new TextBlock
            {
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TextAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(2)
            };
            text.SetBinding(TextBlock.TextProperty, new Binding("Text") { Source = this });

            _imageAndText = new StackPanel { Orientation = Orientation.Horizontal };
            _imageAndText.Children.Add(image);
            _imageAndText.Children.Add(text);
            Content = _imageAndText;
        }
    }
}
