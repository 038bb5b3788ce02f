/*
 * Holds two integer feed settings, each in a PropertyBase<int> created with the object; callers
 * read and write them through the wrapper's Value.
 */
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class FeedDataSettings : ISettings
    {
        private PropertyBase<int> _feedWorkflowType = new PropertyBase<int>();
        private PropertyBase<int> _selectedFeedType = new PropertyBase<int>();

        public PropertyBase<int> FeedWorkflowType
        {
            get
            {
                return _feedWorkflowType;
            }
            set
            {
                _feedWorkflowType = value;
            }
        }

        public PropertyBase<int> SelectedFeedType
        {
            get
            {
                return _selectedFeedType;
            }
            set
            {
                _selectedFeedType = value;
            }
        }

        public FeedDataSettings()
        {
            SetDefault();
        }


        /// <summary>
        /// Writes into the Value of the wrappers built by the field initializers, and does not call
        /// SetDefault.
        /// </summary>
        public FeedDataSettings(int feedWorkflowType, int selectedFeedType)
        {
            this._feedWorkflowType.Value = feedWorkflowType;
            this._selectedFeedType.Value = selectedFeedType;
        }

        /// <summary>
        /// Empty, so a reset through Settings.SetDefault leaves both values as they are.
        /// </summary>
        public void SetDefault()
        {
        }
    }
}
