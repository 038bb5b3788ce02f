/*
 * Builds the overview drawing for the current plan number by filling _dpvmOverview with drawing
 * items for the board, its trim strips, the planned parts and the saw lines. PaintOverview clears
 * the list, then adds items in this order: the board rectangle, four trim strips whose edges
 * depend on head-plan mode, the parts of each strip through CreateOverviewComponents and
 * CreateOverviewComponent, the saw-cut rulers, and an optional separating cut. Geometry comes from
 * the per-plan lists Boardlength, Boardwidth and the Trim* lists and from the plan at
 * PlanList[Plannumber]. These are indexed directly with Plannumber, and only the separating-cut
 * lists are padded first. Part items are built by CreateLineElement and colored by a bounds test
 * for each orientation.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Service;

using Soldetia.PC7000.WPF.ViewModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.UIService;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.ViewModel;

using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

using CommonServiceLocator;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;


namespace Soldetia.PC7000.WPF.ManualCuttingPlanPage.ViewModel
{
  public partial class ManualCuttingPlanPageViewModel : PageViewModel, IControlSawAxisValues
  {
    #region methods

    private void PaintOverview()
    {
      // Cleared first so each call rebuilds the overview from scratch; the early return below
      // leaves it empty when no plans are loaded.
      _dpvmOverview.Clear();

      if (this._plans == null || this._plans.PlanList == null)
        return;

      // itemType starts as the line-element description for the board and trims and is switched to
      // the square-ruler description before any saw line is added.
      string itemType = EnumUtil.GetDescription(ItemType.LineElement);
      DrawingPropertiesViewModel drawingProperties;
      IPlan hp;

      // Both lists are set to 1000 only when the width and the length are both 0, and this happens
      // before the board rectangle is built.
      double boardWidth = Boardwidth[Plannumber];
      if (boardWidth.Equals(0))
      {
        boardWidth = Boardlength[Plannumber];

        if (boardWidth.Equals(0))
        {
          Boardlength[Plannumber] = 1000;
          Boardwidth[Plannumber] = 1000;
        }
      }
      // The board rectangle starts at 0,0; throughout the overview X runs along the length and Y
      // along the width.
      drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(0, 0, Boardlength[Plannumber], Boardwidth[Plannumber]));

      this._drawingsOverviewVm.GetConfigValues(drawingProperties);

      // The board item is not selectable, subscribes OnChanged and gets the shared tooltip and the
      // page's measure units.
      drawingProperties.Name = "Board";
      drawingProperties.Description = "Platte";
      drawingProperties.Stroke = ColorsDefinition.Instance.BlackBrush;
      drawingProperties.Background = new SolidColorBrush(this._clr.MaterialBgClr);
      drawingProperties.TextBackground = new SolidColorBrush(ColorsDefinition.Instance.ClrWhite);
      drawingProperties.StrokeThickness = 1d;
      drawingProperties.Guid = Guid.NewGuid();
      drawingProperties.IsSelectable = false;
      drawingProperties.ShowSizer = true;
      drawingProperties.OnChanged += this.OnChanged;
      drawingProperties.MeasureUnit = this.MeasureUnit;
      drawingProperties.MeasureUnits = this.MeasureUnits;
      this.CreateToolTip("ToolTipPanelBinding", drawingProperties);
      _dpvmOverview.Add(drawingProperties);

      // In head-plan mode the trims swap axes: TrimAlongRight is the top strip, TrimAlongLeft the
      // bottom, TrimCrosswiseDown the right end and TrimCrosswiseUp the left end. Example: width
      // 2070 and TrimAlongLeft 10 put the bottom strip at Y 2060 with height 10.
      if (IsHeadPlanMode[Plannumber] == true)
      {
        drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
          0,
          0,
          Boardlength[Plannumber] - 0,
          TrimAlongRight[Plannumber]));
        this._drawingsOverviewVm.GetConfigValues(drawingProperties);
        // Trim strips are emerald and not selectable, and unlike the board they do not subscribe
        // OnChanged.
        drawingProperties.Stroke = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.Background = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.IsSelectable = false;
        drawingProperties.Description = "Besäumfläche";

        this.CreateToolTip("ToolTipPanelBinding", drawingProperties);
        _dpvmOverview.Add(drawingProperties);

        drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
          0,
          Boardwidth[Plannumber] - TrimAlongLeft[Plannumber],
          Boardlength[Plannumber] - 0,
          TrimAlongLeft[Plannumber]));
        this._drawingsOverviewVm.GetConfigValues(drawingProperties);
        drawingProperties.Stroke = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.Background = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.IsSelectable = false;
        drawingProperties.Description = "Besäumfläche";
        this.CreateToolTip("ToolTipPanelBinding", drawingProperties);
        _dpvmOverview.Add(drawingProperties);

        drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
          Boardlength[Plannumber] - TrimCrosswiseDown[Plannumber],
          0,
          TrimCrosswiseDown[Plannumber],
          Boardwidth[Plannumber] - 0));
        this._drawingsOverviewVm.GetConfigValues(drawingProperties);
        drawingProperties.Stroke = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.Background = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.IsSelectable = false;
        drawingProperties.Description = "Besäumfläche";
        this.CreateToolTip("ToolTipPanelBinding", drawingProperties);
        _dpvmOverview.Add(drawingProperties);

        drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
          0,
          0,
          TrimCrosswiseUp[Plannumber],
          Boardwidth[Plannumber] - 0));
        this._drawingsOverviewVm.GetConfigValues(drawingProperties);
        drawingProperties.Stroke = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.Background = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.IsSelectable = false;
        drawingProperties.Description = "Besäumfläche";
        this.CreateToolTip("ToolTipPanelBinding", drawingProperties);
        _dpvmOverview.Add(drawingProperties);
      }
      else
      {
        // Otherwise the crosswise trims form the bottom and top strips and the along trims form
        // the left and right ends. For example, length 2800 and TrimAlongRight 15 put the right
        // strip at X 2785.
        drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
          0,
          Boardwidth[Plannumber] - TrimCrosswiseDown[Plannumber],
          Boardlength[Plannumber] - 0,
          TrimCrosswiseDown[Plannumber]));
        this._drawingsOverviewVm.GetConfigValues(drawingProperties);
        drawingProperties.Stroke = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.Background = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.IsSelectable = false;
        drawingProperties.Description = "Besäumfläche";
        this.CreateToolTip("ToolTipPanelBinding", drawingProperties);
        _dpvmOverview.Add(drawingProperties);

        drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
          0,
          0,
          Boardlength[Plannumber] - 0,
          TrimCrosswiseUp[Plannumber]));
        this._drawingsOverviewVm.GetConfigValues(drawingProperties);
        drawingProperties.Stroke = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.Background = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.IsSelectable = false;
        drawingProperties.Description = "Besäumfläche";
        this.CreateToolTip("ToolTipPanelBinding", drawingProperties);
        _dpvmOverview.Add(drawingProperties);

        drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
          0,
          0,
          TrimAlongLeft[Plannumber],
          Boardwidth[Plannumber] - 0));
        this._drawingsOverviewVm.GetConfigValues(drawingProperties);
        drawingProperties.Stroke = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.Background = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.IsSelectable = false;
        drawingProperties.Description = "Besäumfläche";
        this.CreateToolTip("ToolTipPanelBinding", drawingProperties);
        _dpvmOverview.Add(drawingProperties);

        drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
          Boardlength[Plannumber] - TrimAlongRight[Plannumber],
          0,
          TrimAlongRight[Plannumber],
          Boardwidth[Plannumber] - 0));
        this._drawingsOverviewVm.GetConfigValues(drawingProperties);
        drawingProperties.Stroke = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.Background = ColorsDefinition.Instance.EmeraldBrush;
        drawingProperties.IsSelectable = false;
        drawingProperties.Description = "Besäumfläche";
        this.CreateToolTip("ToolTipPanelBinding", drawingProperties);
        _dpvmOverview.Add(drawingProperties);
      }

      // Repeats the plan checks, then takes the plan at Plannumber; with no plan or no components
      // only the board and the trims stay drawn.
      if (this._plans == null)
        return;

      if (this._plans.PlanList == null)
        return;

      hp = this._plans.PlanList[Plannumber];

      if (hp == null)
        return;

      if (hp.Components == null || hp.Components.Count == 0)
        return;

      double headPlanWidth;
      // A KopfPlan draws up to three sections, each skipped when its strip list is null or empty.
      // Each has its own offset, built from the trim values in Plattendaten, and its own
      // orientation code (2, 1 or 0) for CreateOverviewComponents.
      if (hp is KopfPlan)
      {
        if (hp.Laengskopf != null && hp.Laengskopf.StreifenList != null && hp.Laengskopf.StreifenList.Any())
          this.CreateOverviewComponents(hp.Laengskopf.StreifenList, -hp.Plattendaten.BesBreiteUnten, 0, 0, 0, 2);

        if (hp.Querkopf != null && hp.Querkopf.StreifenList != null && hp.Querkopf.StreifenList.Any())
          this.CreateOverviewComponents(hp.Querkopf.StreifenList, -hp.Plattendaten.BesBreiteUnten, hp.Plattendaten.BesLaengeRechts, 0, 0, 1);

        if (hp.Hauptplan != null && hp.Hauptplan.StreifenList != null && hp.Hauptplan.StreifenList.Any())
          this.CreateOverviewComponents(hp.Hauptplan.StreifenList, hp.Plattendaten.BesBreiteOben, -hp.Plattendaten.BesLaengeLinks, 0, 0, 0);
      }
      else if (hp is HauptPlan)
      {
        // A HauptPlan draws its own strips, with X shifted by BesLaengeLinks and Y reduced by
        // BesBreiteUnten plus AfterCutMeasure; negative results are clamped to 0 in
        // CreateOverviewComponent.
        this.CreateOverviewComponents(hp.StreifenList, hp.Plattendaten.BesLaengeLinks, -hp.Plattendaten.BesBreiteUnten - hp.AfterCutMeasure, 0, 0, 0);
      }

      if (IsHeadPlanMode[Plannumber] == true)
      {
        // Cuts of the Hauptplan section are stacked from the far width edge inwards. Each strip
        // subtracts its width, its free-cut width and one blade width, clamped at 0. Example:
        // width 2070, BesLaengeLinks 10, strip 500, free cut 0 and blade 4 give 2070 - 10 - 504 =
        // 1556.
        double sawBladePos = Boardwidth[Plannumber] - hp.Plattendaten.BesLaengeLinks;

        if (_plans.PlanList[Plannumber].Hauptplan != null)
        foreach (var item in _plans.PlanList[Plannumber].Hauptplan.StreifenList)
        {
          sawBladePos -= (item.Streifendaten.Streifenbreite + item.Streifendaten.Freischnittbreite) + this._sawBladeWidth;

          if (sawBladePos < 0)
            sawBladePos = 0;

          // Each ruler is 20 high and runs from X 0 to where the head section begins, which is
          // Boardlength minus GetHeadPlanWidth(), clamped at 0.
          headPlanWidth = Boardlength[Plannumber] - GetHeadPlanWidth();

          if (headPlanWidth < 0)
            headPlanWidth = 0;

          itemType = ItemType.SquareRuler.GetDescription();
          drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
            0,
            sawBladePos,
            headPlanWidth,
            20));
          this._drawingsOverviewVm.GetConfigValues(drawingProperties);
          // Saw-line rulers take their border, thickness, fill and opacity from _clr and subscribe
          // OnChanged.
          drawingProperties.Stroke = new SolidColorBrush(_clr.SawLineBorderClr);
          drawingProperties.StrokeThickness = this._clr.SawLineBorderThickness;
          drawingProperties.Background = new SolidColorBrush(this._clr.SawLineBgClr);
          drawingProperties.BackgroundOpacity = this._clr.BackgroundOpacity;
          drawingProperties.OnChanged += this.OnChanged;
          _dpvmOverview.Add(drawingProperties);
        }

        // Querkopf cuts run along the length instead. Starting at the length minus
        // TrimCrosswiseDown, each strip moves the position left by the same sum, and a 20-wide
        // ruler spans the full width at that X.
        sawBladePos = Boardlength[Plannumber] - TrimCrosswiseDown[Plannumber];
        if (_plans.PlanList[Plannumber].Querkopf != null && _plans.PlanList[Plannumber].Querkopf.StreifenList != null && _plans.PlanList[Plannumber].Querkopf.StreifenList.Any())
        {
          foreach (var item in _plans.PlanList[Plannumber].Querkopf.StreifenList)
          {
            sawBladePos -= (item.Streifendaten.Streifenbreite + item.Streifendaten.Freischnittbreite) + this._sawBladeWidth;
            if (sawBladePos < 0)
              sawBladePos = 0;
            itemType = ItemType.SquareRuler.GetDescription();
            drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
              sawBladePos,
              0,
              20,
              Boardwidth[Plannumber] - 0));
            this._drawingsOverviewVm.GetConfigValues(drawingProperties);
            drawingProperties.Stroke = new SolidColorBrush(this._clr.SawLineBorderClr);
            drawingProperties.StrokeThickness = this._clr.SawLineBorderThickness;
            drawingProperties.Background = new SolidColorBrush(this._clr.SawLineBgClr);
            drawingProperties.BackgroundOpacity = this._clr.BackgroundOpacity;
            drawingProperties.OnChanged += this.OnChanged;

            _dpvmOverview.Add(drawingProperties);
          }
        }

        if (_plans.PlanList[Plannumber].Laengskopf != null && _plans.PlanList[Plannumber].Laengskopf.StreifenList != null && _plans.PlanList[Plannumber].Laengskopf.StreifenList.Any())
        {
          // Laengskopf cuts restart from the full board width with no trim subtracted. Here
          // headPlanWidth holds the X where the head section starts, and each ruler spans
          // GetHeadPlanWidth() from there.
          sawBladePos = Boardwidth[Plannumber];
          foreach (var item in _plans.PlanList[Plannumber].Laengskopf.StreifenList)
          {
            sawBladePos -= (item.Streifendaten.Streifenbreite + item.Streifendaten.Freischnittbreite) + this._sawBladeWidth;
            if (sawBladePos < 0)
              sawBladePos = 0;

            headPlanWidth = Boardlength[Plannumber] - GetHeadPlanWidth();

            if (headPlanWidth < 0)
              headPlanWidth = 0;

            itemType = ItemType.SquareRuler.GetDescription();
            drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
            headPlanWidth,
            sawBladePos,
            GetHeadPlanWidth(),
            20));
            this._drawingsOverviewVm.GetConfigValues(drawingProperties);
            drawingProperties.Stroke = new SolidColorBrush(this._clr.SawLineBorderClr);
            drawingProperties.StrokeThickness = this._clr.SawLineBorderThickness;
            drawingProperties.Background = new SolidColorBrush(this._clr.SawLineBgClr);
            drawingProperties.BackgroundOpacity = this._clr.BackgroundOpacity;
            drawingProperties.OnChanged += this.OnChanged;

            _dpvmOverview.Add(drawingProperties);
          }
        }
      }
      else
      {
        // Outside head-plan mode each strip of the plan gives a full-length ruler two blade widths
        // high, counted from the width minus BesBreiteUnten. Example: width 2070, BesBreiteUnten
        // 10, strip 300, free cut 5 and blade 4 put the first ruler at Y 1751.
        if (this._plans == null)
          return;

        if (this._plans.PlanList == null)
          return;

        if (_plans.PlanList[Plannumber].StreifenList != null)
        {
          var sawBladePos = Boardwidth[Plannumber] - hp.Plattendaten.BesBreiteUnten;
          foreach (var item in _plans.PlanList[Plannumber].StreifenList)
          {
            sawBladePos -= (item.Streifendaten.Streifenbreite + item.Streifendaten.Freischnittbreite) + this._sawBladeWidth;

            if (sawBladePos < 0)
              sawBladePos = 0;

            itemType = ItemType.SquareRuler.GetDescription();
            drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
            0,
            sawBladePos,
            Boardlength[Plannumber],
            2 * this._sawBladeWidth));
            this._drawingsOverviewVm.GetConfigValues(drawingProperties);
            drawingProperties.Stroke = new SolidColorBrush(this._clr.SawLineBorderClr);
            drawingProperties.StrokeThickness = this._clr.SawLineBorderThickness;
            drawingProperties.Background = new SolidColorBrush(this._clr.SawLineBgClr);
            drawingProperties.BackgroundOpacity = this._clr.BackgroundOpacity;
            drawingProperties.OnChanged += this.OnChanged;
            _dpvmOverview.Add(drawingProperties);
          }
        }
      }

      // Both lists are padded with false and 0 up to Plannumber so the lookups below stay in
      // range; a newly reached plan number therefore starts with the separating cut off.
      while (this.SeparatingCutEnabled.Count <= this.Plannumber)
        this.SeparatingCutEnabled.Add(false);

      while (this.SeparatingCut.Count <= this.Plannumber)
        this.SeparatingCut.Add(0);

      // Drawn only when enabled and when the length minus the cut minus TrimCrosswiseUp stays
      // positive, while its X uses TrimCrosswiseDown. Example: length 2800, cut 1000 and both
      // trims 10 give 1790 > 0, and the white 20-wide line sits at X 1790.
      if (this.SeparatingCutEnabled[this.Plannumber] && (this.Boardlength[Plannumber] - this.SeparatingCut[this.Plannumber] - this.TrimCrosswiseUp[Plannumber] > 0))
      {
        itemType = ItemType.SquareRuler.GetDescription();
        drawingProperties = new DrawingPropertiesViewModel(itemType, new Rect(
        this.Boardlength[Plannumber] - this.SeparatingCut[this.Plannumber] - TrimCrosswiseDown[Plannumber],
        0,
        20,
        this.Boardwidth[Plannumber]));
        this._drawingsOverviewVm.GetConfigValues(drawingProperties);
        drawingProperties.Stroke = new SolidColorBrush(Colors.White);
        drawingProperties.StrokeThickness = this._clr.SawLineBorderThickness;
        drawingProperties.Background = new SolidColorBrush(Colors.White);
        drawingProperties.BackgroundOpacity = this._clr.BackgroundOpacity;
        drawingProperties.OnChanged += this.OnChanged;

        _dpvmOverview.Add(drawingProperties);
      }
    }

    /// <summary>
    /// Places one part at its plan position plus the section offset, clamping a negative X or Y to
    /// 0; Laenge becomes the drawn width and Breite the height. Example: r.X 5 with x0 -10 gives X
    /// 0, not -5.
    /// </summary>
    private void CreateOverviewComponent(IRechteck r, double x0, double y0, Brush backgroundColor)
    {
      double x = r.X + x0;
      double y = r.Y + y0;
      double width = r.Laenge;
      double heigth = r.Breite;

      if (x < 0)
        x = 0;

      if (y < 0)
        y = 0;

      DrawingPropertiesViewModel drawingProperties;

      // Parts of every type are built as line elements with an empty name, Bezeichnung as the
      // description and the guid at the GI_INTERNAL index.
      if (r is MA319 || r is MA419 || r is MA619 || r is MA419Q)
      {
        drawingProperties = this.CreateLineElement(width, heigth, x, y, backgroundColor, string.Empty, r.Bezeichnung, "overview", r.guid[(int)Guid_Index.GI_INTERNAL]);
      }
      else
      {
        drawingProperties = this.CreateLineElement(width, heigth, x, y, backgroundColor, string.Empty, r.Bezeichnung, "overview", r.guid[(int)Guid_Index.GI_INTERNAL]);
      }

      // The one-way binding to this view model's ShowSizer path replaces the true that
      // CreateLineElement assigned, so the sizers of all overview parts follow that one property.
      Binding binding = new Binding()
      {
        Mode = BindingMode.OneWay,
        Source = this,
        Path = new PropertyPath("ShowSizer")
      };

      BindingOperations.SetBinding(drawingProperties, DrawingPropertiesViewModel.ShowSizerProperty, binding);
      // The margin and measure stroke are zeroed after CreateLineElement has set its defaults, so parts show no
      // measure offset in the overview.
      drawingProperties.MarginSizerOffset = 0;
      drawingProperties.StrokeThicknessMeasure = 0;
      _dpvmOverview.Add(drawingProperties);

      // Asks the message handler for the selected component's info and marks this item selected
      // when that string equals the item's Name; a null or empty answer selects nothing.
      string strTmp = this.SendNotificationMessageAction<string>("GetSelectedComponentInfo");

      if (!string.IsNullOrEmpty(strTmp))
      {
        if (strTmp.Equals(drawingProperties.Name))
        {
          drawingProperties.IsSelected = true;
        }
      }
    }

    /// <summary>
    /// Colors each part of each strip and hands it to CreateOverviewComponent with the section
    /// offset. A part gets SawLineBgClr when it fails the bounds test for its orientation or is
    /// larger than its strip, and OverviewOnMachineClr otherwise. A null list draws nothing.
    /// </summary>
    private void CreateOverviewComponents(IEnumerable<IStreifen> list, double x0, double y0, double boardlength, double boardwidth, int type) //// 0 = 0, 1 = 90, 2 = 180
    {
      if (list == null)
        return;

      Brush backgroundColor;
      // Read once per call and used for every part of every strip.
      double headPlanWidth = GetHeadPlanWidth();

      foreach (IStreifen s in list)
      {
        foreach (IRechteck r in s.BauteilList)
        {
          // Type 1 marks a part whose X plus Breite passes the width minus TrimAlongLeft, whose
          // Laenge exceeds the strip width, or whose Y lies below Boardlength minus
          // GetHeadPlanWidth().
          if (type == 1) //// horizontal component before machine with swinger
          {
            if (r.rect.X + r.Breite > Boardwidth[Plannumber] - TrimAlongLeft[Plannumber]
              || r.Laenge > s.Streifendaten.Streifenbreite
              || r.rect.Y < Boardlength[Plannumber] - headPlanWidth)
              backgroundColor = new SolidColorBrush(_clr.SawLineBgClr);
            else
              backgroundColor = new SolidColorBrush(_clr.OverviewOnMachineClr);
          }
          else if (type == 0) //// vertical component
          {
            // Example: length 2800 and head width 600 give a limit of 2200, so a part at X 1800
            // with Laenge 500 reaches 2300 and is marked, as is any part whose Breite exceeds its
            // strip width.
            if (r.rect.X + r.Laenge > Boardlength[Plannumber] - headPlanWidth
              || r.Breite > s.Streifendaten.Streifenbreite)
              backgroundColor = new SolidColorBrush(_clr.SawLineBgClr);
            else
              backgroundColor = new SolidColorBrush(_clr.OverviewOnMachineClr);
          }
          else
          {
            // Type 2 limits the part's end to the length minus TrimCrosswiseDown minus one blade
            // width, and also marks parts whose Breite exceeds the strip width.
            if (r.rect.X + r.Laenge > Boardlength[Plannumber] - TrimCrosswiseDown[Plannumber] - this._sawBladeWidth
              || r.Breite > s.Streifendaten.Streifenbreite)
              backgroundColor = new SolidColorBrush(_clr.SawLineBgClr);
            else
              backgroundColor = new SolidColorBrush(_clr.OverviewOnMachineClr);
          }

          CreateOverviewComponent(r, x0, y0, backgroundColor);
        }
      }
    }

    private DrawingPropertiesViewModel CreateSquareRulerElement(double width, double height, double x, double y, Brush brush, string name, string description, string detailoroverview, Guid guid)
    {
      // Builds a selectable square ruler item with a stroke of 1. CreateLineElement is the same, but it builds a
      // line element with a stroke of 0.5. Both subscribe OnChanged and attach the shared tooltip.
      DrawingPropertiesViewModel p = new DrawingPropertiesViewModel(ItemType.SquareRuler.GetDescription(), new Rect(x, y, width, height));
      this._drawingsOverviewVm.GetConfigValues(p);
      p.Name = name;
      p.Description = description;
      p.Stroke = ColorsDefinition.Instance.BlackBrush;
      p.Background = brush;
      p.StrokeThickness = 1;
      p.Guid = guid;
      p.IsSelectable = true;
      p.ShowSizer = true;
      p.TextScaleX = 1d;
      p.SizerTextScaleX = 1d;
      p.MeasureUnit = this.MeasureUnit;
      p.MeasureUnits = this.MeasureUnits;
      p.OnChanged += this.OnChanged;
      this.CreateToolTip("ToolTipPanelBinding", p);

      return p;
    }

    private DrawingPropertiesViewModel CreateLineElement(double width, double height, double x, double y, Brush brush, string name, string description, string detailoroverview, Guid guid)
    {
      DrawingPropertiesViewModel p = new DrawingPropertiesViewModel(ItemType.LineElement.GetDescription(), new Rect(x, y, width, height));
      // GetConfigValues is called first, so any of the properties below that it also sets are then
      // replaced by the explicit values.
      this._drawingsOverviewVm.GetConfigValues(p);
      p.Name = name;
      p.Description = description;
      p.Stroke = ColorsDefinition.Instance.BlackBrush;
      p.Background = brush;
      p.StrokeThickness = 0.5;
      p.Guid = guid;
      p.IsSelectable = true;
      p.ShowSizer = true;
      p.TextScaleX = 1d;
      p.SizerTextScaleX = 1d;
      p.MeasureUnit = this.MeasureUnit;
      p.MeasureUnits = this.MeasureUnits;
      p.OnChanged += this.OnChanged;
      this.CreateToolTip("ToolTipPanelBinding", p);

      return p;
    }
    #endregion methods

    #region properties
    /// <summary>
    /// Exposes the drawings view model on which GetConfigValues is called for every overview item.
    /// </summary>
    public DrawingsViewModel DrawingsOverview
    {
      get { return _drawingsOverviewVm; }
    }

    public string Unit
    {
      // Label texts are read from the Text of their backing objects on every get, and these
      // getters raise no change notification.
      get { return this._unit.Text; }
    }
    public string BoardWidthText
    {
      get { return this._boardWidthText.Text; }
    }

    public string BoardLengthText
    {
      get { return this._boardLengthText.Text; }
    }

    public string ElementLengthText
    {
      get { return this._elementLengthText.Text; }
    }

    public string ElementWidthText
    {
      get { return this._elementWidthText.Text; }
    }

    public string ThicknessText
    {
      get { return this._thicknessText.Text; }
    }

    public string LeftOverText
    {
      get { return this._leftOverText.Text; }
    }

    public string LeftOverLengthText
    {
      get { return this._leftOverLengthText.Text; }
    }

    public string TrimAlongLeftText
    {
      get { return this._trimAlongLeftText.Text; }
    }

    public string TrimAlongRightText
    {
      get { return this._trimAlongRightText.Text; }
    }

    public string TrimCrosswiseDownText
    {
      get { return this._trimCrosswiseDownText.Text; }
    }

    public string TrimCrosswiseUpText
    {
      get { return this._trimCrosswiseUpText.Text; }
    }

    public ComponentInfoCollection ComponentInfoCol
    {
      get { return _componentInfoCollection; }
      // Raises the ComponentInfoCol change on every set, even when the same collection is assigned
      // again.
      set
      {
        _componentInfoCollection = value;
        this.OnPropertyChanged("ComponentInfoCol");
      }
    }

    public List<OptimizeInfoCollection> OptimizeInfoCollectionHauptplanList
    {
      get { return _optimizeInfoCollectionHauptplanList; }
      // The MvvmLight Set stores the value and raises the change only when it differs from the
      // current one; OptimizeInfoCollection below behaves the same way.
      set { Set(() => OptimizeInfoCollectionHauptplanList, ref _optimizeInfoCollectionHauptplanList, value); }
    }

    public OptimizeInfoCollection OptimizeInfoCollection
    {
      get { return _optimizeInfoCollection; }
      set
      {
        Set(() => OptimizeInfoCollection, ref _optimizeInfoCollection, value);
      }
    }

    #endregion properties
  }
}
