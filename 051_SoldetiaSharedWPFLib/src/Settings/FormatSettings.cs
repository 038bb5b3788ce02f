/*
 * Keeps the format screen's three file paths and its input and veneer position flags. The
 * constructor runs SetDefault, which empties every path, turns ManuelInput and IsLengthSelected on
 * and turns both veneer position flags off.
 */
using Soldetia.Shared.Common;


namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class FormatSettings : ISettings
    {
        public bool ManuelInput { get; set; }

        public bool IsLengthSelected { get; set; }

        public string FilePathName { get; set; }

        public string LabelFilePathName { get; set; }

        public string ListFilePathName { get; set; } //Liste aller Zuschnitte

        public bool VeneerLengthPosition { get; set; }

        public bool VeneerWidthPosition { get; set; }
        public FormatSettings()
        {
            SetDefault();
        }

        #region Implementation of ISettings

        /// <summary>
        /// Resets all seven properties, so calling it on a loaded instance restores the full
        /// default state.
        /// </summary>
        public void SetDefault()
        {
            FilePathName = string.Empty;
            ListFilePathName = string.Empty;
            LabelFilePathName = string.Empty;
            ManuelInput = true;
            IsLengthSelected = true;
            VeneerLengthPosition = false;
            VeneerWidthPosition = false;
        }

        #endregion
    }
}
