/*
 * Drives a plate cutting plan through the PLC on the PlanProcessProgram page. Start writes the
 * plate length, width and lateral-presser flag and hands the command to the first registered
 * addon. Do then walks the plan items from StartIndex, and for each item it writes the last-cut,
 * pre-last-cut and waste-flip flags before passing it to DoAbsoluteItem or DoCutItem. Each of
 * these writes a slide setpoint and blocks in WaitForCuttingFinished until the PLC flags report
 * progress or the workflow stops. End writes an acknowledgement chosen by the end type; it reads
 * _element, which Do last set, and _tensionfreeImersion, which Start set, so calls must come in
 * the order Start, Do, End.
 */
namespace Soldetia.PC7000.BusinessLogic.WorkFlow
{
    using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
    using Soldetia.PC7000.AddOn.Interface;
    using Soldetia.PC7000.Driver.Interface;
    using Soldetia.PC7000.Driver.Interface.Definitions;
    using Soldetia.Shared.Common;
    using Soldetia.Shared.Common.Composition;
    using Soldetia.Shared.Common.Extensions;

    /// <summary>
    /// Implementation of the PlanProcessCuttingWorkflow
    /// </summary>
    public class PlanProcessCuttingWorkflow : BaseWorkflow
    {
        /// <summary>
        /// Current PlanProcesscuttingWorkflow CMD object
        /// </summary>
        private PlanProcessCuttingWorkflowCommand _cmd;

        /// <summary>
        /// Current element of the plan which is seted by the addon
        /// </summary>
        private BaseItem _element;

        /// <summary>
        /// Tension free immersion flag of the current command
        /// </summary>
        private bool _tensionfreeImersion;

        /// <summary>
        /// Public addon object
        /// </summary>
        private IAddon Addon { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlanProcessCuttingWorkflow" /> class.
        /// </summary>
        /// <param name="communicationService">The Communication Service.</param>
        public PlanProcessCuttingWorkflow(ICommunicationService communicationService)
            : base(communicationService)
        {
            // Only the first non-null addon from the service list is kept; if there is none, Addon
            // stays null and every addon call in this class is skipped.
            var addons = ApplicationServices.GetServices<IAddon>();
            if (addons != null)
            {
                foreach (IAddon addon in addons)
                {
                    if (addon != null)
                    {
                        Addon = addon;
                        break;
                    }
                }               
            }
        }        

        /// <summary>
        /// Start with an new command
        /// </summary>
        /// <param name="cmd">Base command</param>
        public override void Start(BaseWorkflowCommand cmd)
        {
            // base.Start runs even for a command of another type; then _cmd becomes null, nothing
            // is written to the PLC, and Do returns at once.
            base.Start(cmd);
            this._cmd = cmd as PlanProcessCuttingWorkflowCommand;
            if (this._cmd == null)
            {
                return;
            }

            if (Addon != null)
            {
                // The addon is started before any plate data reaches the PLC.
                Addon.Start(this.CommunicationService, _cmd);
            }

            WriteValues(Page.PlanProcessProgram, 1, 0);      //Wf Command
            WriteValues(Page.PlanProcessProgram, 208, 0);    //HIN202 ACK Endschalter Tuchöffner

            // The plate length goes out twice: alone here, and paired with the width on the next
            // line.
            WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.ForPLCPlateLength, this._cmd.Length);             //LenTolo
            WriteValues(Page.PlanProcessProgram, 137, this._cmd.Length, this._cmd.Width); // Len, Width
            double maxMeasureforLateralPresser = this._cmd.MaxMeasureforLateralPresser;
            this._tensionfreeImersion = this._cmd.TensionFreeImersion;
            // Equal values count as fitting: with a maximum of 3000, a length of 3000 writes 1 and
            // a length of 3200 writes 0.
            int automessung = this._cmd.Length <= maxMeasureforLateralPresser ? 1 : 0;
            WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.BoardlengthOkForLateralPresser, automessung);  // Sensor
            WriteValues(Page.PlanProcessProgram, 17, -1); // Ack StartCutting;

            // Cleared here so that a remainder flag left from a previous run cannot end the first
            // pass of Do's loop.
            this.RemainderCutActive = false;
        }

        /// <summary>
        /// Stop the wf
        /// </summary>
        public override void Stop()
        {
            StopCurrentWorkflow(Page.PlanProcessProgram);
        }

