using System;

namespace Soldetia.Shared.UIConfiguration.Interface
{
    /// <summary>
    /// Enum for the softkeytype name
    /// </summary>
    public enum SoftkeyType
    {
        /// <summary>
        /// Unknown is the default type that the parameterless constructor and the optional
        /// constructor parameter fall back to.
        /// </summary>
        SelectToolscreenView,       // signals user want to exit to given tool screen-view
        ToggleToolscreenView,       // signals tho toggle to given tool screen-view
        ViewHomeScreen,             // signals host session to show the application's home screen
        Unknown,
        // the fixed machine keys
        Spannpressure, PreScratch, Hovercraft, CuttingLength, Sawengine, Pressure, TrimmMeasure, Labelprint, Feed, Lasercut,
        // the user keys
        Select1, Chose1, Select2, Chose2, Select3, Chose3, Select4, Chose4, Select5, Chose5,
        Select6, Chose6, Select7, Chose7, Select8, Chose8, Select9, Chose9, Select10, Chose10,
        Select11, Chose11, Select12, Chose12, Select13, Chose13, Select14, Chose14, Select15, Chose15
    }

    /// <summary>
    /// Enum for the softkeystate
    /// </summary>
    public enum SoftkeyState
    {
        /// <summary>
        /// The values are explicit and not contiguous (0, 3, 2), so code that stores or compares
        /// them numerically must keep these exact numbers.
        /// </summary>
        Disabled = 0,       // State of a softkey : Disabled = No action will be taken if softkey is pressed
        Toggle = 3,         // State of a softkey : Toggle = Softkey is selectable
        Selected = 2,       // State of a softkey : Selected = Softkey is selected
        // Number of states a key cycles through; the number is the state count.
        One = 1,
        Two = 2,
        Three = 3,
        OnOff = One,        // one state bit: the key switches on and off
        TwoStates = Two,
        ThreeStates = Three,
        Push = 4            // a key that is only pressed and holds no state
    }

    /// <summary>
    /// Class holding the configuration values of a quicklaunchbar item
    /// </summary>
    public class QuickLaunchBarConfigurationItem : Soldetia.Shared.Common.BaseProperty
    {
        /// <summary>
        /// StateType of the configurated softkey.
        /// </summary>
        private SoftkeyType _softkeyType;
        /// <summary>
        /// State of the configurated softkey.
        /// </summary>
        private SoftkeyState _softkeyState;
        /// <summary>
        /// Text on the button
        /// </summary>
        private string _buttonDescription;
        /// <summary>
        /// Tooltip on the button
        /// </summary>
        private string _tooltip;
        /// <summary>
        /// If >=0, shows a marker-bullet on this button and state-shifting N = N+10.
        /// </summary>
        private int _markerNr;
        /// <summary>
        /// Describes the current state of the configured softkey.
        /// </summary>
        private int _currentState;

        /// <summary>
        /// Initializes a new instance of the QuickLaunchBarConfigurationItem class.
        /// </summary>
        public QuickLaunchBarConfigurationItem()
        {
            // All four state images are created empty rather than left null, so the
            // Has...StateImage checks return false and do not throw on a fresh item.
            this.NormalState = new ImageDescription();
            this.FirstState = new ImageDescription();
            this.SecondState = new ImageDescription();
            this.ThirdState = new ImageDescription();
            // A new item starts selectable (Toggle) with no marker (-1), not disabled.
            this.SoftkeyState = SoftkeyState.Toggle;
            this.SoftkeyType = SoftkeyType.Unknown;
            this.ButtonDescription = "";
            this.Tooltip = "";
            // A negative MarkerNr means no marker bullet; any value of zero or more shows one.
            this.MarkerNr = -1;
        }

        /// <summary>
        /// Initializes a new instance of the QuickLaunchBarConfigurationItem class.
        /// </summary>
        /// <param name="normalState">The description of the image in normal state.</param>
        /// <param name="buttonDescription">The description on the button.</param>
        /// <param name="tooltip">The tooltip on the button.</param>
        /// <param name="softkeyState">The state of the softkey.</param>
        /// <param name="softkeyType">The form of action, which is required.</param>
        /// <param name="baseMarkerNr">If >=0, shows a marker-bullet on this button.</param>
        public QuickLaunchBarConfigurationItem(ImageDescription normalState, string buttonDescription, string tooltip, SoftkeyState softkeyState, SoftkeyType softkeyType = SoftkeyType.Unknown, int baseMarkerNr = -1)
        {
            // Only the normal image comes from the caller here. The other three states are empty
            // placeholders that the chained constructors below overwrite.
            this.NormalState = normalState;
            this.FirstState = new ImageDescription();
            this.SecondState = new ImageDescription();
            this.ThirdState = new ImageDescription();
            this.SoftkeyState = softkeyState;
            this.SoftkeyType = softkeyType;
            this.ButtonDescription = buttonDescription;
            this.Tooltip = tooltip;
            // This constructor is the end of the constructor chain: every overload with fewer or
            // more images ends up here and then only replaces the extra state images.
            this.MarkerNr = baseMarkerNr;
        }

