using System;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;

namespace Soldetia.PC7000.BusinessLogic.WorkFlow
{
    public class RabbetCuttingWorkflow : BaseWorkflow
    {
        /// <summary>
        ///  Detail commands for the Peak (Rabbet) cutting workflow.
        /// </summary>
        private RabbetCuttingWorkflowCommand _cmd;

        /// <summary>
        /// Peak Saw Blade Jutout
        /// </summary>
        private int _sawBladeJutoutType;

        /// <summary>
        /// Min distance from jutout to angleaxis, when Jutout type is fix
        /// </summary>
        private double _overhangAxisDistance;

        /// <summary>
        /// Overhang resolution
        /// </summary>
        private int _overhangResolution;

        /// <summary>
        ///  Sawblade diameter
        ///</summary>
        private double _sawBladeDiameter;

        public RabbetCuttingWorkflow(ICommunicationService communicationService) : base(communicationService)
        {
        }

        #region Overrides of BaseWorkflow

        public override void Start(BaseWorkflowCommand cmd)
        {
            base.Start(cmd);
            // If the command is not a rabbet command, no start bit is written and Do returns at
            // once.
            _cmd = cmd as RabbetCuttingWorkflowCommand;

            if (_cmd is null)
            {
                return;
            }

            //++ Start Cutting
            WriteValues(Page.RabbetProgram, 17, -1);

            RemainderCutActive = false;
            _sawBladeJutoutType = _cmd.SawBladeJutoutType;
            _sawBladeDiameter = _cmd.SawbladeDiameter;
            _overhangResolution = _cmd.OverhangResolution;
            _overhangAxisDistance = _cmd.OverhangAxisDistance;

        }

        /// <summary>
        /// Reset cutting start bit
        /// </summary>
        public override void Stop()
        {
            StopCurrentWorkflow(Page.RabbetProgram);
        }

        /// <summary>
        /// Main Body of the Cutting Workflow
        /// </summary>
        public override void Do()
        {
            if (_cmd is null || _cmd.Items is null) return;
            var cValue = CurrentValue;

            BaseItem cItem = null;
            var end = false;
            var itemCount = _cmd.Items.Count;
            // cValue carries the position from one item to the next. Each handler returns the
            // position that the following item measures from.
            for (int itemNo = _cmd.StartIndex; itemNo < itemCount; itemNo++)
            {
                cItem = _cmd.Items[itemNo];
                var nextItem = itemNo + 1 < itemCount ? _cmd.Items[itemNo + 1] : null;

                #region cutmodes
                //RootCut on not first item
                if (cItem is RootItem && itemNo > _cmd.StartIndex)
                {
                    cItem.CutMode = CutMode.IdleWaiting;
                    NotifyUiFromWorkflow(cItem, "NotifyUiWorkflow", true);
                    end = true;
                }

                //AbsoluteItem Cutcommand
                else if (cItem is AbsoluteItem)
                {
                    cValue = DoAbsoluteItem(cItem, out end);
                }

                //AbsoluteItemNoCut Command
                else if (cItem is AbsoluteNoCutItem)
                {
                    cValue = DoAbsoluteItemNoCut(cItem, nextItem, out end);
                }

                //RabbetItem Cutcommand
                else if (cItem is RabbetItem)
                {
                    cValue = DoRabbetItem(cItem, cValue, out end);
                }

                //DistanceItem Cutcommand
                else if (cItem is DistanceItem)
                {
                    cValue = DoDistanceItem(cItem, nextItem, cValue, out end);
                }

                //Cutcommand
                else if (cItem is CutItem)
                {
                    cValue = DoCutItem(cItem, cValue, out end);
                }

                #endregion

                // end is true when the wait reports that the workflow stopped, and further items
                // must not be sent.
                if (end) break;

                //Remainder cutting      
                if (RemainderCutActive)
                {
                    RemainderCutActive = false;
                    break;
                }
            }

            #region End of Workflow if not ended by RootItem

            // If the loop ran to the end or broke on a remainder cut, the first item is put back
            // to waiting before the last item is marked finished.
            if (!end && _cmd.Items.Count > 0)
            {
                var firstItem = _cmd.Items[0];
                firstItem.CutMode = CutMode.IdleWaiting;
                NotifyUiFromWorkflow(firstItem, "NotifyUiWorkflow", true);
                cItem = cItem ?? firstItem;
            }

            // The item marked finished is the last item handled, or the first item when the loop
            // did not run.
            if (!(cItem is null))
            {
                cItem.CutMode = CutMode.FinishedCut;
                NotifyUiFromWorkflow(cItem, "NotifyUiWorkflow", true);
            }

            #endregion
        }


