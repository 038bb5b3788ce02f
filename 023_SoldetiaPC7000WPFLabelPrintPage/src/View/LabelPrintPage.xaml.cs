/*
 * Connects a label view model to the thermal label editor element named LabelEditor. The
 * constructor sets the view model as DataContext, subscribes to its three events and binds four
 * dependency properties two-way to view-model properties of the same names. When ThermalLabel or
 * LabelDocument change, callbacks push the new value into the editor. The selection handlers write
 * SelectedItem and SelectedArea, which the bindings pass back to the view model. Through its
 * events, the view model can ask the editor to refresh selection properties, build a ThermalLabel,
 * or reorder the current selection.
 */
using Soldetia.PC7000.WPF.LabelPrintPage.ViewModel;
using Neodynamic.SDK.Printing;
using Neodynamic.Windows.ThermalLabelEditor;
using Neodynamic.Windows.WPF.ThermalLabelEditor;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Soldetia.PC7000.WPF.LabelPrintPage.View
{
    using Shared.Interfaces.Page;
    using Shared.WPF.Lib.ViewModel;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// View der Labeldruck
    /// </summary>
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "LabelPrintPage")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "wird verwendet.")]
    public partial class LabelPrintPage : UserControl, IPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LabelPrintPage"/> class.
        /// </summary>
        public LabelPrintPage()
        {
            // Must run before SetBinding: the initial binding transfer fires the change callbacks,
            // and FindName finds the editor only after the XAML content exists.
            InitializeComponent();

            LabelPrintViewModel vm = new LabelPrintViewModel();
            // The bindings below name the view model as their Source explicitly, so they keep
            // working even if DataContext is later replaced through AttachModel.
            AttachModel(vm);

            vm.UpdateSelectionItemsPropertiesEvent += this.OnUpdateSelectionItemsPropertiesEvent;
            vm.GetLabelDocumentEvent += this.OnGetLabelDocumentEvent;
            vm.SetOrderEvent += this.OnSetOrderEvent;

            this.SetBinding(vm);
        }

        public void AttachModel(object model)
        {
            this.DataContext = model;
        }

        /// <summary>
        /// Prüft ob die Seite wechseln darf.
        /// </summary>
        /// <returns>Wechsel darf ausgeführt werden</returns>
        public bool CanChange()
        {
            // If DataContext is not a PageViewModel, including when it is null, nothing vetoes the
            // page change.
            PageViewModel pvm = DataContext as PageViewModel;

            if (pvm == null)
            {
                return true;
            }

            return pvm.CanChange();
        }

        #region Erweiterung

        /// <summary>
        /// Gets or sets the Property ThermalLabel
        /// </summary>
        public ThermalLabel ThermalLabel
        {
            get { return (ThermalLabel)GetValue(ThermalLabelProperty); }
            set { this.SetValue(ThermalLabelProperty, value); }
        }

        /// <summary>
        /// WPF bindings set the value without going through the CLR setter above, so the reaction
        /// to a new value must live in the registered callback rather than in the property.
        /// </summary>
        private static readonly DependencyProperty ThermalLabelProperty =
                                DependencyProperty.Register("ThermalLabel", typeof(ThermalLabel), typeof(LabelPrintPage), new PropertyMetadata(OnThermalLabelChanged));

        private static void OnThermalLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LabelPrintPage view = d as LabelPrintPage;

            if (view == null)
            {
                return;
            }

            // Passes the element name of the editor together with the label value the property now
            // holds.
            UpdateProperty(view, "LabelEditor", view.ThermalLabel);
        }

        private static void UpdateProperty(LabelPrintPage view, string propertyName, ThermalLabel thermalLabel)
        {
            // If no element has this name or it is not a ThermalLabelEditor, the value is silently
            // not applied.
            ThermalLabelEditor editor = view.GetElementByName(propertyName) as ThermalLabelEditor;
            if (editor != null)
            {
                editor.LoadThermalLabel(thermalLabel);
            }
        }

        /// <summary>
        /// Gets or sets the Property LabelDocument
        /// </summary>
        public LabelDocument LabelDocument
        {
            get { return (LabelDocument)GetValue(LabelDocumentProperty); }
            set { this.SetValue(LabelDocumentProperty, value); }
        }

        private static readonly DependencyProperty LabelDocumentProperty =
                                DependencyProperty.Register("LabelDocument", typeof(LabelDocument), typeof(LabelPrintPage), new PropertyMetadata(OnLabelDocumentChanged));

        private static void OnLabelDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LabelPrintPage view = d as LabelPrintPage;

            if (view == null)
            {
                return;
            }

            ThermalLabelEditor editor = view.GetElementByName("LabelEditor") as ThermalLabelEditor;

            if (editor != null)
            {
                // A null new value is skipped, so the editor keeps its previous document layout.
                LabelDocument document = e.NewValue as LabelDocument;
                if (document != null)
                {
                    // Copies every layout field of the document into the editor individually,
                    // including the sheet-label settings.
                    editor.UpdateLabelDocument(document.UnitType, document.Width, document.Height, document.NumOfFractionalDigits, 
                                               document.GapLength, document.MarkLength, document.OffsetLength,
                                               document.LabelsPerRow, document.LabelsHorizontalGapLength, document.IsContinuous,
                                               document.SheetLabelsWidth, document.SheetLabelsHeight,
                                               document.SheetLabelsCount, document.SheetLabelsMargin);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Property SelectedItem
        /// </summary>
        public Item SelectedItem
        {
            get { return (Item)GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// No change callback is registered: this property is written from the editor side and
        /// carries the selection to the view model, not back into the editor.
        /// </summary>
        private static readonly DependencyProperty SelectedItemProperty =
                                DependencyProperty.Register("SelectedItem", typeof(Item), typeof(LabelPrintPage));

        public Rect SelectedArea
        {
            get { return (Rect)GetValue(SelectedAreaProperty); }
            set { this.SetValue(SelectedAreaProperty, value); }
        }

        private static readonly DependencyProperty SelectedAreaProperty =
                                DependencyProperty.Register("SelectedArea", typeof(Rect), typeof(LabelPrintPage));

        /// <summary>
        /// Looks the name up in this control's XAML name scope.
        /// </summary>
        private object GetElementByName(string elementName)
        {
            return this.FindName(elementName);
        }

        private void SetBinding(LabelPrintViewModel vm)
        {
            Binding binding;

            // ThermalLabel
            binding = new Binding() { Mode = BindingMode.TwoWay, Source = vm, Path = new PropertyPath("ThermalLabel") };
            BindingOperations.SetBinding(this, ThermalLabelProperty, binding);
            // LabelDocument
            binding = new Binding() { Mode = BindingMode.TwoWay, Source = vm, Path = new PropertyPath("LabelDocument") };
            BindingOperations.SetBinding(this, LabelDocumentProperty, binding);
            // SelectedItem
            binding = new Binding() { Mode = BindingMode.TwoWay, Source = vm, Path = new PropertyPath("SelectedItem") };
            BindingOperations.SetBinding(this, SelectedItemProperty, binding);
            // SelectedArea
            binding = new Binding() { Mode = BindingMode.TwoWay, Source = vm, Path = new PropertyPath("SelectedArea") };
            BindingOperations.SetBinding(this, SelectedAreaProperty, binding);
        }
        #endregion

        #region EventHandler

        private void OnUpdateSelectionItemsPropertiesEvent(object sender, EventArgs e)
        {
            // Uses the generated LabelEditor field directly; the static callbacks use a name
            // lookup because they only receive the DependencyObject.
            LabelEditor.UpdateSelectionItemsProperties();
        }

        private void OnGetLabelDocumentEvent(object sender, LabelDocumentEventArgs e)
        {
            ThermalLabel label = LabelEditor.CreateThermalLabel();
            // The raiser gets its result through the event args: it reads e.ThermalLabel after the
            // event returns.
            e.ThermalLabel = label;
        }

        private void OnSetOrderEvent(object sender, ItemOrderEventArgs e)
        {
            LabelEditor.SetSelectionOrder(e.Order);
        }

        private void LabelEditorSelectionChanged(object sender, EventArgs e)
        {
            ThermalLabelEditor editor = sender as ThermalLabelEditor;

            if (editor != null)
            {
                // Goes through the dependency property, so the two-way binding forwards the
                // editor's current selection to the view model.
                SelectedItem = editor.CurrentSelection;
            }
        }

        private void LabelEditorSelectionAreaChanged(object sender, EventArgs e)
        {
            ThermalLabelEditor editor = sender as ThermalLabelEditor;

            if (editor != null)
            {
                // Same path as the selection: the rectangle reaches the view model through the
                // SelectedArea binding.
                SelectedArea = editor.CurrentSelectionArea;
            }
        }
        #endregion
    }
}