        /// <summary>
        /// Initializes a new instance of the QuickLaunchBarConfigurationItem class.
        /// </summary>
        /// <param name="normalState">The description of the image in normal state.</param>
        /// <param name="firstState">The description of the image in first state (state shifting N = N+1).</param>
        /// <param name="buttonDescription">The description on the button.</param>
        /// <param name="tooltip">The tooltip on the button.</param>
        /// <param name="softkeyState">The state of the softkey.</param>
        /// <param name="softkeyType">The form of action, which is required.</param>
        /// <param name="baseMarkerNr">If >=0, shows a marker-bullet on this button.</param>
        public QuickLaunchBarConfigurationItem(ImageDescription normalState, ImageDescription firstState, string buttonDescription, string tooltip, SoftkeyState softkeyState, SoftkeyType softkeyType, int baseMarkerNr = -1) : this(normalState, buttonDescription, tooltip, softkeyState, softkeyType, baseMarkerNr)
        {
            // This runs after the chained constructor, so it replaces the empty FirstState created
            // there. Passing null leaves the state null, and HasFirstStateImage then reports
            // false.
            this.FirstState = firstState;
        }

        /// <summary>
        /// Initializes a new instance of the QuickLaunchBarConfigurationItem class.
        /// </summary>
        /// <param name="normalState">The description of the image in normal state.</param>
        /// <param name="firstState">The description of the image in first state (state shifting N = N+1).</param>
        /// <param name="secondState">The description of the image in second state (state shifting N = N+2).</param>
        /// <param name="buttonDescription">The description on the button.</param>
        /// <param name="tooltip">The tooltip on the button.</param>
        /// <param name="softkeyState">The state of the softkey.</param>
        /// <param name="softkeyType">The form of action, which is required.</param>
        /// <param name="baseMarkerNr">If >=0, shows a marker-bullet on this button.</param>
        public QuickLaunchBarConfigurationItem(ImageDescription normalState, ImageDescription firstState, ImageDescription secondState, string buttonDescription, string tooltip, SoftkeyState softkeyState, SoftkeyType softkeyType, int baseMarkerNr = -1) : this(normalState, firstState, buttonDescription, tooltip, softkeyState, softkeyType, baseMarkerNr)
        {
            // This replaces the empty SecondState that the chained constructors left in place.
            this.SecondState = secondState;
        }

        /// <summary>
        /// Initializes a new instance of the QuickLaunchBarConfigurationItem class.
        /// </summary>
        /// <param name="normalState">The description of the image in normal state.</param>
        /// <param name="firstState">The description of the image in first state (state shifting N = N+1).</param>
        /// <param name="secondState">The description of the image in second state (state shifting N = N+2).</param>
        /// <param name="thirdState">The description of the image in third state (state shifting N = N+3).</param>
        /// <param name="buttonDescription">The description on the button.</param>
        /// <param name="tooltip">The tooltip on the button.</param>
        /// <param name="softkeyState">The state of the softkey.</param>
        /// <param name="softkeyType">The form of action, which is required.</param>
        /// <param name="baseMarkerNr">If >=0, shows a marker-bullet on this button.</param>
        public QuickLaunchBarConfigurationItem(ImageDescription normalState, ImageDescription firstState, ImageDescription secondState, ImageDescription thirdState, string buttonDescription, string tooltip, SoftkeyState softkeyState, SoftkeyType softkeyType, int baseMarkerNr = -1) : this(normalState, firstState, secondState, buttonDescription, tooltip, softkeyState, softkeyType, baseMarkerNr)
        {
            // This replaces the empty ThirdState. It is the only overload that sets all four
            // images.
            this.ThirdState = thirdState;
        }
        