        /// <summary>
        /// Do the work
        /// </summary>
        public override void Do()
        {
            if (this._cmd == null || this._cmd.Items == null)
            {
                return;
            }

            // The running position starts at the base CurrentValue; absolute items replace it and
            // cut items subtract from it.
            double cValue = this.CurrentValue;
            bool breakwhile = false;                        
            BaseItem element = null;
            BaseItem nextelement = null;

            bool tensionfree = this._tensionfreeImersion;
            // The positional arguments below pass lastValid into the helpers' tensionfree
            // parameter and the immersion flag into their tensionfreetype parameter.
            for (int i = this._cmd.StartIndex; i < this._cmd.Items.Count; i++)
            {
                ////With this code we have the posibility to save waste with tension free imersion if the ending type is tension free
                ///LastValid means the last STrip or the Last Piece
                bool lastValid = this._cmd.EndType == EndType.TensionFreeNew;
                // With five items only i = 4 is the last item, and even that is dropped when the
                // end type is TensionFreeNew without immersion.
                bool lastItem = i == (this._cmd.Items.Count - 1);
                if (lastValid  && !this._tensionfreeImersion)
                {
                    lastItem = false;
                }

                element = this._cmd.Items[i];
                // For the final item nextelement is null, which makes the helpers send the
                // setpoint without the next item's good-part value.
                nextelement = this._cmd.Items.Count > (i + 1) ? this._cmd.Items[i + 1] : null;
                // Stored so that the addon callbacks and End act on the item being cut now.
                this._element = element;
                // CutType holds one value, so at most one of the three LastCut writes happens for
                // an item.
                if (element.CutType == CutType.RemainderExclusive) //Restbauteilschnitt else Restschnitt
                {
                    this.SendOutputMessage("JetztRestbauteil", true);
                    WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.LastCut, 0, 1);
                }

                if (element.CutType == CutType.Rest) //Restschnitt i.O.
                {
                    this.SendOutputMessage("Jetzt Letzter Schnitt im Plan mit Restbauteil = TRUE", true);
                    WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.LastCut, 1, 1);
                }

