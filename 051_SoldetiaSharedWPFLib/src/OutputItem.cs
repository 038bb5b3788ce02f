/*
 * A log entry that pairs a text with a timestamp string fixed when the entry is created.
 */
using System;

namespace Soldetia.Shared.WPF.Lib
{
    /// <summary>
    /// OutputItem
    /// </summary>
    public class OutputItem
    {
        #region Fields

        /// <summary>
        /// _dateTime
        /// </summary>
        private string _dateTime;

        /// <summary>
        /// _text
        /// </summary>
        private string _text;

        #endregion



        #region Constructors

        /// <summary>
        /// OutputItem
        /// </summary>
        public OutputItem(string text)
        {
            // The timestamp is taken once here; after that it changes only through the DateTime
            // setter, and the text is stored as given, null included.
            DateTime = ToDateTimeString();
            Text = text;
        }

        #endregion



        #region Properties

        /// <summary>
        /// DateTime
        /// </summary>
        public string DateTime
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }

        /// <summary>
        /// Text
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        #endregion



        #region Methods

        /// <summary>
        /// ToDateTimeString
        /// </summary>
        /// <returns></returns>
        private string ToDateTimeString()
        {
            // Produces the long time, a " | " separator, then the short date, both formatted with
            // the current culture; DateTime.Now is read separately for each part.
            return System.DateTime.Now.ToLongTimeString() + " | " + System.DateTime.Now.ToShortDateString();
        }

        #endregion
    }
}