        /// <summary>
        /// Initializes a new instance of the QuickLaunchBarConfigurationItem class.
        /// </summary>
        /// <param name="normalStateImagePath">The path to the image in normal state.</param>
        /// <param name="firstStateImagePath">The path to the image in first state (state shifting N = N+1).</param>
        /// <param name="secondStateImagePath">The path to the image in second state (state shifting N = N+2).</param>
        /// <param name="thirdStateImagePath">The path to the image in third state (state shifting N = N+3).</param>
        /// <param name="buttonDescription">The description on the button.</param>
        /// <param name="normalStateImageText">This describes the image in normal state.</param>
        /// <param name="firstStateImageText">This describes the image in first state (state shifting N = N+1).</param>
        /// <param name="secondStateImageText">This describes the image in second state (state shifting N = N+2).</param>
        /// <param name="thirdStateImageText">This describes the image in third state (state shifting N = N+3).</param>
        /// <param name="tooltip">The tooltip on the button.</param>
        /// <param name="softkeyState">The state of the softkey.</param>
        /// <param name="softkeyType">The form of action, which is required.</param>
        /// <param name="baseMarkerNr">If >=0, shows a marker-bullet on this button.</param>
        public QuickLaunchBarConfigurationItem(string normalStateImagePath, string firstStateImagePath, string secondStateImagePath, string thirdStateImagePath, string buttonDescription, string normalStateImageText, string firstStateImageText, string secondStateImageText, string thirdStateImageText, string tooltip, SoftkeyState softkeyState, SoftkeyType softkeyType, int baseMarkerNr = -1) : this(new ImageDescription(normalStateImagePath, normalStateImageText), new ImageDescription(firstStateImagePath, firstStateImageText), new ImageDescription(secondStateImagePath, secondStateImageText), new ImageDescription(thirdStateImagePath, thirdStateImageText), buttonDescription, tooltip, softkeyState, softkeyType, baseMarkerNr)
        {
        }

        /// <summary>
        /// Initializes a new instance of the QuickLaunchBarConfigurationItem class.
        /// </summary>
        /// <param name="normalStateImagePath">The path to the image in normal state.</param>
        /// <param name="firstStateImagePath">The path to the image in first state (state shifting N = N+1).</param>
        /// <param name="secondStateImagePath">The path to the image in second state (state shifting N = N+2).</param>
        /// <param name="buttonDescription">The description on the button.</param>
        /// <param name="normalStateImageText">This describes the image in normal state.</param>
        /// <param name="firstStateImageText">This describes the image in first state (state shifting N = N+1).</param>
        /// <param name="secondStateImageText">This describes the image in second state (state shifting N = N+2).</param>
        /// <param name="tooltip">The tooltip on the button.</param>
        /// <param name="softkeyState">The state of the softkey.</param>
        /// <param name="softkeyType">The form of action, which is required.</param>
        /// <param name="baseMarkerNr">If >=0, shows a marker-bullet on this button.</param>
        public QuickLaunchBarConfigurationItem(string normalStateImagePath, string firstStateImagePath, string secondStateImagePath, string buttonDescription, string normalStateImageText, string firstStateImageText, string secondStateImageText, string tooltip, SoftkeyState softkeyState, SoftkeyType softkeyType, int baseMarkerNr = -1) : this(new ImageDescription(normalStateImagePath, normalStateImageText), new ImageDescription(firstStateImagePath, firstStateImageText), new ImageDescription(secondStateImagePath, secondStateImageText), buttonDescription, tooltip, softkeyState, softkeyType, baseMarkerNr)
        {
        }

        /// <summary>
        /// Initializes a new instance of the QuickLaunchBarConfigurationItem class.
        /// </summary>
        /// <param name="normalStateImagePath">The path to the image in normal state.</param>
        /// <param name="firstStateImagePath">The path to the image in first state (state shifting N = N+1).</param>
        /// <param name="buttonDescription">The description on the button.</param>
        /// <param name="normalStateImageText">This describes the image in normal state.</param>
        /// <param name="firstStateImageText">This describes the image in first state (state shifting N = N+1).</param>
        /// <param name="tooltip">The tooltip on the button.</param>
        /// <param name="softkeyState">The state of the softkey.</param>
        /// <param name="softkeyType">The form of action, which is required.</param>
        /// <param name="baseMarkerNr">If >=0, shows a marker-bullet on this button.</param>
        public QuickLaunchBarConfigurationItem(string normalStateImagePath, string firstStateImagePath, string buttonDescription, string normalStateImageText, string firstStateImageText, string tooltip, SoftkeyState softkeyState, SoftkeyType softkeyType, int baseMarkerNr = -1) : this(new ImageDescription(normalStateImagePath, normalStateImageText), new ImageDescription(firstStateImagePath, firstStateImageText), buttonDescription, tooltip, softkeyState, softkeyType, baseMarkerNr)
        {
        }