        /// <summary>
        /// Reset cut end bits
        /// </summary>
        public override void End()
        {
            //+ End
            if (CurrentWorkflowRunning)
               WriteValues(Page.RabbetProgram, Commands.ProgramEnd, -1);
        }

        #endregion

        #region workflow items

        /// <summary>
        /// Move Gauge absolute to cut item
        /// </summary>
        /// <param name="element"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        private double DoAbsoluteItem(BaseItem element, out bool end)
        {
            //++ Absolutwert senden
            WriteValues(Page.RabbetProgram, 102, element.Length, -1);

            //+ Absolut anfahren
            WriteValues(Page.RabbetProgram, 48, 0);
            //+ start measure cut length at absolute position with gauge
            WriteValues(Page.RabbetProgram, 6, 0, 23.25);

            element.CutMode = CutMode.IdleWaiting;
            NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);

            //+ Warte auf Gauge fertig
            end = WaitForCuttingFinished(Page.RabbetProgram, 201, -1);

            // On a stop the item keeps IdleWaiting. Either way the gauge command is reset below.
            if (!end)
            {
                element.CutMode = CutMode.Cutting;
                NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
            }

            //+ Reset Gauge command
            WriteValues(Page.RabbetProgram, 202, 0);

            // The absolute length becomes the new base position for the following relative items.
            return element.Length;
        }

        /// <summary>
        /// Cut item is executed with Saw Blade for length cutting
        /// </summary>
        /// <param name="element"></param>
        /// <param name="cValue"></param>
        /// <param name="end"></param>
        private double DoCutItem(BaseItem element, double cValue, out bool end)
        {
            //++ Reset Saw Blade diverting command   
            WriteValues(Page.RabbetProgram, 108, -1);

            //+ Saegenart auswählen
            WriteValues(Page.RabbetProgram, 50, 4);

            // The blade target is the previous position less this item's length and the kerf. The
            // return value becomes the base for the next item. Example: 1000 - 300 - 4 = 696.
            var val = cValue - element.Length - _cmd.SawBladeWidth;

            //+ Anfahren
            WriteValues(Page.RabbetProgram, 102, val); // blade

            element.CutMode = CutMode.IdleWaiting;
            NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);

            //+ Warte auf Saegenanfahrt fertig
            end = WaitForCuttingFinished(Page.RabbetProgram, 201, -1);

            if (!end)
            {
                element.CutMode = CutMode.Cutting;
                NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
            }

            //+ Reset Motor command
            WriteValues(Page.RabbetProgram, 202, 0);

