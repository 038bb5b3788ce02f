/*
 * Holds the miter cut input values and two selection integers, with the constructor applying
 * SetDefault.
 */
namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class MiterCutSettings : ISettings
    {
        public double AValue { get; set; }
        public double BValue { get; set; }
        public double XValue { get; set; }
        public double CValue { get; set; }
        public double AngleValue { get; set; }
        public int SelectIndex { get; set; }
        public int SelectionType { get; set; }


        public MiterCutSettings()
        {
            SetDefault();
        }

        #region Implementation of ISettings

        /// <summary>
        /// Sets only AValue, BValue and AngleValue; XValue, CValue, SelectIndex and SelectionType
        /// keep their previous values, which are zero on a new instance.
        /// </summary>
        public void SetDefault()
        {
            AValue = 10;
            BValue = 10;
            AngleValue =45;
        }

        #endregion

    }
}
