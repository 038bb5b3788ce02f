using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.WPF.Controls.UserControls
{
    /// <summary>
    /// Edits the name, size and size unit of a label font.
    /// </summary>
    public partial class FontUC
    {
        public FontUC()
        {
            InitializeComponent();

            fontName.ItemsSource = Fonts.SystemFontFamilies.Select(family => family.Source).OrderBy(name => name).ToList();
            fontUnit.ItemsSource = Enum.GetValues(typeof(FontUnit));
            SetFont(new Font());
        }

        /// <summary>
        /// A new font from the controls; a size that does not parse keeps the size last set.
        /// </summary>
        public Font GetFont()
        {
            var font = new Font { Name = fontName.Text, Unit = (FontUnit)fontUnit.SelectedItem, Size = _size };
            if (double.TryParse(fontSize.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var size))
            {
                font.Size = size;
            }

            return font;
        }

        public void SetFont(Font font)
        {
            if (font == null)
            {
                return;
            }

            fontName.Text = font.Name;
            _size = font.Size;
            fontSize.Text = font.Size.ToString(CultureInfo.CurrentCulture);
            fontUnit.SelectedItem = font.Unit;
        }

        private double _size;
    }
}