            return val;
        }

        /// <summary>
        /// No cut item with no value, is executed to set the next cut item to zero and no cut
        /// </summary>
        /// <param name="element"></param>
        /// <param name="nextElement"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        private double DoAbsoluteItemNoCut(BaseItem element, BaseItem nextElement, out bool end)
        {
            double val = element.Length;
            end = false;

            // bei Schnittelementen Nachfolger:
            if (nextElement is RabbetItem)
            {
                //++ Saegenart auswählen
                WriteValues(Page.RabbetProgram, 50, 4);

                //++ Position an Sägenprogamm senden
                WriteValues(Page.RabbetProgram, 103, val); // blade

                //+ Anfahren  
                element.CutMode = CutMode.IdleWaiting;
                NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
                WriteValues(Page.RabbetProgram, 202, 0);
            }
            return val;
        }

        /// <summary>
        /// Cut type is executed without Saw Blade for length cutting
        /// </summary>
        /// <param name="element"></param>
        /// <param name="nextElement"></param>
        /// <param name="cValue"></param>
        /// <param name="end"></param>
        private double DoDistanceItem(BaseItem element, BaseItem nextElement, double cValue, out bool end)
        {
            // The target is reached only by subtracting the length, with no kerf, because no cut
            // is made here. The returned value still moves the base for the next item.
            double val = cValue - element.Length;
            end = false;

            // bei Schnittelementen Nachfolger:
            if (nextElement is RabbetItem)
            {
                //++ Saegenart auswählen
                WriteValues(Page.RabbetProgram, 50, 4);

                //++ Position an Sägenprogamm senden
                WriteValues(Page.RabbetProgram, 103, val); // blade

                //+ Anfahren  
                element.CutMode = CutMode.IdleWaiting;
                NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
                WriteValues(Page.RabbetProgram, 202, 0);
            }
            return val;
        }

        /// <summary>
        /// Rabbet item is executed to create a peak
        /// </summary>
        /// <param name="element"></param>
        /// <param name="cValue"></param>
        /// <param name="end"></param>
        private double DoRabbetItem(BaseItem element, double cValue, out bool end)
        {
            bool wasteRemainder = false;

            //Zuschnittlänge berechnen
            var remainderCutLength = element.Length - _cmd.SawBladeWidth;
            double reduceValue = _cmd.SawBladeWidth - _cmd.CuttingOverlap;
            // Each pass steps the saw back by the blade width less the overlap, so neighbouring
            // cuts share the overlap width. Example: width 4 and overlap 1 give a step of 3.
            var value = cValue - _cmd.SawBladeWidth;
            end = false;

            // One cut runs per pass until the whole rabbet length is used up. A stop request
            // returns straight away from inside the loop, without resetting command 202.
            while (!wasteRemainder)
            {
                //+ Saegenart auswählen
                WriteValues(Page.RabbetProgram, 50, 4);

                // With jutout type 1 the depth is sent as drive digits converted from millimetres.
                // Any other type sends the raw depth value.
                if (_sawBladeJutoutType == 1)
                {
                    int im = CommunicationService.ConvertMmToDigits(((RabbetItem)element).Depth, false, false, DigitsPerResolution, _sawBladeDiameter, _overhangResolution, _overhangAxisDistance);
                    WriteValues(Page.RabbetProgram, 104,
                        value, -1, im);
                }
                else
                {
                    WriteValues(Page.RabbetProgram, 104,
                        value, -1, ((RabbetItem)element).Depth);
                }

                element.CutMode = CutMode.IdleWaiting;
                NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);

                //+ Warte auf Saegenanfahrt fertig
                end = WaitForCuttingFinished(Page.RabbetProgram, 201, -1);

                if (!end)
                {
                    element.CutMode = CutMode.RabbetCutting;
                    NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
                }
                else
                    return value;

                //+ Reset Motor command
                WriteValues(Page.RabbetProgram, 202, 0);

                // This exact zero test only ends the loop because the branch below sets the
                // remainder to 0 once it goes negative. A step of zero or less (overlap not
                // smaller than the blade) ends the loop after this cut.
                if (remainderCutLength.Equals(0) || reduceValue <= 0)
                {
                    wasteRemainder = true;
                    //++ Update UI peak
                    element.CutMode = CutMode.Cutting;
                    NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
                }
                else
                {
                    // The remaining length shrinks by one step per pass. When a step would go
                    // below zero, the saw moves back only by the length still left, so the last
                    // pass does not cut past the rabbet. Example: 2 left with a step of 3 gives
                    // -1, so value moves back by 2 and the remainder becomes 0.
                    remainderCutLength = remainderCutLength - reduceValue;
                    if (remainderCutLength < 0)
                    {
                        value = value - (remainderCutLength + reduceValue);
                        remainderCutLength = 0;
                    }
                    else
                    {
                        value = value - reduceValue;
                    }
                }
            }
            return value;
        }
        #endregion
    }
}
