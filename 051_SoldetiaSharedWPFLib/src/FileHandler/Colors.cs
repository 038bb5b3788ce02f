/*
 * Holds a ColorSettings object together with a fixed palette of named colors. The palette fields
 * are marked XmlIgnore, so XML serialization writes ColorSettings and skips the palette. The
 * palette always comes from the field initializers. SetDefault copies palette entries and WPF
 * named colors into ColorSettings. Those values are then stored with the file, and later edits to
 * ColorSettings do not change the palette.
 */
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Properties;
using System.Windows.Media;
using System.Xml.Serialization;

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class Colors : IFileBase
    {
        /// <summary>
        /// Starts out non-null, so SetDefault can be called on a new instance.
        /// </summary>
        private ColorSettings _colorSettings = new ColorSettings();

        public ColorSettings ColorSettings
        {
            get { return _colorSettings; }
            set { _colorSettings = value; }
        }

        /// <summary>
        /// Public fields are serialized by default, and XmlIgnore stops that. Each object gets
        /// these values again when it is constructed, including during deserialization.
        /// </summary>
        [XmlIgnore]
        public Color Sunflower = Color.FromRgb(241, 196, 15);
        [XmlIgnore]
        public Color Pomegranate = Color.FromRgb(192, 57, 43);
        [XmlIgnore]
        public Color Clouds = Color.FromRgb(236, 240, 241);
        [XmlIgnore]
        public Color Silver = Color.FromRgb(189, 195, 199);
        [XmlIgnore]
        public Color Asbestos = Color.FromRgb(127, 140, 141);
        [XmlIgnore]
        public Color Emerald = Color.FromRgb(46, 204, 113);
        [XmlIgnore]
        public Color Nephritis = Color.FromRgb(39, 174, 96);
        [XmlIgnore]
        public Color PeterRiver = Color.FromRgb(52, 152, 219);
        [XmlIgnore]
        public Color BelizeHole = Color.FromRgb(41, 128, 185);
        [XmlIgnore]
        public Color White = System.Windows.Media.Colors.White;
        [XmlIgnore]
        public Color Gray = Color.FromRgb(68, 67, 67);
        [XmlIgnore]
        public Color Black = System.Windows.Media.Colors.Black;

        #region Defaults

        /// <summary>
        /// Overwrites the ColorSettings values assigned below with fixed defaults. Most elements
        /// use the same color for background and border with a thickness of 0, so no separate
        /// border shows.
        /// </summary>
        public void SetDefault()
        {
            // Uses RGB 230,230,230 here as a literal, not a palette entry.
            ColorSettings.MatSliderBgClr = Color.FromRgb(230, 230, 230);
            ColorSettings.MatSliderBorderClr = Color.FromRgb(230, 230, 230);
            ColorSettings.MatSliderBorderThickness = 0d;

            ColorSettings.ClampsBgClr = Emerald;
            ColorSettings.ClampsBorderClr = Emerald;
            ColorSettings.ClampsBorderThickness = 0;

            ColorSettings.TableBgClr = PeterRiver;
            ColorSettings.TableBorderClr = PeterRiver;
            ColorSettings.TableBorderThickness = 0;

            ColorSettings.TableCentralBgClr = Silver;
            ColorSettings.TableCentralBorderClr = Silver;
            ColorSettings.TableCentralBorderThickness = 0;

            // This element is given a visible border: 0.5 thick, in the same Gray as its
            // background.
            ColorSettings.TableHovercraftBgClr = Gray;
            ColorSettings.TableHovercraftBorderClr = Gray;
            ColorSettings.TableHovercraftBorderThickness = 0.5;

            ColorSettings.TableSideBgClr = Clouds;
            ColorSettings.TableSideBorderClr = Clouds;
            ColorSettings.TableSideBorderThickness = 0;

            ColorSettings.OverviewDoneClr = System.Windows.Media.Colors.Gainsboro;
            ColorSettings.OverviewOnMachineClr = System.Windows.Media.Colors.LightGoldenrodYellow;
            ColorSettings.OverviewBorderClr = Black;
            ColorSettings.OverviewBorderThickness = 0.5;

            ColorSettings.PlanStatusDoneClr = System.Windows.Media.Colors.Gainsboro;
            ColorSettings.PlanStatusInProgressClr = System.Windows.Media.Colors.Yellow;
            ColorSettings.PlanBorderClr = Black;
            ColorSettings.PlanBorderThickness = 0.5;

            // An opacity of 1 means fully opaque.
            ColorSettings.BackgroundOpacity = 1;

            ColorSettings.MaterialBgClr = Gray;
            ColorSettings.MaterialBorderClr = Gray;
            ColorSettings.MaterialBorderThickness = 0;
            // The saw line gets the thickest default border in this method, at 2.
            ColorSettings.SawLineBgClr = Pomegranate;
            ColorSettings.SawLineBorderClr = Pomegranate;
            ColorSettings.SawLineBorderThickness = 2;

            // Black marks the ready state and Pomegranate the error state.
            ColorSettings.LeftOverReadyClr = Black;
            ColorSettings.LeftOverErrorClr = Pomegranate;
        }
        #endregion
    }
}