                if (element.CutType == CutType.RemainderNoGoodPart) //Restschnitt n.i.O.
                {
                    this.SendOutputMessage("Jetzt letzter Schnitt im Plan mit Restbauteil = FALSE", true);
                    WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.LastCut, 1, 0);
                }

                if (element.CutType == CutType.WasteTwoToPlate || element.CutType == CutType.WasteLastItem) //Abfall
                {
                    // The third PreLastCut value is 1 only when the plan's final item is
                    // WasteLastItem; a WasteLastItem itself writes nothing in this block.
                    if (element.CutType == CutType.WasteTwoToPlate && this._cmd.Items[this._cmd.Items.Count - 1].CutType == CutType.WasteLastItem)
                    {
                        this.SendOutputMessage("Jetzt Vorletzter Schnitt im Plan", true);
                        WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.PreLastCut, 1, 0, 1);
                    }
                    else if (element.CutType == CutType.WasteTwoToPlate)
                    {
                        this.SendOutputMessage("Jetzt Vorletzer Schnitt im Plan", true);
                        WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.PreLastCut, 1, 0, 0);
                    }
                }

                // The flag is written for every item, 1 or 0, so the previous item's setting never
                // carries over.
                if (element.WasteflipOpen == true)
                {
                    this.SendOutputMessage("Schnippelschnitte aktiv = 1", true);
                    WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.WasteFlipOpen, 1);
                }
                else
                {
                    this.SendOutputMessage("Schnippelschnitte aktiv = 0", true);
                    WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.WasteFlipOpen, 0);
                }

                // A RootItem past the start index opens another sequence: it is marked Started and
                // the loop stops without cutting it.
                if (element is RootItem && i > this._cmd.StartIndex)
                {
                    element.CutMode = CutMode.Started; //Set AppState
                    this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
                    breakwhile = true;
                }
                else if (element is AbsoluteItem || element is AbsoluteCalculationItem)
                {
                    ////Schnitt nach der Messung
                    cValue = this.DoAbsoluteItem(element, nextelement, this._cmd.Width, out breakwhile, lastItem, lastValid, this._tensionfreeImersion);
                }
                else if (element is CutItem)
                {
                    ////Schnitt vor der Messung
                    cValue = this.DoCutItem(element, nextelement, cValue, out breakwhile, lastItem, lastValid, tensionfree);
                }

                // The helpers also set breakwhile when the wait reports that the workflow has
                // stopped.
                if (breakwhile)
                {
                    break;
                }

                // The remainder flag is set outside this class during a wait; it ends the loop
                // without setting breakwhile and is cleared for the next pass.
                if (this.RemainderCutActive == true)     //Remainder Sequence and not in the plan
                {
                    this.RemainderCutActive = false;
                    break;
                }
            }

            // Only one UI notification follows, sent after the mode has become Done.
            if (element != null)
            {
                element.CutMode = CutMode.DoneAndNext;                //Set appState
                element.CutMode = CutMode.Done;                
                this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
            }
            // Unless the loop broke early, the first plan item is reset to Pending; a remainder
            // break counts as a normal end here.
            if (!breakwhile && this._cmd.Items.Count > 0)
            {
                element = this._cmd.Items[0];
                element.CutMode = CutMode.Pending;
                this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
            }
        }

        /// <summary>
        /// The workflow has send a EOD message
        /// </summary>
        public override void End()
        {
            // The addon is told about the end before the running check, so it is called after an
            // abort as well.
            if (this.Addon != null)
            {
                this.Addon.End(this._element, this.CommunicationService, this._cmd);
            }

            // While running, each known end type marks _element Ready after its PLC write; any
            // other end type writes nothing and leaves the mode unchanged.
            if (this.CurrentWorkflowRunning)
            {
                if (this._cmd.EndType == EndType.Atmo)
                {
                    WriteValues(Page.PlanProcessProgram, 3, 1); //REA107 Ack Piecewise Supply
                    this._element.CutMode = CutMode.Ready; //Set AppState
                    this.NotifyUiFromWorkflow(this._element, "NotifyUiWorkflow", true);
                }
                else if (this._cmd.EndType == EndType.TensionFree)
                {
                    WriteValues(Page.PlanProcessProgram, 3, 1, 1); //REA107 Ack Piecewise Supply
                    this._element.CutMode = CutMode.Ready; //Set AppState
                    this.NotifyUiFromWorkflow(this._element, "NotifyUiWorkflow", true);
                }
                else if (this._cmd.EndType == EndType.Activate)
                {
                    WriteValues(Page.PlanProcessProgram, 103, 1); //REA107 Teilestapler-Auroll-Signal    
                    this._element.CutMode = CutMode.Ready; //Set AppState
                    this.NotifyUiFromWorkflow(this._element, "NotifyUiWorkflow", true);
                }
                else if (this._cmd.EndType == EndType.ActivateTensionFree)
                {
                    WriteValues(Page.PlanProcessProgram, 103, 1, 1); //REA107 Teilestapler-Auroll-Signal
                    this._element.CutMode = CutMode.Ready; //Set AppState
                    this.NotifyUiFromWorkflow(this._element, "NotifyUiWorkflow", true);
                }
                else if (this._cmd.EndType == EndType.TensionFreeNew)
                {

                    // As in WaitForCuttingFinished, immersion selects 204 and its absence selects
                    // 208.
                    if (this._tensionfreeImersion)
                    {
                        WriteValues(Page.PlanProcessProgram, 204, 1);    //Tue auf für Tuchkompensation
                    }
                    else
                    {
                        WriteValues(Page.PlanProcessProgram, 208, 1); //HIN202 ACK Endschalter Tuchöffner
                    }
                  

                    this._element.CutMode = CutMode.Ready; //Set AppState
                    this.NotifyUiFromWorkflow(this._element, "NotifyUiWorkflow", true);
                }
            }
            else
            {
                // After a stop, register 208 is set to 1; Start resets it to 0 for the next run.
                WriteValues(Page.PlanProcessProgram, 208, 1); //HIN202 ACK Endschalter Tuchöffner
                if (this._element != null)
                {
                    this._element.CutMode = CutMode.Aborted; //Set appState
                    this.NotifyUiFromWorkflow(this._element, "NotifyUiWorkflow", true);
                }
            }
        }

        /// <summary>
        /// Absolut position cutting
        /// </summary>
        /// <param name="element">Current Aboslute Item</param>
        /// <param name="platewidth">The platewidth from the command</param>
        /// <returns>the current value</returns>
        private double DoAbsoluteItem(BaseItem element, BaseItem nextelement, double platewidth, out bool end,bool lastItem = false, bool tensionfree = false,bool tensionfreetype = false)
        {
            // Plate width minus item length: width 1000 and length 300 write 700.
            WriteValues(Page.PlanProcessProgram, 154, platewidth - element.Length); // Verstellweg Antrieb
            // Register 122 is set to 1 for phantom cuts; this class never writes 0 to it.
            if (element.CutType == CutType.Phantom)
            {
                WriteValues(Page.PlanProcessProgram, 122, 1); // Restlängenschnitt aktiv
            }
            // The non-short-circuit & is true only when the end type is TensionFreeNew and
            // immersion is on; the second value is 1 here and 0 in DoCutItem.
            if (tensionfreetype & tensionfree)
            {
                WriteValues(Page.PlanProcessProgram, 203, 1, 1,this._cmd.TurnUpPoint ,this._cmd.ImmersePoint); //STL204         "Tuch auf und Tau ein Liftwerte"    ok 
            }
            if (nextelement != null)
            {
                // Good-part flags are sent as 1 for good and 2 otherwise, for this item and the
                // next one.
                WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.MaterialSlideSetPoint, element.Length, 1, 0, element.ContainsGoodPart ? 1 : 2,nextelement.ContainsGoodPart ? 1: 2);    //STL101           "Laenge": "500"
            }
            else
            {
                WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.MaterialSlideSetPoint, element.Length, 1, 0, element.ContainsGoodPart ? 1 : 2); //STL101           "Laenge": "500"
            }
            element.CutMode = CutMode.Started; //Set AppState
            ////Add Cutmessage
            if (Addon != null)
            {
                // The addon is called before and after the cut; its return value is not used on
                // this path.
                this.Addon.OnCutting(this._element, this.CommunicationService, this._cmd);
            }
            this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);

            // Absolute items always pass false for the waste remainder.
            end = this.WaitForCuttingFinished(Page.PlanProcessProgram, PlanProcessProgrammingCommands.CutFinishedSeen, -1, lastItem, tensionfree, false, element);
            // A true result means the workflow stopped, so the item stays Started and no Done
            // notification goes out.
            if (!end)
            {
                element.CutMode = CutMode.Done; //Set appState
                if (Addon != null)
                {
                    this.Addon.OnCutting(this._element, this.CommunicationService, this._cmd);
                }
                this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
            }

            // The absolute length becomes the new position from which later cut items subtract.
            return element.Length;
        }

        /// <summary>
        /// Measure cutting
        /// </summary>
        /// <param name="element">Current Cut element</param>
        /// <param name="nextelement">The next element</param>
        /// <param name="cValue">Current value</param>
        /// <param name="lastItem">Endabschnitt</param>
        /// <param name="tensionfree">Tensionfree noch nicht aufgelide</param>
        /// <returns>The new current pos in the measure</returns>
        private double DoCutItem(BaseItem element,BaseItem nextelement, double cValue, out bool end,bool lastItem = false, bool tensionfree = false,bool tensionfreetype = false)
        {
            // From position 2000, an item of 500 with a 4 mm blade gives 2000 - 500 - 4 = 1496,
            // which is the setpoint and the returned position.
            double currentValuetoadd = cValue - element.Length - this._cmd.SawBladeWidth;
            if (element.CutType == CutType.Phantom)   //Aktiv phantmo ==1
            {
                WriteValues(Page.PlanProcessProgram, 122, 1); // Restlängenschnitt aktiv
            }
            if (tensionfreetype & tensionfree)
            {
                WriteValues(Page.PlanProcessProgram, 203, 1, 0, this._cmd.TurnUpPoint, this._cmd.ImmersePoint); //STL204         "Tuch auf und Tau ein Liftwerte"    ok 
            }
            if (nextelement != null)
            {
                WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.MaterialSlideSetPoint, currentValuetoadd, 0, 0, element.ContainsGoodPart ? 1 : 2, nextelement.ContainsGoodPart ? 1 : 2);
            }
            else
            {
                WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.MaterialSlideSetPoint, currentValuetoadd, 0, 0, element.ContainsGoodPart ? 1 : 2);
            }

            element.CutMode = CutMode.Started; //Set AppState
            ////Add Cutmessage
            bool lastCut = false;
            if (Addon != null)
            {
                // lastCut is true only when an addon exists, reports true, and this is the last
                // item; with no addon it stays false.
                bool lastValid = this.Addon.OnCutting(this._element, this.CommunicationService, this._cmd);
                lastCut =  lastItem && lastValid;                                          
            }

            this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);

            // lastCut is passed as the wasteRemainder argument, which makes the wait loop write
            // register 106.
            end = this.WaitForCuttingFinished(Page.PlanProcessProgram, PlanProcessProgrammingCommands.CutFinishedSeen, -1, lastItem, tensionfree, lastCut, element);
            if (!end)
            {
                element.CutMode = CutMode.Done; //Set appState
                if (Addon != null)
                {
                    this.Addon.OnCutting(this._element, this.CommunicationService, this._cmd);
                }
                this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
            }

            return currentValuetoadd;
        }

        /// <summary>
        /// Wait for cutting finished with PLC Communication
        /// </summary>
        /// <param name="page">The C-Number from the message</param>
        /// <param name="cmd">The D-Number from the message</param>
        /// <param name="value">The Value from the message</param>
        /// <returns>Is the workflow canceld</returns>
        protected override bool WaitForCuttingFinished(uint page, uint cmd, double value, bool lastItem = false,bool tensionfree = false, bool wasteRemainder = false, BaseItem element = null)
        {
            bool result = false;

            this.SendOutputMessage("Pre WaitForCuttingFinished in Page: {0,3} Command: {1,3} [0]: {2,3}".FormatWith(page, cmd, value), true);

            // Register 125 is cleared before polling; the loop writes 1 to it when the cut
            // finishes, and AckStartCuttingActice writes -1.
            WriteValues(page, 125, 0); // Ack cutting Finished       
           
            bool tempCut = false;
            // The loop keeps checking the PLC flags that are set outside this class, with no pause
            // between checks.
            while (!result && this.CurrentWorkflowRunning)
            {
                if (!this.CurrentWorkflowRunning)
                {
                    this.SendOutputMessage("Stop current workflow in Page: {0,3} Command: {1,3} [0]: {2,3}".FormatWith(page, cmd, value), true);
                }

                // This end-of-stripe sequence runs once: lastItem is cleared, and tempCut lets the
                // next CuttingFinished end the wait.
                if (lastItem && this.CuttingActive)
                {
                    if (wasteRemainder)
                    {
                        WriteValues(Page.PlanProcessProgram, 106, 1, 1); // Remainder                        
                    }

                    // Clearing the local tensionfree flag stops the 204 or 208 write from
                    // repeating.
                    if (tensionfree && this._tensionfreeImersion)
                    {
                        WriteValues(Page.PlanProcessProgram, 204, 1); // Remainder                        
                        tensionfree = false;
                    }
                    else if (tensionfree)
                    {
                        WriteValues(Page.PlanProcessProgram, 208, 1); // Remainder                        
                        tensionfree = false;
                    }

                    WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.StripeSequenceEnd, 1); // Announce end of stripe, cut new cutting cycle is getting ready
                    lastItem = false;
                    tempCut = true;
                }
               
                // On each finish the command value and the 125 acknowledgement are written and the
                // flag is cleared; without tempCut the loop goes on and waits for the next start
                // request.
                if (this.CuttingFinished)
                {
                    WriteValues(page, cmd, value);
                    WriteValues(page, 125, 1); // Ack cutting Finished     
                    this.CuttingFinished = false;
                    if (element != null)
                    {
                        element.CutMode = CutMode.DoneAndNext; //Set appState
                        this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
                    }

                    // This is only logged; Do checks RemainderCutActive after the wait returns.
                    if (this.RemainderCutActive)
                    {
                        this.SendOutputMessage("Remainder cut seen in WaitForCuttingFinished leave wait loop in Page: {0,3} Command: {1,3} [0]: {2,3}".FormatWith(page, cmd, value), true);
                    }

                    if (tempCut)
                    {
                        result = true;
                    }
                }
                // A new start-cutting request ends the wait on any item and is acknowledged right
                // away.
                if (this.StartCuttingActive)
                {
                    result = true;
                    this.AckStartCuttingActice(page);
                }
            }

            this.SendOutputMessage("Post WaitForCuttingFinished in Page: {0,3} Command: {1,3} [0]: {2,3}".FormatWith(page, cmd, value), true);
            // Returns true only when the workflow is no longer running, and callers treat that as
            // the signal to stop the plan.
            return !this.CurrentWorkflowRunning;
        }

        /// <summary>
        /// Quitieren StartCutting
        /// </summary>
        /// <param name="page">in name is the name for the c property in the message</param>
        protected override void AckStartCuttingActice(uint page)
        {
            this.WriteValues(page, 17, -1); // Ack StartCutting Active
            this.WriteValues(page, 125, -1); // Ack CuttingActive
            // Clearing the flag keeps the next wait from ending at once on this same request.
            this.StartCuttingActive = false;
        }
    }
}
