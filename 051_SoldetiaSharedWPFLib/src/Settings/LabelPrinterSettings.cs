/*
 * Holds label printer settings: two file path names, a print job setup, printer options and two
 * print mode choices. The print count and print time modes are stored as the description strings
 * EnumUtil.GetDescription returns for PrintCount and PrintTime values, not as the enum values
 * themselves.
 */
using System;
using Soldetia.Shared.Common;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class LabelPrinterSettings : ISettings
    {
        private PrintJobSetupParam _printJob = new PrintJobSetupParam();
        private LabelPrinterOptionSettings _options = new LabelPrinterOptionSettings();
        /// <summary>
        /// Initialized to the same strings SetDefault assigns, so the object holds these defaults
        /// even before the constructor body runs.
        /// </summary>
        private string _printCountType = EnumUtil.GetDescription(PrintCount.Automatic);
        private string _printTimeType = EnumUtil.GetDescription(PrintTime.Immediately);

        /// <summary>
        /// Pfadname Beschriftungsprogramm
        /// </summary>
        public string LabelPrinterListFilePathName { get; set; }

        /// <summary>
        /// Pfadname Beschriftungsprogramm-Reststückentnahme
        /// </summary>
        public string LabelPrinterRemainderFilePathName { get; set; }


        public PrintJobSetupParam PrintJob
        {
            get
            {
                return _printJob;
            }
            set
            {
                _printJob = value;
            }
        }

        public LabelPrinterOptionSettings Options
        {
            get
            {
                return _options;
            }
            set
            {
                _options = value;
            }
        }

        /// <summary>
        /// Any string can be assigned; nothing here checks that it matches a PrintCount
        /// description.
        /// </summary>
        public string PrintCountType
        {
            get
            {
                return _printCountType;
            }
            set
            {
                _printCountType = value;
            }
        }

        public string PrintTimeType
        {
            get
            {
                return _printTimeType;
            }
            set
            {
                _printTimeType = value;
            }
        }

        public LabelPrinterSettings()
        {
            SetDefault();
        }

        /// <summary>
        /// Resets only the two paths, to empty strings, and the two mode strings; PrintJob and
        /// Options keep their current instances and contents.
        /// </summary>
        public void SetDefault()
        {
            LabelPrinterListFilePathName = String.Empty;
            LabelPrinterRemainderFilePathName = String.Empty;
            PrintCountType = EnumUtil.GetDescription(PrintCount.Automatic);
            PrintTimeType = EnumUtil.GetDescription(PrintTime.Immediately);

        }
    }
}
