/*
 * Text drawing item whose layout comes from XAML, derived from DrawingRectContent and labelled for
 * the factory under ItemType.Text.
 */
using Soldetia.Shared.Common.Factory;
using System.Windows;
using System.Windows.Controls;

namespace Soldetia.Shared.Drawings.DrawItems.Items
{
    /// <summary>
    /// Logika interakce pro Text.xaml
    /// </summary>
    [FactoryLabel(ItemType.Text)]
    public partial class Text : DrawingRectContent
    {
        #region constructors

        public Text() : base()
        {
            // Builds the XAML-defined content after the base constructor has run.
            InitializeComponent();
        }

        #endregion constructors
    }
}
