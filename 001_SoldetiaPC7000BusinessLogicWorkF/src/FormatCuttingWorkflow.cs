/*
 * Runs a format program on the FormatProgram page that cuts a sheet into lengths. Do starts at
 * StartIndex and keeps a running length. Absolute items set that length, and each cut item
 * subtracts its own length plus the saw-blade width, sends the result and waits for the PLC. A
 * later RootItem, a stop or a remainder cut ends the loop. The element the loop stopped on is then
 * reported as LastCut. End sends ProgramEnd only if the workflow was not stopped.
 */
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;

namespace Soldetia.PC7000.BusinessLogic.WorkFlow
{
	public class FormatCuttingWorkflow : BaseWorkflow
	{
		#region Fields

		FormatCuttingWorkflowCommand _cmd;

		#endregion

		#region Constructor

		public FormatCuttingWorkflow(ICommunicationService communicationService)
			: base(communicationService)
		{
		}

		#endregion

		#region Interface implementation

		public override void Start(BaseWorkflowCommand cmd)
		{
			base.Start(cmd);
			this.CurrentPage = Page.FormatProgram;
			this._cmd = cmd as FormatCuttingWorkflowCommand;
			if (this._cmd != null)
			{
				this.WriteValues(Page.FormatProgram, 17, -1);
			}
		}

		public override void Stop()
		{
            this.StopCurrentWorkflow(Page.FormatProgram);
		}

		public override void Do()
		{
			if (this._cmd != null)
			{
                // Starts from the last CurrentValue the PLC reported, so cut items that come
                // before any absolute item are measured from it.
                double currentValue = this.CurrentValue;
                bool end = false;
			    BaseItem element = null;
				for (int i = this._cmd.StartIndex; i < this._cmd.Items.Count; i++)
				{
                    element = this._cmd.Items[i];
                    RootItem rootItem = element as RootItem;
                    // A RootItem past the start begins another group: it is marked Cutting and the
                    // loop stops. A RootItem exactly at StartIndex matches no branch and is
                    // skipped.
                    if ((rootItem != null) && (i > this._cmd.StartIndex))
                    {
                        element.CutMode = CutMode.Cutting;
                        NotifyUiFromWorkflow(element, "NotifyUiWorkflow");
                        end = true;
                    }
                    else if ((element is AbsoluteItem) || (element is AbsoluteCalculationItem))
                    {
                        currentValue = DoAbsoluteItem(element, out end);
                    }
                    else if (element is CutItem)
                    {
                        currentValue = DoCutItem(element, currentValue, out end);
                    }
				    if (end)
				    {
				        break;
				    }
				    if (this.RemainderCutActive)
				    {
				        this.RemainderCutActive = false;
				        break;
				    }
				}
                // element is null only when StartIndex is at or beyond the item count. When the
                // loop broke on a RootItem, that item is reported as Cutting and then as LastCut.
                if (element != null)
                {
                    element.CutMode = CutMode.LastCut;
                    NotifyUiFromWorkflow(element, "NotifyUiWorkflow");
                }
			}
		}

		public override void End()
		{
			if (this.CurrentWorkflowRunning)
			{
                this.WriteValues(Page.FormatProgram, Commands.ProgramEnd, -1);
			}
		}

		#endregion

        #region Logic support

        private double DoAbsoluteItem(BaseItem element, out bool end)
        {
            // The returned length becomes the new running value without subtracting the blade
            // width.
            WriteValues(Page.FormatProgram, 103, element.Length, 1);    // Set absolute length of sheet
            element.CutMode = CutMode.Cutting;
            NotifyUiFromWorkflow(element, "NotifyUiWorkflow");
            end = this.WaitForCuttingFinished(Page.FormatProgram, 201, -1);
            if (!end)
            {
                element.CutMode = CutMode.ItemCut;
                NotifyUiFromWorkflow(element, "NotifyUiWorkflow");
            }
            return element.Length;
        }

        private double DoCutItem(BaseItem element, double cValue, out bool end)
        {
            // For example, cValue 1000, length 300 and blade 4 give 696. The check then tests 696
            // + 4 = 700 >= 0, so the cut proceeds. With length 1200 the result is -204, and -200 <
            // 0, so nothing is written and end stops the loop.
            double cutLength = cValue - element.Length - this._cmd.SawBladeWidth;
            if ((cutLength + this._cmd.SawBladeWidth) >= 0)
            {
                WriteValues(Page.FormatProgram, 50, 4);
                WriteValues(Page.FormatProgram, 103, cutLength);
                element.CutMode = CutMode.Cutting;
                NotifyUiFromWorkflow(element, "NotifyUiWorkflow");
                end = this.WaitForCuttingFinished(Page.FormatProgram, 201, -1);
                if (!end)
                {
                    element.CutMode = CutMode.ItemCut;
                    NotifyUiFromWorkflow(element, "NotifyUiWorkflow");
                }
            }
            else
            {
                end = true;
            }
            return cutLength;
        }

        #endregion
    }
}
