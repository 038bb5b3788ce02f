/*
 * Keeps the page in step with workflow signals and handles the warehouse request files that drive
 * plan loading. Stacking place, front loading and pushed-through changes are copied into page
 * state, shown in the output, logged, and for stacking places followed by a pallet refresh. A
 * warehouse request is read through FileWarehouseService and checked step by step. On success the
 * named plan file is loaded, the requested plan selected and the lifting table set from its plate
 * size, and the request is renamed to .ok; on a failed check it is given a numeric code and
 * renamed to .err. Also builds the page header, fills component tooltips and runs the load
 * command, which may copy the chosen file into the working folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Service.Components;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using FileAccess = Soldetia.Shared.Common.IO.FileAccess;
using Soldetia.Shared.WPF.Lib.Messaging;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
  public partial class PlanProcessPageViewModel : PageViewModel
    {
    #region private methods

        /// <summary>
        /// Stacking place N is stored at StackingPlaces index N-1, so place 5 goes to index 4. The
        /// pallet display is refreshed only after the new value is stored, so UpdatePlatesOnPallet
        /// sees it.
        /// </summary>
        private void OnStackingPlace5Changed(
            WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
             // Indexes up to 9 are used by these handlers, so StackingPlaces must hold at least
             // ten entries or the handler for place 10 throws.
             StackingPlaces[4].Value = args.NewValue;
             //[Beschickung Stapelplatz 5: [{0}]]
             SendOutputMessage("Beschickung Stapelplatz 5: [{0}]".FormatWith(StackingPlaces[4].Value));
             Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Beschickung Stapelplatz 5: [{0}]".FormatWith(StackingPlaces[4].Value));
             
             UpdatePlatesOnPallet();
        }

        /// <summary>
        /// Same sequence as place 5, for place 6 at index 5.
        /// </summary>
        private void OnStackingPlace6Changed(
            WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            StackingPlaces[5].Value = args.NewValue;
            //[Beschickung Stapelplatz 6: [{0}]]
            SendOutputMessage("Beschickung Stapelplatz 6: [{0}]".FormatWith(StackingPlaces[5].Value));
            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Beschickung Stapelplatz 6: [{0}]".FormatWith(StackingPlaces[5].Value));
           
            UpdatePlatesOnPallet();
        }

        /// <summary>
        /// Same sequence for place 7 at index 6.
        /// </summary>
        private void OnStackingPlace7Changed(
            WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
           StackingPlaces[6].Value = args.NewValue;
          //[Beschickung Stapelplatz 7: [{0}]]
          SendOutputMessage("Beschickung Stapelplatz 7: [{0}]".FormatWith(StackingPlaces[6].Value));
          Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Beschickung Stapelplatz 7: [{0}]".FormatWith(StackingPlaces[6].Value));
           
          UpdatePlatesOnPallet();
        }

        /// <summary>
        /// Same sequence for place 8 at index 7.
        /// </summary>
        private void OnStackingPlace8Changed(
            WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            StackingPlaces[7].Value = args.NewValue;
            //[Beschickung Stapelplatz 8: [{0}]]
            SendOutputMessage("Beschickung Stapelplatz 8: [{0}]".FormatWith(StackingPlaces[7].Value));
            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Beschickung Stapelplatz 8: [{0}]".FormatWith(StackingPlaces[7].Value));
           
             UpdatePlatesOnPallet();
        }

        /// <summary>
        /// Same sequence for place 9 at index 8.
        /// </summary>
        private void OnStackingPlace9Changed(
            WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            StackingPlaces[8].Value = args.NewValue;
            //[Beschickung Stapelplatz 9: [{0}]]
            SendOutputMessage("Beschickung Stapelplatz 9: [{0}]".FormatWith(StackingPlaces[8].Value));
            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Beschickung Stapelplatz 9: [{0}]".FormatWith(StackingPlaces[8].Value));
           
            UpdatePlatesOnPallet();
        }

        /// <summary>
        /// Same sequence for place 10 at index 9, the last slot these handlers touch.
        /// </summary>
        private void OnStackingPlace10Changed(
            WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            StackingPlaces[9].Value = args.NewValue;
            //[Beschickung Stapelplatz 10: [{0}]]
            SendOutputMessage("Beschickung Stapelplatz 10: [{0}]".FormatWith(StackingPlaces[9].Value));
            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Beschickung Stapelplatz 10: [{0}]".FormatWith(StackingPlaces[9].Value));
           
            UpdatePlatesOnPallet();
        }

        /// <summary>
        /// Only mirrors and reports the flag; unlike the stacking place handlers it triggers no
        /// pallet refresh.
        /// </summary>
        private void OnFrontLoadingChanged(
            WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            FrontLoading = args.NewValue;
            //[Beschickung von vorne: [{0}]]
            SendOutputMessage("Beschickung von vorne: [{0}]".FormatWith(FrontLoading));
            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Beschickung von vorne: [{0}]".FormatWith(FrontLoading));
        }

        private void OnPlatePushedThroughChanged(
            WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            PlatePushedThrough = args.NewValue;
            //[Platte ist durchgeschoben: [{0}]]
            SendOutputMessage("Platte ist durchgeschoben: [{0}]".FormatWith(PlatePushedThrough));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Platte ist durchgeschoben: [{0}]".FormatWith(PlatePushedThrough));

            // Only a change to true with plans loaded finishes the cut. A change to false, or one
            // with Plaene null, is just recorded and reported.
            if (Plaene != null && PlatePushedThrough)
            {
               OnCutFinished();
            }
            
        }

        /// <summary>
        /// Runs the same checks as OnWarehouseReadFile with the read flag fixed to true. It differs
        /// in two ways: no old .ok file is deleted first, and the rename to .ok and the clearing of
        /// StateWaitForData happen after the branch, reached only when every check passed.
        /// </summary>
        private void ReadWareHouseFileSimulate()
        {
            bool read = true;
            SendOutputMessage("Lagerdatei lesen: [{0}]".FormatWith(read));
            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Lagerdatei lesen: [{0}]".FormatWith(read));
            if (!read)
            {
                return;
            }

            string filename = "";
            // With no configured request file name the method returns without an error file or any
            // state change.
            if (_planProcessFileWarehouseFilename.IsNullOrEmpty())
            {
                return;
            }

            filename = Path.Combine(_planProcessFileWarehousePath, _planProcessFileWarehouseFilename);
            SendOutputMessage("Lagerdatei: [{0}] lesen".FormatWith(filename));
            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Lagerdatei: [{0}] lesen".FormatWith(filename));

            // A missing request file is error 1005 with null data. WriteWarehouseErrorFile returns
            // before writing when the data is null, so this case leaves no .err file.
            if(FileAccess.FileExists(filename))
            {
                // The request is a list of WarehouseBase entries. The first must be a
                // WarehouseFile giving the plan file path (Content), the stack and the plan
                // number. The second entry is the slot error codes are written into. The third may
                // hold the rest-rear option.
                var warehouseData = FileWarehouseService.ReadComponentData(filename);
                // Checks run in a fixed order, each with its own code: 1004 empty data, 1003 first
                // entry of the wrong type, 1002 plan file missing, 1001 workflow busy, 1000 load
                // failed.
                if (warehouseData==null || warehouseData.Count == 0)
                {
                    //Fehler
                    WriteWarehouseErrorFile(warehouseData, filename,1004);
                    return;
                }

                var warehouseFile = warehouseData.ElementAt(0) as WarehouseFile;
                if (warehouseFile == null)
                {
                    //Fehler
                    WriteWarehouseErrorFile(warehouseData, filename,1003);
                    return;
                }

                // Content of the first entry is the path of the plan file to load, so it must name
                // an existing file.
                string warehouseFile1 = warehouseFile.Content;
                if (!FileAccess.FileExists(warehouseFile1))
                {
                    //Fehler
                    WriteWarehouseErrorFile(warehouseData, filename,1002);
                    return;
                }

               
                // A request arriving while a workflow runs is rejected, so the running plans are
                // not replaced mid-process.
                if (WorkFlowService.WorkflowInProcess())
                {
                    //Fehler
                    WriteWarehouseErrorFile(warehouseData, filename,1001);
                    return;
                }

                // Loads the referenced plan file with the stack number from the request; a false
                // return is error 1000.
                if (!LoadFile(warehouseFile1, false, warehouseFile.Stack))
                {
                    //Fehler
                    WriteWarehouseErrorFile(warehouseData, filename,1000);
                    return;
                }

                // The flag is true only when a third entry exists and its content is exactly
                // "rest=rear". For example, two entries give false, and three entries ending in
                // "rest=rear" give true. It is reassigned on every successful request.
                _warehouseRestBack = warehouseData.Count > 2 && warehouseData.ElementAt(2).Content == "rest=rear";
                if (_warehouseRestBack)
                {
                    WorkFlowService.SetWarehouseCommand(Warehouse.RemainderBackAfterCut, true);
                }
                 // gehe zur angegeben Plannummer

                 int planNr = warehouseFile.PlanNumber; 
                 GoToPlan(planNr, false);
                    
                 // Reads the plate of the plan now selected by _currentPlanIndex.
                 IPlatte plan = Plaene.PlanList[_currentPlanIndex].Plattendaten;

                 // Only the plate width (Breite) and length (Laenge) come from the plan; the first
                 // and last arguments are passed as 0.
                 WorkFlowService.LiftingTableSetParam(0, plan.Breite, plan.Laenge, 0);
            }else
            {
                //Fehler
                WriteWarehouseErrorFile(null, filename,1005);
                return;
            }

	       // Marks the request as handled by giving it the .ok extension in the same folder, for
	       // example AUFTRAG.DAT becomes AUFTRAG.ok.
	       string warehouseFile2 = Path.GetFileNameWithoutExtension(filename);
	       warehouseFile2 += ".ok";
	       warehouseFile2 = Path.Combine(Path.GetDirectoryName(filename), warehouseFile2);
           FileAccess.RenameFile(filename, warehouseFile2);

           // Reached only when every check passed, because each error path returns before this
           // line.
           WorkFlowService.SetWarehouseCommand(Warehouse.StateWaitForData, false);
        }

        /// <summary>
        /// Handles the workflow's request to read a warehouse file. Only a change to true does
        /// anything. It removes an .ok file left over from a previous request, then runs the same
        /// checks and error codes as ReadWareHouseFileSimulate. On success it clears
        /// StateWaitForData before renaming the request to .ok.
        /// </summary>
        private void OnWarehouseReadFile(
            WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            #region read warehouse param for plan

            // A change to false is ignored, so each read is triggered by the flag turning true.
            if (!args.NewValue)
            {
                return;
            }


            bool read = args.NewValue;
            SendOutputMessage("Lagerdatei lesen: [{0}]".FormatWith(read));
            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Lagerdatei lesen: [{0}]".FormatWith(read));
            if (!read)
            {
                return;
            }

            string filename = "";
            if (_planProcessFileWarehouseFilename.IsNullOrEmpty())
            {
                return;
            }

            filename = Path.Combine(_planProcessFileWarehousePath, _planProcessFileWarehouseFilename);
            SendOutputMessage("Lagerdatei: [{0}] lesen".FormatWith(filename));
            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Lagerdatei: [{0}] lesen".FormatWith(filename));

            // Builds the .ok name the request will get on success: the same folder, the same base
            // name and the extension .ok.
            string folder = Path.GetDirectoryName(filename);
            string warehouseFile1 = Path.GetFileNameWithoutExtension(filename);
            warehouseFile1 += ".ok";
            warehouseFile1 = Path.Combine(folder, warehouseFile1);


            // Deleting the old .ok first frees that name for the rename at the end. The
            // half-second sleep blocks the calling thread before the request file is checked.
            if (FileAccess.FileExists(warehouseFile1))
            {
                FileAccess.DeleteFile(warehouseFile1);
                Thread.Sleep(500);
            }

            if(FileAccess.FileExists(filename))
            {
                // From here on the checks match ReadWareHouseFileSimulate: the same entry layout,
                // the same order and the same codes 1004 down to 1000, with 1005 for a missing
                // request file.
                var warehouseData = FileWarehouseService.ReadComponentData(filename);
                if (warehouseData == null || warehouseData.Count == 0)
                {
                    //Fehler
                    WriteWarehouseErrorFile(warehouseData, filename, 1004);
                    return;
                }

                var warehouseFile = warehouseData.ElementAt(0) as WarehouseFile;
                if (warehouseFile == null)
                {
                    //Fehler
                    WriteWarehouseErrorFile(warehouseData, filename, 1003);
                    return;
                }

                string warehouseFile2 = warehouseFile.Content;
                if (!FileAccess.FileExists(warehouseFile2))
                {
                    //Fehler
                    WriteWarehouseErrorFile(warehouseData, filename, 1002);
                    return;
                }


                if (WorkFlowService.WorkflowInProcess())
                {
                    //Fehler
                    WriteWarehouseErrorFile(warehouseData, filename, 1001);
                    return;
                }

                if (!LoadFile(warehouseFile2, false, warehouseFile.Stack))
                {
                    //Fehler
                    WriteWarehouseErrorFile(warehouseData, filename, 1000);
                    return;
                }

                // True only for a third entry of exactly "rest=rear", which then sends
                // RemainderBackAfterCut to the workflow.
                _warehouseRestBack = warehouseData.Count > 2 && warehouseData.ElementAt(2).Content == "rest=rear";
                if (_warehouseRestBack)
                {
                    WorkFlowService.SetWarehouseCommand(Warehouse.RemainderBackAfterCut, true);
                }
                // gehe zur angegeben Plannummer

                int planNr = warehouseFile.PlanNumber;
                // The plan number comes from the request. The lifting table is then set up from
                // the dimensions of the plan GoToPlan selected through _currentPlanIndex.
                GoToPlan(planNr, false);

                // Breite and Laenge of this plate set the lifting table; the other two parameters
                // are 0.
                IPlatte plan = Plaene.PlanList[_currentPlanIndex].Plattendaten;

                WorkFlowService.LiftingTableSetParam(0, plan.Breite, plan.Laenge, 0);

                // The wait-for-data state is cleared before the rename, so the .ok file appears
                // only after the workflow has been told.
                WorkFlowService.SetWarehouseCommand(Warehouse.StateWaitForData, false);
                WriteWarehouseOKFile(filename);
            }
            else
            {
                //Fehler
                WriteWarehouseErrorFile(null, filename, 1005);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Writes no content. It only renames the request, replacing its extension with .ok in the
        /// same directory.
        /// </summary>
        private void WriteWarehouseOKFile(string warehouseFile)
        {

            string warehouseFile2 = Path.GetFileNameWithoutExtension(warehouseFile);
            warehouseFile2 += ".ok";
            warehouseFile2 = Path.Combine(Path.GetDirectoryName(warehouseFile), warehouseFile2);
            FileAccess.RenameFile(warehouseFile, warehouseFile2);
     
        }

        /// <summary>
        /// Records errorCode in the request and renames it to .err. With two or more entries the
        /// second entry's Content is replaced by the code; with zero or one entry a new entry
        /// holding the code is appended. With null data nothing is written or renamed. Example:
        /// entries [file, "x", "rest=rear"] with 1001 become [file, "1001", "rest=rear"].
        /// </summary>
        private void WriteWarehouseErrorFile(ICollection<WarehouseBase> warehouseData, string warehouseFile, int errorCode)
        {
            
            string warehouseFile2 = Path.GetFileNameWithoutExtension(warehouseFile);
            warehouseFile2 += ".err";
            warehouseFile2 = Path.Combine(Path.GetDirectoryName(warehouseFile), warehouseFile2);

            WarehouseBase warehouseBase = new WarehouseBase(errorCode.ToString());
            if (warehouseData != null && warehouseData.Count > 1)
            {
                // ElementAt(1) returns the entry held in the collection, so setting its Content
                // changes what WriteData writes back.
                warehouseBase = warehouseData.ElementAt(1);
                warehouseBase.Content = errorCode.ToString();
            }
            else if (warehouseData != null)
            {
                warehouseData.Add(warehouseBase);
            }
            else
            {
                return;
            }
            
            // The data is written back to the request file under its own name first, then renamed
            // to .err.
            FileWarehouseService.WriteData(warehouseFile, warehouseData, true);
            FileAccess.RenameFile(warehouseFile, warehouseFile2);
  
            return;
        }

        /// <summary>
        /// Writes RESTREAR.DAT in the warehouse folder with four entries in a fixed order:
        /// material, length, width and count. The numbers use the invariant culture, so 1250.5 is
        /// always written as "1250.5" and never as "1250,5".
        /// </summary>
        private void WriteRestRearFile(string material, double length, double width, int count)
        {
            string warehouseFile = Path.Combine(_planProcessFileWarehousePath, "RESTREAR.DAT");
            SendOutputMessage("Rest Lagerdatei: [{0}] schreiben".FormatWith(warehouseFile));
            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Rest Lagerdatei: [{0}] schreiben".FormatWith(warehouseFile));

            ICollection<WarehouseBase> warehouseData =
                new Collection<WarehouseBase>()
                    {
                        new WarehouseBase(material),
                        new WarehouseBase(length.ToString(CultureInfo.InvariantCulture)),
                        new WarehouseBase(width.ToString(CultureInfo.InvariantCulture)),
                        new WarehouseBase(count.ToString(CultureInfo.InvariantCulture))
                    };

            FileWarehouseService.WriteData(warehouseFile, warehouseData, true);
        }

        private void UpdateDataFromPlans()
        {
            // CheckBeginInvokeOnUI runs the delegate at once on the UI thread and otherwise queues
            // it. Off the UI thread, the null test below therefore sees this new empty collection,
            // and painting is queued behind the deletion.
            ObservableCollection<DrawingPropertiesViewModel> collection = new ObservableCollection<DrawingPropertiesViewModel>();
            DispatcherHelper.CheckBeginInvokeOnUI(
                delegate()
                {
                    collection = _drawingsDetailVm.DeleteAllDrawingItems();
                });

            // Painting is skipped only when DeleteAllDrawingItems itself returned null, which this
            // test can see only when the deletion ran synchronously.
            if (collection != null)
            {
                // The lambda reads _currentPlanIndex when the dispatcher runs it, not when it is
                // queued.
                DispatcherHelper.CheckBeginInvokeOnUI(() => PaintDetailComponents(
                            Plaene.PlanList[_currentPlanIndex].WorkflowPlaene));
            }
        }

        /// <summary>
        /// Aktualisiert die Informationen an Hand den Plänen,die bearbeitet werden sollen.
        /// </summary>
        /// <param name="start">Der erste Plan</param>
        /// <param name="end">Der letzte Plan</param>
        private void UpdatePlanWorkflowInfo(double start, double end)
        {
            // The casts truncate, so start 3.7 gives Plannumber 3. The info text is formatted from
            // the original double values.
            TotalPlans = (Int32)end;
            Plannumber = (Int32)start;
            PlanWorkflowInfo = string.Format(Phrase2String.GetString("PlanWorkflowInfo"), start, end);
        }

        /// <summary>
        /// Resets the per-type numbering of the overview drawings and sets a fixed yellow stroke 4
        /// units thick.
        /// </summary>
        private void InitFromConfiguration()
        {
            _drawingsOverviewVm.ResetNumberForDrawingType();
            _drawingsOverviewVm.ConfigValues.Stroke = (Brush)
                       new BrushConverter().ConvertFromString(
                           "Yellow");
            _drawingsOverviewVm.ConfigValues.StrokeThickness = 4;
        }

        /// <summary>
        /// Builds the header in a fixed order: file and label names in brackets, then tech data or
        /// material, then postforming, then the demo marker. The result is sent as a notification.
        /// Example: file A.may with label L1 being printed, not written to file, gives "[A.may -
        /// L1]".
        /// </summary>
        private void SetPageHeader()
        {
            string header = string.Empty;


            string info = string.Empty;
            if (FileInfoProvider.Exists && FileOk)
            {
                info = FileInfoProvider.Name;
            }

            if (FileLabelProvider.Exists && LabelToPrintEnable && !LabelToFileEnable)
            {
                // The label name is added only when labels are printed and not written to a file;
                // with no valid file name it stands alone without the dash.
                info = (!string.IsNullOrEmpty(info) ? "{0} - {1}".FormatWith(info, FileLabelProvider.Name) : FileLabelProvider.Name);
            }

            if (!string.IsNullOrEmpty(info))
            {
                header += "[{0}]".FormatWith(info);
            }


            // With tech data active, the plan phrase is shown alone when plan process data exists,
            // and with the current material otherwise. When tech data is not active, the material
            // is shown only if it is set and tech data is enabled.
            if (_useTechDataActive)
            {
                if (TechDataService.CurrentPlanProcessData != null)
                {
                    header += " [{0}]".FormatWith(Phrase2String.GetString("UsePlanParamInfo"));
                }
                else
                {
                    header += " [{0} - {1}]".FormatWith(Phrase2String.GetString("UsePlanParamInfo"), _currentMaterial);
                }
            }
            else
            {
                if ((!_currentMaterial.IsNullOrEmpty()) && _techDataEnable)
                {
                    header += " [{0}]".FormatWith(_currentMaterial);        
                }
                
            }

            // Postforming adds to the header only when enabled. When the plan's postforming data
            // is used, the postforming name is shown, or the postforming page phrase if the name
            // is empty; otherwise only a non-empty name is shown.
            if (_postformingEnable)
            {
                if (_usePostformingDataActive)
                {
                    if (!_currentPostforming.IsNullOrEmpty())
                    {
                        header += " [{0} - {1}]".FormatWith(Phrase2String.GetString("UsePlanParamInfo"), _currentPostforming);
                    }
                    else
                    {
                        header += " [{0} - {1}]".FormatWith(
                            Phrase2String.GetString("PostformingPage"),
                            Phrase2String.GetString("UsePlanParamInfo"));
                    }
                }
                else
                {
                    if (!_currentPostforming.IsNullOrEmpty())
                    {
                        header += " [{0}]".FormatWith(_currentPostforming);
                    }
                }
            }

            //add simulation mode
            if (DemoMode)
            {
                header += " DEMOMODUS!";
            }

            SendNotificationMessage(Notifications.SetPageHeaderDetail, header);
        }

        /// <summary>
        /// Fills the tooltip of a drawn component just before it opens, using the size from its
        /// DrawingPropertiesViewModel tag. Senders that are not DrawingItems, or items without such
        /// a tag, are left unchanged.
        /// </summary>
        private void OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var comp = sender as DrawingItem;

            if (comp != null)
            {
                var detail = comp.Tag as DrawingPropertiesViewModel;

                if (detail != null)
                {
                    Size size = detail.GetFormatedMeasureUnit();
                    object template = _canvasDetail.TryFindResource("ToolTipPanelBinding");
                    // A reference check against the ToolTipPanelBinding resource decides the data
                    // type: a panel gets PanelInfo with Unit, and any other tooltip gets
                    // ComponentInfo with the unit in Info.
                    if (comp.ToolTip == template)
                    {
                        PanelInfo panelInfo = new PanelInfo(size.Width, size.Height)
                                                  {
                                                      Description = detail.Description, 
                                                      Unit = this.Unit,
                                                      MaterialCode = this.MaterialCode
                                                  };
                        ((ToolTip)comp.ToolTip).DataContext = panelInfo;
                    }
                    else
                    {
                        ComponentInfo compInfo = new ComponentInfo(size.Width, size.Height)
                                                    {
                                                        Description = detail.Description,
                                                        Info = this.Unit,
                                                        MaterialCode = this.MaterialCode
                                                    };
                        ((ToolTip)comp.ToolTip).DataContext = compInfo;
                    }
                }
            }
        }

        /// <summary>
        /// Opens a plan file chosen in the file dialog. When the working folder copy step returns a
        /// path, the file is loaded and the page updated. The method returns early when no dialog
        /// service exists, the dialog is cancelled, the copy step returns null, the load throws one
        /// of the two caught exceptions, or FileOk is false.
        /// </summary>
        private void OnCommandLoad()
        {
            if (FileDialogService == null)
            {
                return;
            }

            string initialFolder = "C://";
            string useFolder = "C://";

            if (FileInfoProvider.Directory != null)
            {
                initialFolder = FileInfoProvider.Directory.FullName;
            }

            if (_componentInfoFile != null && _componentInfoFile.ApplicationDataPath != null)
            {
                initialFolder = _componentInfoFile.ApplicationDataPath;
            }

            useFolder = SendNotificationMessageAction<string>(Notifications.GetPlanProcessFileOriginalFolder);
            string pathName = SendNotificationMessageAction<string>(Notifications.GetPlanProcessFilePathName);
            if ((!string.IsNullOrEmpty(pathName)))
            {
                initialFolder = pathName;
            }
            else if (Directory.Exists(useFolder))
            {
                initialFolder = useFolder;
            }

            // Init is called with the chosen folder, and the provider's Directory is then read
            // back as the folder the dialog opens in.
            FileInfoProvider.Init(initialFolder);
            initialFolder = FileInfoProvider.Directory.FullName;

            var filename = FileDialogService.GetNameOfFileToOpen(Phrase2String.GetString(PlanProcessFileFilter), initialFolder);
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            // The plan index is reset to the first plan before the new file is loaded.
            _currentPlanIndex = 0;
            // The first check below, on the original folder with doCopy false, never copies; its
            // only lasting effect is creating that folder when missing, and its result is
            // discarded. The second check, on the working folder, returns the path to load.
            var workingPath = SendNotificationMessageAction<string>(Notifications.GetPlanProcessFileWorkingFolder);

            //Bearbeiten 
            var foldername = SendNotificationMessageAction<string>(Notifications.GetPlanProcessFileOriginalFolder);

            //eventl. Abfrage durchführen und andere filename einlesen.
            ProofIfFileExistsAndGetCorrectFilename(foldername, filename,false);

            //eventl. Abfrage durchführen und fullpath einlesen
            filename = ProofIfFileExistsAndGetCorrectFilename(workingPath, filename, true);

            // Null means the user cancelled the duplicate-plans dialog (state 0); an empty string
            // comes from an empty selection.
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }
            // Only NullReferenceException and ArgumentOutOfRangeException from the load are turned
            // into the message box; any other exception propagates.
            try
            {
                ActualFilename = filename;
                LoadOldComponentFile(filename, 0);
            }
            catch (NullReferenceException)
            {
                MessageBoxServiceDialog(ActualFilename);
                return;
            }
            catch (ArgumentOutOfRangeException)
            {
                MessageBoxServiceDialog(ActualFilename);
                return;
            }

            // A file that loaded without throwing can still be marked not OK. In that case the
            // same message box is shown and the page does not continue.
            if(!FileOk)
            {
                MessageBoxServiceDialog(ActualFilename);
                return;
            }

            SendNotificationMessage(Notifications.SetPlanProcessFilePathName, filename);
            SetPageHeader();

            //Berechne den Maßstab für die Ansichten
            CalculateScale(true);
            CanStart = true;

            SendNotificationMessage(Notifications.SetPlanProcessFilePathName, filename);

            // Plaene can still be null here, so the file name is stored only when plans were
            // loaded.
            if (Plaene != null)
            {
                Plaene.Info.FileName = filename;
            }
        }

        /// <summary>
        /// Returns the path to use for filename when it exists outside the working folder. A free
        /// name in foldername is used as is; a taken name leads to the dialog, a silent overwrite
        /// or a " - copy N" name. The file is copied into foldername only when doCopy is true. A
        /// missing file or one already in the working folder comes back unchanged.
        /// </summary>
        private string ProofIfFileExistsAndGetCorrectFilename(string foldername, string filename, bool doCopy=true)
        {
            var folderTmp = Path.GetDirectoryName(filename);
                    string actFileName = "";

            var workingPath = SendNotificationMessageAction<string>(Notifications.GetPlanProcessFileWorkingFolder);

            bool askCopy = SendNotificationMessageAction<bool>(Notifications.GetPlanCopyEnable);

                    // A plain string EndsWith test decides whether the file already sits in the
                    // working folder.
                    if (File.Exists(filename) && !folderTmp.EndsWith(workingPath))
                    {
                        string nameTmp = Path.GetFileName(filename);
                        if (!Directory.Exists(foldername))
                        {
                            Directory.CreateDirectory(foldername);
                        }
                        bool copy = true;
                        int i = 1;
                        actFileName = nameTmp;

                        // Length above 3 guards the Substring that strips the last four
                        // characters, the extension, so PLAN.may becomes "PLAN - copy 1.may".
                        if (File.Exists(Path.Combine(foldername, nameTmp)) && nameTmp.Length > 3)
                        {
                            // The dialog is shown only with a dialog service, doCopy and the copy
                            // prompt enabled. The & operators evaluate every operand but give the
                            // same bool result as &&.
                            if (this.DoublePlansDialogService != null & doCopy & askCopy)
                            {
                                // NewPlans is read from the chosen file and OldPlans from the same
                                // name in the working folder; in the call from OnCommandLoad
                                // foldername is the working folder, so OldPlans is the file that
                                // blocked the name.
                                DoublePlansDialogParam status = new DoublePlansDialogParam()
                                                                    {
                                                                        NewPlans =
                                                                            (Plaene)PlanProcessModelService.ReadData(
                                                                                Path.Combine(folderTmp,nameTmp),0,0),
                                                                        OldPlans =
                                                                            (Plaene)PlanProcessModelService.ReadData(
                                                                                Path.Combine(workingPath,nameTmp),0,0)
                                                                    };
                                int state = this.DoublePlansDialogService.OpenDialog(status);

                                // State 1 replaces the working copy with the chosen file and loads
                                // it.
                                if (state==1)
                                {
                                    File.Delete(Path.Combine(workingPath,nameTmp));
                                    File.Copy(Path.Combine(folderTmp,nameTmp),Path.Combine(workingPath,nameTmp));
                                    filename = Path.Combine(workingPath,nameTmp);
                                    return filename;
                                }
                                // State 2 keeps and loads the existing working copy without
                                // copying.
                                if (state == 2)
                                {
                                    filename = Path.Combine(workingPath, nameTmp);
                                    return filename;
                                }
                                // State 3 keeps both files by copying the chosen one under a
                                // numbered " - copy N.may" name.
                                if (state ==3)
                                {
                                    actFileName = nameTmp.Substring(0, nameTmp.Length - 4) + " - copy " + i.ToString() + ".may";
                                    copy = false;
                                    // Each pass strips the " - copy N.may" suffix (12 characters
                                    // plus the digits of N) and appends a new counter. For
                                    // example, if PLAN - copy 1.may exists, the loop moves on
                                    // until PLAN - copy 2.may is free.
                                    while (File.Exists(Path.Combine(foldername,actFileName))&& actFileName.Length > 11 + i.ToString().Length)
                                    {
                                        actFileName = actFileName.Substring(0, actFileName.Length - (12 + i.ToString().Length)) + " - copy " + i.ToString() + ".may";
                                        i++;
                                        copy = false;
                                    }

                                    if (doCopy)
                                    {
                                        copy = true;
                                    }

                                    if (copy)
                                    {
                                        // Overwrite is false, so the copy throws if the target
                                        // exists; the loop above is what frees the name.
                                        File.Copy(filename, Path.Combine(foldername, actFileName), false);
                                    }
                                    filename = Path.Combine(foldername, actFileName);
                                    return filename;
                                }
                                // State 0 cancels; any other state falls through to the copy-name
                                // logic below.
                                if (state==0)
                                {
                                    return null;
                                }
                            }
                            else if (doCopy && !askCopy)
                            {
                                // With doCopy set and no prompt, an existing working copy is
                                // overwritten without asking.
                                File.Delete(Path.Combine(workingPath, nameTmp));
                                File.Copy(Path.Combine(folderTmp, nameTmp), Path.Combine(workingPath, nameTmp));
                                filename = Path.Combine(workingPath, nameTmp);
                                return filename;
                            }

                            // Reached with doCopy false, or after an unhandled dialog state, when
                            // the name is taken: a numbered copy name is prepared.
                            actFileName = nameTmp.Substring(0, nameTmp.Length - 4) + " - copy " + i.ToString() + ".may";
                            copy = false;
                        }

                        // Same suffix stepping as in the dialog branch; with no name clash the
                        // original name is kept.
                        while (File.Exists(Path.Combine(foldername, actFileName)) && actFileName.Length > 11 + i.ToString().Length)
                        {
                            actFileName = actFileName.Substring(0, actFileName.Length - (12 + i.ToString().Length)) + " - copy " + i.ToString() + ".may";
                            i++;
                            copy = false;
                        }
                        // With doCopy true the file is copied under actFileName, and the returned
                        // path points into foldername even when nothing was copied.
                        if (doCopy)
                        {
                            copy = true;
                        }
                        if (copy)
                        {
                            File.Copy(filename, Path.Combine(foldername, actFileName), false);
                        }
                        filename = Path.Combine(foldername, actFileName);
                    }
        // Returns the input unchanged when the file does not exist or already lies in the working
        // folder.
        return filename;
        }

    #endregion
    }
}
