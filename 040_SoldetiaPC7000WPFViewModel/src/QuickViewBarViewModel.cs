/*
 * Holds the display state of a quick-view bar: a fixed set of label text models, the list of
 * cutting items, the selected item with its details, the panel info and the item grid counts and
 * lengths. Most values arrive through the MVVM Light default Messenger, where each handler first
 * checks the message's notification string. The Connected flag is instead fed by a change callback
 * on the imported workflow service. InitializeProperties composes the MEF imports, asks other
 * recipients for the current list-type index and subscribes to the workflow change, while
 * RegisterMessages and UnregisterMessages add and remove the Messenger subscriptions as a pair.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace Soldetia.PC7000.WPF.ViewModel
{
    /// <summary>
    ///   Implements <see cref="global::Soldetia.PC7000.WPF.ViewModel.QuickViewBarViewModel" />.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Generated.")]
    public class QuickViewBarViewModel : BaseViewModel
    {
        /// <summary>
        /// Each of these read-only TextViewModel fields is built once, with a fixed key string and
        /// the flag true, and is handed out only through its matching getter, so a binding keeps
        /// the same instance for the whole life of the view-model.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _headerList = new TextViewModel("QuickViewCuttingItemHeader", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _cuttingItemX = new TextViewModel("QuickViewCuttingItemXCount", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _cuttingItemY = new TextViewModel("QuickViewCuttingItemYCount", true);
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
		private readonly TextViewModel _texture = new TextViewModel("Texture", true);
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
		private readonly TextViewModel _planProcessSelection = new TextViewModel("PlanProcessSelection", true);
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
		private readonly TextViewModel _materialCode = new TextViewModel("MaterialCode", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _materialGroup = new TextViewModel("MaterialGroup", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _tensionfreecut = new TextViewModel("TensionCutOut", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _length = new TextViewModel("Length", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _width = new TextViewModel("Width", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _thick = new TextViewModel("Thick", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _sawbladeWidth = new TextViewModel("SawbladeWidth", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _trimming = new TextViewModel("Trimming", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _trimLeft = new TextViewModel("TrimLeft", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _trimRight = new TextViewModel("TrimRight", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _trimUp = new TextViewModel("TrimUp", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _trimDown = new TextViewModel("TrimDown", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _stack = new TextViewModel("Stack", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _targetQuantity = new TextViewModel("TargetQuantity", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _remainingQuantity = new TextViewModel("RemainingQuantity", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _planProcessSelectionInfo = new TextViewModel("PlanProcessSelectionInfo", true);
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
		private readonly TextViewModel _selectionDescription = new TextViewModel("SelectionDescription", true);
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
		private readonly TextViewModel _selectionLength = new TextViewModel("SelectionLength", true);
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly TextViewModel _selectionWidth = new TextViewModel("SelectionWidth", true);
        /// <summary>
        /// Built once and exposed through the MeasureUnits getter, like the text models above.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1308:VariableNamesMustNotBePrefixed", Justification = "Reviewed.")]
        private readonly MeasureUnits _measureUnits = new MeasureUnits();

    
        /// <summary>
        /// Backing fields for the mutable properties below; each is written through its property
        /// setter, so a PropertyChanged event follows the write, except _selectedIndex, which
        /// InitializeProperties writes directly.
        /// </summary>
        private bool _connected;
        private int _selectedIndex;
        /// <summary>
        /// Starts as an empty collection rather than null, so the message handlers can call Insert
        /// and Clear before any collection has been assigned.
        /// </summary>
        private ObservableCollection<ComponentInfo> _cuttingItems = new ObservableCollection<ComponentInfo>();
        private ComponentInfo _cuttingItem;
        private ComponentInfo _cuttingItemInfo;
        /// <summary>
        /// Starts true even though _cuttingItemInfo starts null; the two are kept in step only from
        /// the first write to CuttingItemInfo, which sets this to whether the new value is
        /// non-null.
        /// </summary>
        private bool _cuttingItemInfoVisible = true;
        private PanelInfo _cuttingPanelInfo;
        private int _cuttingItemXCount;
        private int _cuttingItemYCount;
        private double _cuttingItemXLength;
        private double _cuttingItemYLength;

        /// <summary>
        ///   The WorkFlowService used by this view-model.
        /// </summary>
        [Import]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = "Generated.")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated.")]
        [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Generated.")]
        private IWorkFlowService WorkFlowService { get; set; }
        
        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel HeaderList
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _headerList; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel CuttingItemX
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _cuttingItemX; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel CuttingItemY
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _cuttingItemY; }
        }
		/// <summary>
		///   Gets the TextViewModel associated with this instance.
		/// </summary>
		public TextViewModel Texture
		{
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
			get { return _texture; }
		}
		
		/// <summary>
		///   Gets the TextViewModel associated with this instance.
		/// </summary>
		public TextViewModel PlanProcessSelection
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _planProcessSelection; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel MaterialCode
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _materialCode; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel MaterialGroup
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _materialGroup; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel Tensionfreecut
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _tensionfreecut; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
        public TextViewModel Length
        {
            get { return _length; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel Width
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _width; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel Thick
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _thick; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel SawbladeWidth
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _sawbladeWidth; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel Trimming
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _trimming; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel TrimLeft
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _trimLeft; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel TrimRight
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _trimRight; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel TrimUp
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _trimUp; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel TrimDown
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _trimDown; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel Stack
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _stack; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel TargetQuantity
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _targetQuantity; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel RemainingQuantity
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _remainingQuantity; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel PlanProcessSelectionInfo
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _planProcessSelectionInfo; }
        }

		/// <summary>
		///   Gets the TextViewModel associated with this instance.
		/// </summary>
		public TextViewModel SelectionDescription
		{
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
			get { return _selectionDescription; }
		}
		
		/// <summary>
		///   Gets the TextViewModel associated with this instance.
		/// </summary>
		public TextViewModel SelectionLength
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _selectionLength; }
        }

        /// <summary>
        ///   Gets the TextViewModel associated with this instance.
        /// </summary>
        public TextViewModel SelectionWidth
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated.")]
            get { return _selectionWidth; }
        }

        /// <summary>
        ///   Gets the MeasureUnits associated with this instance.
        /// </summary>
        public MeasureUnits MeasureUnits
        {
            get { return _measureUnits; }
        }

        /// <summary>
        ///   Gets or sets the Connected associated with this instance.
        /// </summary>
        public bool Connected
        {
            get { return _connected; }
            // Stores the value and raises PropertyChanged on every write, even when the value does
            // not change.
            set
            {
                _connected = value;
                OnPropertyChanged("Connected");
            }
        }

        /// <summary>
        ///   Gets or sets the SelectedIndex associated with this instance.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            // Every write is broadcast as a NotificationMessage<int> tagged
            // "SetListTypeSelectIndex" before PropertyChanged is raised, so other recipients hear
            // the new index first. The setter does no range check; only the value read in
            // InitializeProperties is bounded to 0 through 2.
            set
            {
                _selectedIndex = value;
                Messenger.Default.Send(new NotificationMessage<int>(_selectedIndex, "SetListTypeSelectIndex"));
                OnPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        ///   Gets or sets the CuttingItems associated with this instance.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Generated.")]
        public ObservableCollection<ComponentInfo> CuttingItems
        {
            get { return _cuttingItems; }
            // Replaces the whole collection and raises PropertyChanged. The Messenger handlers
            // below always work on the collection that is current at that moment, so items in a
            // replaced collection are no longer touched.
            set
            {
                _cuttingItems = value;
                OnPropertyChanged("CuttingItems");
            }
        }

        /// <summary>
        ///   Gets or sets the CuttingItem associated with this instance.
        /// </summary>
        public ComponentInfo CuttingItem
        {
            get { return _cuttingItem; }
            set
            {
                _cuttingItem = value;
                OnPropertyChanged("CuttingItem");
            }
        }

        /// <summary>
        ///   Gets or sets the CuttingItemInfo associated with this instance.
        /// </summary>
        public ComponentInfo CuttingItemInfo
        {
            get { return _cuttingItemInfo; }
            // Raises PropertyChanged for CuttingItemInfo first and then, through the
            // CuttingItemInfoVisible setter, a second event for the visibility flag; for example,
            // setting null makes CuttingItemInfoVisible false.
            set
            {
                _cuttingItemInfo = value;
                OnPropertyChanged("CuttingItemInfo");

                CuttingItemInfoVisible = _cuttingItemInfo != null;
            }
        }

        /// <summary>
        ///   Gets or sets the CuttingItemInfoVisible associated with this instance.
        /// </summary>
        public bool CuttingItemInfoVisible
        {
            get { return _cuttingItemInfoVisible; }
            set
            {
                _cuttingItemInfoVisible = value;
                OnPropertyChanged("CuttingItemInfoVisible");
            }
        }

        /// <summary>
        ///   Gets or sets the CuttingPanelInfo associated with this instance.
        /// </summary>
        public PanelInfo CuttingPanelInfo
        {
            get { return _cuttingPanelInfo; }
            set
            {
                _cuttingPanelInfo = value;
                OnPropertyChanged("CuttingPanelInfo");
            }
        }

        /// <summary>
        ///   Gets or sets the CuttingItemXCount associated with this instance.
        /// </summary>
        public int CuttingItemXCount
        {
            get { return _cuttingItemXCount; }
            // CuttingItemXCount, CuttingItemYCount, CuttingItemXLength and CuttingItemYLength are
            // written together by OnMessageItemsPanelInfo, one setter after another, so a listener
            // sees four separate PropertyChanged events.
            set
            {
                _cuttingItemXCount = value;
                OnPropertyChanged("CuttingItemXCount");
            }
        }

        /// <summary>
        ///   Gets or sets the CuttingItemYCount associated with this instance.
        /// </summary>
        public int CuttingItemYCount
        {
            get { return _cuttingItemYCount; }
            set
            {
                _cuttingItemYCount = value;
                OnPropertyChanged("CuttingItemYCount");
            }
        }

        /// <summary>
        ///   Gets or sets the CuttingItemXLength associated with this instance.
        /// </summary>
        public double CuttingItemXLength
        {
            get { return _cuttingItemXLength; }
            set
            {
                _cuttingItemXLength = value;
                OnPropertyChanged("CuttingItemXLength");
            }
        }

        /// <summary>
        ///   Gets or sets the CuttingItemYLength associated with this instance.
        /// </summary>
        public double CuttingItemYLength
        {
            get { return _cuttingItemYLength; }
            set
            {
                _cuttingItemYLength = value;
                OnPropertyChanged("CuttingItemYLength");
            }
        }


        /// <summary>
        ///   Overloads properties-initialization for this instance.
        /// </summary>
        protected override void InitializeProperties()
        {
            // The base initialization runs first; after it, ComposeParts fills the [Import]
            // property WorkFlowService, which must happen before the null check further down reads
            // it.
            base.InitializeProperties();

            ApplicationServices.ComposeParts(this);

            // Starts at 0, which is the value kept when no recipient answers the request below.
            var selectIndex = 0;
            // The default Messenger delivers the message while Send runs, so any recipient that
            // calls the action sets selectIndex before the next line reads it. If several
            // recipients answer, the last call wins.
            Messenger.Default.Send(new NotificationMessageAction<int>("GetListTypeSelectIndex", value => selectIndex = value));
            // The stored index is bounded to the range 0 to 2; for example, a reply of 5 gives 2
            // and a reply of -1 gives 0.
            var selectedIndexRange = Ranges.Create(0, 2);
            // Writing the field directly skips the SelectedIndex setter, so the value just
            // received is not sent back out as a "SetListTypeSelectIndex" message and no
            // PropertyChanged is raised during initialization.
            _selectedIndex = selectedIndexRange.Bound(selectIndex);



            // If composition left WorkFlowService null, no callback is registered and Connected
            // keeps its default value false.
            if (WorkFlowService != null) 
            {
                // From here on, each change of the workflow's Connected variable reaches
                // OnConnectedChanged; UnregisterMessages removes this same handler.
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.Connected, OnConnectedChanged);
            }
        }

        /// <summary>
        /// Used in design mode in place of the runtime setup: there is no composition, no index
        /// request and no workflow subscription, only sample data.
        /// </summary>
        protected override void InitializePropertiesForDesigner()
        {
            base.InitializePropertiesForDesigner();
            // Four sample items are added so the designer shows a filled list.
            CuttingItems.Add(new ComponentInfo(100, 200));
            CuttingItems.Add(new ComponentInfo(100, 300));
            CuttingItems.Add(new ComponentInfo(100, 240));
            CuttingItems.Add(new ComponentInfo(100, 100));
            // Goes through the setter, so even in design mode a "SetListTypeSelectIndex" message
            // carrying 2 is sent.
            SelectedIndex = 2;
        }

        /// <summary>
        ///   Overloads message-registration for this instance.
        /// </summary>
        protected override void RegisterMessages()
        {
            // The base registration runs first. After it, one subscription is added per content
            // type; the Messenger routes messages by that type, and each handler then filters by
            // the notification string.
            base.RegisterMessages();

            Messenger.Default.Register<NotificationMessage<IEnumerable<ComponentInfo>>>(this, OnMessageComponentInfos);
            Messenger.Default.Register<NotificationMessage<ComponentInfo>>(this, OnMessageComponentInfo);
            Messenger.Default.Register<NotificationMessage<PanelInfo>>(this, OnMessagePanelInfo);
            Messenger.Default.Register<NotificationMessage<ItemsPanelInfo>>(this, OnMessageItemsPanelInfo);
        }

        /// <summary>
        ///   Overloads message-unregistration for this instance.
        /// </summary>
        protected override void UnregisterMessages()
        {
            // Undoes InitializeProperties' workflow subscription, using the same null check, so a
            // view-model whose service was never composed skips this step.
            if (WorkFlowService != null) 
            {
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.Connected, OnConnectedChanged);
            }
            
            // These four calls remove exactly the handlers added in RegisterMessages; the base
            // unregistration runs last, the reverse of the order in RegisterMessages.
            Messenger.Default.Unregister<NotificationMessage<IEnumerable<ComponentInfo>>>(this, OnMessageComponentInfos);
            Messenger.Default.Unregister<NotificationMessage<ComponentInfo>>(this, OnMessageComponentInfo);
            Messenger.Default.Unregister<NotificationMessage<PanelInfo>>(this, OnMessagePanelInfo);
            Messenger.Default.Unregister<NotificationMessage<ItemsPanelInfo>>(this, OnMessageItemsPanelInfo);
            base.UnregisterMessages();
        }

        /// <summary>
        /// Handles only "SetCuttingItemsPanelInfoMessage" and copies the content's X and Y counts
        /// and lengths into the four grid properties.
        /// </summary>
        void OnMessageItemsPanelInfo(NotificationMessage<ItemsPanelInfo> msg)
        {
            if (msg.Notification == "SetCuttingItemsPanelInfoMessage")
            {
                CuttingItemXCount = msg.Content.XCount;
                CuttingItemYCount = msg.Content.YCount;
                CuttingItemXLength = msg.Content.XLength;
                CuttingItemYLength = msg.Content.YLength;
            }
        }

        /// <summary>
        /// Handles only "SetCuttingItemsMessage". Null content clears the list and the selection;
        /// otherwise the message's items are added in front of any items already in the list.
        /// </summary>
        void OnMessageComponentInfos(NotificationMessage<IEnumerable<ComponentInfo>> msg)
        {
            if (msg.Notification == "SetCuttingItemsMessage")
            {
                // Null content is the reset signal: the list is emptied and CuttingItem set to
                // null, and the early return skips the insert and select steps below.
                if (msg.Content == null)
                {
                    CuttingItems.Clear();
                    CuttingItem = null;
                    return;
                }

                // Each item is inserted at index 0, so a batch appears in reverse order ahead of
                // the existing items; for example, a list [X] and a message [A, B, C] give [C, B,
                // A, X]. The list is not cleared first, so the batches build up.
                foreach (var item in msg.Content)
                {
                    CuttingItems.Insert(0, item);
                }

                // With an empty sequence nothing is inserted and CuttingItem keeps its previous
                // value. Otherwise the last item of the message is selected, which after the
                // reversed inserts is the item now at index 0, C in the example above.
                if (msg.Content.Any())
                {
                    CuttingItem = msg.Content.Last();
                }
            }
        }

        /// <summary>
        /// Shares the notification string "SetCuttingInfoMessage" with OnMessagePanelInfo; the two
        /// are told apart only by content type, ComponentInfo here and PanelInfo there.
        /// </summary>
        void OnMessageComponentInfo(NotificationMessage<ComponentInfo> msg)
        {
            if (msg.Notification == "SetCuttingInfoMessage")
            {
                // Goes through the CuttingItemInfo setter, so null content also hides the info
                // panel by setting CuttingItemInfoVisible to false.
                CuttingItemInfo = msg.Content;
            }
        }

        /// <summary>
        /// Picks the PanelInfo form of "SetCuttingInfoMessage" and stores its content, null
        /// included, in CuttingPanelInfo.
        /// </summary>
        void OnMessagePanelInfo(NotificationMessage<PanelInfo> msg)
        {
            if (msg.Notification == "SetCuttingInfoMessage")
            {
                CuttingPanelInfo = msg.Content;
            }
        }

        /// <summary>
        /// Called by the workflow service for each change of its Connected variable; only the new
        /// value is used, and it goes through the Connected setter so bindings are told of the
        /// change.
        /// </summary>
        void OnConnectedChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            Connected = args.NewValue;
        }
    }
}