        /// <summary>
        /// Initializes a new instance of the QuickLaunchBarConfigurationItem class.
        /// </summary>
        /// <param name="normalStateImagePath">The path to the image in normal state.</param>
        /// <param name="buttonDescription">The description on the button.</param>
        /// <param name="normalStateImageText">This describes the image in normal state.</param>
        /// <param name="tooltip">The tooltip on the button.</param>
        /// <param name="softkeyState">The state of the softkey.</param>
        /// <param name="softkeyType">The form of action, which is required.</param>
        /// <param name="baseMarkerNr">If >=0, shows a marker-bullet on this button.</param>
        public QuickLaunchBarConfigurationItem(string normalStateImagePath, string buttonDescription, string normalStateImageText, string tooltip, SoftkeyState softkeyState, SoftkeyType softkeyType, int baseMarkerNr = -1) : this(new ImageDescription(normalStateImagePath, normalStateImageText), buttonDescription, tooltip, softkeyState, softkeyType, baseMarkerNr)
        {
        }

        /// <summary>
        /// Gets or sets the normal state.
        /// </summary>
        public ImageDescription NormalState { get; set; }

        /// <summary>
        /// Gets or sets the first state.
        /// </summary>
        public ImageDescription FirstState { get; set; }

        /// <summary>
        /// Gets or sets the second state.
        /// </summary>
        public ImageDescription SecondState { get; set; }

        /// <summary>
        /// Gets or sets the third state.
        /// </summary>
        public ImageDescription ThirdState { get; set; }

        /// <summary>
        /// Gets or sets the type of the softkey.
        /// </summary>
        public SoftkeyType SoftkeyType
        {
            get
            {
                return this._softkeyType;
            }

            set
            {
                this._softkeyType = value;
                // Each of these setters notifies on every assignment. Setting the same value again
                // still raises PropertyChanged.
                this.OnPropertyChanged("SoftkeyType");
            }
        }

        /// <summary>
        /// Gets or sets the state of the softkey.
        /// </summary>
        public SoftkeyState SoftkeyState
        {
            get
            {
                return this._softkeyState;
            }

            set
            {
                this._softkeyState = value;
                this.OnPropertyChanged("SoftkeyState");
            }
        }

        /// <summary>
        /// Gets or sets the button description.
        /// </summary>
        public string ButtonDescription
        {
            get
            {
                return this._buttonDescription;
            }

            set
            {
                this._buttonDescription = value;
                this.OnPropertyChanged("ButtonDescription");
            }
        }

        /// <summary>
        /// Gets or sets the tooltip.
        /// </summary>
        public string Tooltip
        {
            get
            {
                return this._tooltip;
            }

            set
            {
                this._tooltip = value;
                this.OnPropertyChanged("Tooltip");
            }
        }

        /// <summary>
        /// Gets or sets the marker number.
        /// If >=0 shows a marker-bullet on this button and state-shifting N = N+10.
        /// </summary>
        public int MarkerNr
        {
            get
            {
                return this._markerNr;
            }

            set
            {
                this._markerNr = value;
                // The setter stores the value as given. The +10 state shift for markers is not
                // applied here, so whoever sets CurrentState must add it.
                this.OnPropertyChanged("MarkerNr");
            }
        }

        /// <summary>
        /// Gets or sets describes the current state of the configured softkey (0 = normal = no marker; 1 = firstState; 2 = secondState; 3 = thirdState).
        /// When ( 10 <= x <= 13) at the same time a marker is set on the button!
        /// </summary>
        public int CurrentState
        {
            // The value is not range-checked. Per the documented scheme, 0 to 3 select the image
            // state and 10 to 13 select the same states with a marker, so for example 12 means the
            // second state with a marker.
            get
            {
                return this._currentState;
            }

            set
            {
                this._currentState = value;
                // Changing CurrentState does not change SoftkeyState; the two are independent
                // values.
                this.OnPropertyChanged("CurrentState");
            }
        }

        /// <summary>
        /// Used for determining if the normal state image is valid
        /// </summary>
        /// <returns>true, if normal state image is valid</returns>
        public bool HasNormalStateImage()
        {
            // The null check matters because the state image properties are plain auto-properties
            // that callers may set to null.
            return this.NormalState != null && this.NormalState.IsValid();
        }

        /// <summary>
        /// Used for determining if the first state image is valid
        /// </summary>
        /// <returns>true, if first state image is valid</returns>
        public bool HasFirstStateImage()
        {
            return this.FirstState != null && this.FirstState.IsValid();
        }

        /// <summary>
        /// Used for determining if the second state image is valid
        /// </summary>
        /// <returns>true, if second state image is valid</returns>
        public bool HasSecondStateImage()
        {
            return this.SecondState != null && this.SecondState.IsValid();
        }

        /// <summary>
        /// Used for determining if the third state image is valid
        /// </summary>
        /// <returns>true, if third state image is valid</returns>
        public bool HasThirdStateImage()
        {
            return this.ThirdState != null && this.ThirdState.IsValid();
        }
    }
}
