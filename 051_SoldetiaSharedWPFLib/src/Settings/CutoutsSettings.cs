/*
 * Stores two file paths, a length-selection flag and two saw blade values. The constructor applies
 * SetDefault, so a fresh instance has empty paths, IsLengthSelected true and both blade values at
 * zero.
 */
namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class CutoutsSettings : ISettings
    {
        public bool IsLengthSelected { get; set; }

        public string FilePathName { get; set; }

        public string LabelFilePathName { get; set; }

        public double SawbladeDiameter { get; set; }

        public double SawbladeCorrection { get; set; }

        public CutoutsSettings()
        {
            SetDefault();
        }

        #region Implementation of ISettings

        public void SetDefault()
        {
            FilePathName = string.Empty;
            LabelFilePathName = string.Empty;
            IsLengthSelected = true;
            SawbladeDiameter = 0;
            SawbladeCorrection = 0;
        }

        #endregion
    }
}
