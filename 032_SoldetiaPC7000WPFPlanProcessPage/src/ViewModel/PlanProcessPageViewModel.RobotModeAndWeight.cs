/*
 * Validates the first plan before robot mode and supplies display helpers for the plan page.
 * CheckPlanForRobotMode collects a localized message line for each failed check in a StringBuilder
 * and counts the failures; it shows them in an error dialog and returns the count, so 0 means the
 * plan passed. It relies on CalculateRest for the width left over after all stripes and their saw
 * cuts, and on CalculateWeight for the number of stripes whose estimated stack weight is above the
 * limit. All three read the instance fields _sawBladeWidth, _maximumRestDefined, _materialDensity
 * and _maximumWeight. BackgroundColors builds the brushes for waiting, on-machine and finished
 * elements, and SydevanLabelInfo holds label print settings.
 */
#pragma warning disable 1591
//  Disable warnings of missing xml-Comments

using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.ViewModel;
using CommonServiceLocator;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    /// <summary>
    ///     Business logic interface of the plan page.
    /// </summary>
    public partial class PlanProcessPageViewModel : PageViewModel
    {
        /// <summary>
        ///     Get the colors of the model instance.
        /// </summary>
        private static readonly ColorsViewModel Clr = ServiceLocator.Current.GetInstance<ColorsViewModel>();

        /// <summary>
        ///     Check plans for robot mode.
        /// </summary>
        /// <returns>0 if check successfull or number of errors if failed.</returns>
        private int CheckPlanForRobotMode()
        {
            // Messages are always collected here, but the user sees them only when at least one
            // check fails.
            var result = new StringBuilder();
            var countErrors = 0;
            // Only the first entry of PlanList is checked; the later plans are not examined by
            // this method.
            var plan = Plaene.PlanList[0];
            // Equals on double compares exactly, so a width of 4.0 against 4.00001 from the file
            // already counts as a mismatch.
            if (!plan.Plattendaten.SaegeblattBreiteDatei.Equals(_sawBladeWidth))
            {
                result.Append(Phrase2String.GetString("ManualPlanProcessDifferentSawBladeWidth").FormatWith(
                    _sawBladeWidth, plan.Plattendaten.SaegeblattBreiteDatei)).AppendLine();
                countErrors++;
            }
            // A board with a width or length of exactly 0 cannot be laid out, so either value
            // being 0 is an error.
            if (plan.Plattendaten.Breite.Equals(0) || plan.Plattendaten.Laenge.Equals(0))
            {
                result.Append(Phrase2String.GetString("PlanProcessInvalidBoardDefinition").FormatWith(
                    plan.Plattendaten.Breite, plan.Plattendaten.Laenge)).AppendLine();
                countErrors++;
            }
            // Both trim measures are compared with the same maximum rest; one error is added even
            // when both are too big.
            if (plan.Plattendaten.BesBreiteUnten > _maximumRestDefined
                || plan.Plattendaten.BesLaengeLinks > _maximumRestDefined)
            {
                result.Append(Phrase2String.GetString("PlanProcessTrimmeasureTooBig").FormatWith(_maximumRestDefined))
                    .AppendLine();
                countErrors++;
            }
            // A KopfPlan whose Laengskopf has at least one stripe is rejected; one with a null or
            // empty Laengskopf passes this check.
            if ((plan is KopfPlan) && (plan.Laengskopf != null)
                && (plan.Laengskopf.StreifenList != null) && (plan.Laengskopf.StreifenList.Any()))
            {
                result.AppendLine(Phrase2String.GetString("PlanProcessInvalidType"));
                countErrors++;
            }
            // The heading is appended even when nothing fails, which is harmless because the text
            // is shown only on errors.
            result.AppendLine(Phrase2String.GetString("PlanProcessMainPlan"));
            result.AppendLine("");

            // A KopfPlan has its Hauptplan and Querkopf checked one after the other; any other
            // plan is checked as a single stripe layout.
            if (plan is KopfPlan)
            {
                // calculate width
                var rest = CalculateRest(plan.Hauptplan, plan.Plattendaten.BesLaengeLinks);
                // The Hauptplan rest uses BesLaengeLinks as its trim, so its stripes are measured
                // against Breite minus that value.
                if (rest > _maximumRestDefined)
                {
                    result.Append(Phrase2String.GetString("PlanProcessRestTooBig").FormatWith(rest,
                        _maximumRestDefined)).AppendLine();
                    countErrors++;
                }
                // Each stripe is charged one saw cut, including the last. A rest down to minus one
                // blade width is therefore still accepted. Example: Breite 1000, trim 10, blade 4
                // and two stripes of 492 give 1000 - 10 - 2 * 496 = -2, which is not below -4, so
                // it passes.
                if (rest < -_sawBladeWidth)
                {
                    result.Append(Phrase2String.GetString("PlanProcessPlateTooSmall").FormatWith(-_sawBladeWidth))
                        .AppendLine();
                    countErrors++;
                }

                // CalculateWeight returns the number of heavy stripes, but any number above 0 adds
                // just one error here.
                if (CalculateWeight(plan.Hauptplan) > 0)
                {
                    result.AppendLine(Phrase2String.GetString("PlanProcessMaximumWeightOverride"));
                    countErrors++;
                }

                // Every stripe must hold exactly one part. More than one part still falls into the
                // else branch, so its first part is checked as well and can add a second error.
                for (var idxStripe = 0; idxStripe < plan.Hauptplan.StreifenList.Count; idxStripe++)
                {
                    if (plan.Hauptplan.StreifenList[idxStripe].BauteilList.Count > 1)
                    {
                        result.AppendLine(Phrase2String.GetString("PlanProcessStripeCount"));
                        countErrors++;
                    }
                    if ((plan.Hauptplan.StreifenList[idxStripe].BauteilList.Count == 0))
                    {
                        result.AppendLine(Phrase2String.GetString("PlanProcessEmptyStripe"));
                        countErrors++;
                    }
                    else
                    {
                        // Here the part length must equal the full Hauptplan plate length with no
                        // trim subtracted, and the width must match the stripe width. The else-if
                        // adds at most one rectangle error per stripe.
                        if (!plan.Hauptplan.StreifenList[idxStripe].BauteilList[0].Laenge.Equals(
                            plan.Hauptplan.Plattendaten.Laenge)) //check rect
                        {
                            result.AppendLine(Phrase2String.GetString("PlanProcessInvalidRect"));
                            countErrors++;
                        }
                        else if (!plan.Hauptplan.StreifenList[idxStripe].BauteilList[0].Breite.Equals(
                            plan.Hauptplan.StreifenList[idxStripe].Streifendaten.Streifenbreite))
                        {
                            result.AppendLine(Phrase2String.GetString("PlanProcessInvalidRect"));
                            countErrors++;
                        }
                    }
                }

                // The separator and heading divide the Hauptplan messages from the Querkopf
                // messages in the dialog text.
                result.AppendLine("______________________________");
                result.AppendLine(Phrase2String.GetString("PlanProcessCrossHeadPlan"));
                result.AppendLine("");

                // The Querkopf rest also uses BesLaengeLinks as trim, and unlike the Hauptplan
                // there is no plate-too-small check for it.
                rest = CalculateRest(plan.Querkopf, plan.Plattendaten.BesLaengeLinks);
                if (rest > _maximumRestDefined)
                {
                    result.Append(Phrase2String.GetString("PlanProcessRestTooBig").FormatWith(rest,
                        _maximumRestDefined)).AppendLine();
                    countErrors++;
                }
                if (CalculateWeight(plan.Querkopf) > 0)
                {
                    result.AppendLine(Phrase2String.GetString("PlanProcessMaximumWeightOverride"));
                    countErrors++;
                }
                // The Querkopf stripes get the same one-part-per-stripe rule as the Hauptplan
                // stripes.
                for (var idxStripe = 0; idxStripe < plan.Querkopf.StreifenList.Count; idxStripe++)
                {
                    if (plan.Querkopf.StreifenList[idxStripe].BauteilList.Count > 1)
                    {
                        result.AppendLine(Phrase2String.GetString("PlanProcessStripeCount"));
                        countErrors++;
                    }
                    if ((plan.Querkopf.StreifenList[idxStripe].BauteilList.Count == 0))
                    {
                        result.AppendLine(Phrase2String.GetString("PlanProcessEmptyStripe"));
                        countErrors++;
                    }
                    else
                    {
                        // For Querkopf parts the axes are swapped: Breite is compared with the
                        // plate Laenge minus BesLaengeLinks, and Laenge with the stripe width.
                        if (!plan.Querkopf.StreifenList[idxStripe].BauteilList[0].Breite.Equals(plan.Querkopf.Plattendaten.Laenge - plan.Plattendaten.BesLaengeLinks)) //check rect
                        {
                            result.AppendLine(Phrase2String.GetString("PlanProcessInvalidRect"));
                            countErrors++;
                        }
                        else if (!plan.Querkopf.StreifenList[idxStripe].BauteilList[0].Laenge.Equals(
                            plan.Querkopf.StreifenList[idxStripe].Streifendaten.Streifenbreite))
                        {
                            result.AppendLine(Phrase2String.GetString("PlanProcessInvalidRect"));
                            countErrors++;
                        }
                    }
                }
            }
            else
            {
                // A plan that is not a KopfPlan may not have a BesLaengeLinks trim; any positive
                // value is an error.
                if (plan.Plattendaten.BesLaengeLinks > 0)
                {
                    result.AppendLine(Phrase2String.GetString("PlanProcessNoTrimMeasure"));
                    countErrors++;
                }
                // For a plain plan, BesBreiteUnten is the trim taken off the width before the
                // stripes are summed.
                var rest = CalculateRest(plan, plan.Plattendaten.BesBreiteUnten);
                if (rest > _maximumRestDefined)
                {
                    result.Append(Phrase2String.GetString("PlanProcessRestTooBig").FormatWith(rest,
                        _maximumRestDefined)).AppendLine();
                    countErrors++;
                }
                if (rest < -_sawBladeWidth)
                {
                    result.Append(Phrase2String.GetString("PlanProcessPlateTooSmall").FormatWith(-_sawBladeWidth))
                        .AppendLine();
                    countErrors++;
                }
                if (CalculateWeight(plan) > 0)
                {
                    result.AppendLine(Phrase2String.GetString("PlanProcessMaximumWeightOverride"));
                    countErrors++;
                }
                for (var idxStripe = 0; idxStripe < plan.StreifenList.Count; idxStripe++)
                {
                    if (plan.StreifenList[idxStripe].BauteilList.Count > 1)
                    {
                        result.AppendLine(Phrase2String.GetString("PlanProcessStripeCount"));
                        countErrors++;
                    }
                    if ((plan.StreifenList[idxStripe].BauteilList.Count == 0))
                    {
                        result.AppendLine(Phrase2String.GetString("PlanProcessEmptyStripe"));
                        countErrors++;
                    }
                    else
                    {
                        // The part length must equal the plate Laenge minus BesLaengeLinks. Only
                        // when it does is the part width checked against the stripe width.
                        if (!plan.StreifenList[idxStripe].BauteilList[0].Laenge.Equals(plan.Plattendaten.Laenge - plan.Plattendaten.BesLaengeLinks)) //check rect
                        {
                            result.AppendLine(Phrase2String.GetString("PlanProcessInvalidRect"));
                            countErrors++;
                        }
                        else if (!plan.StreifenList[idxStripe].BauteilList[0].Breite.Equals(
                            plan.StreifenList[idxStripe].Streifendaten.Streifenbreite))
                        {
                            result.AppendLine(Phrase2String.GetString("PlanProcessInvalidRect"));
                            countErrors++;
                        }
                    }
                }
            }

            // The dialog closes the message with an instruction to return to the input page, then
            // shows the full text.
            if (countErrors > 0)
            {
                result.AppendLine("______________________________");
                result.AppendLine(Phrase2String.GetString("PlanProcessGoToInputPage"));
                result.AppendLine("______________________________");
                // If no dialog service can be resolved, nothing is shown, but the error count is
                // still returned, so the caller can reject the plan either way.
                var exceptionDialogService = ApplicationServices.GetService<IExceptionDialogService>();
                if (exceptionDialogService != null)
                    exceptionDialogService.ShowDialog(Phrase2String.GetString("TitleError"),
                        Phrase2String.GetString("PlanProcessInvalid"),
                        result.ToString());
            }

            // The caller treats 0 as passed; any positive number is the total of all failed checks
            // across every section.
            return countErrors;
        }

        /// <summary>
        ///     Check if the weight of stripe is more than maximum weight.
        /// </summary>
        /// <param name="plan">The plan to check.</param>
        /// <returns>Count of invalid stripes.</returns>
        private int CalculateWeight(IPlan plan)
        {
            // Counts stripes rather than summing weight, so each heavy stripe is judged on its
            // own.
            var countInvalid = 0;
            // Empty stripes are skipped here; CheckPlanForRobotMode reports them separately.
            foreach (var stripe in plan.StreifenList.Where(stripe => stripe.BauteilList.Count != 0))
            {
                // Only the first part of a stripe is weighed, which matches the
                // one-part-per-stripe rule.
                IRechteck rect = stripe.BauteilList[0];
                // Each dimension is divided by 1000 before they are multiplied together, then
                // scaled by the stack count and density. Example: Laenge 2000, Breite 500, Dicke
                // 20 and Stapel 10 give 2 * 0.5 * 0.02 * 10 = 0.2; with a density of 750 the
                // weight is 150.
                var weight = (((rect.Laenge/1000)*rect.Breite/1000*plan.Plattendaten.Dicke/1000)*plan.Plattendaten.Stapel)*
                             _materialDensity;
                // The comparison is strict, so a weight exactly equal to _maximumWeight is
                // allowed.
                if (weight > _maximumWeight)
                {
                    countInvalid++;
                }
            }
            return countInvalid;
        }

        /// <summary>
        /// Returns the width left after the trim and all stripes: Breite minus besaeumen minus the
        /// sum of (stripe width plus blade width). Example: Breite 1000, trim 10, blade 4 and
        /// stripes of 300 and 400 give 990 - 708 = 282. With no stripes, the result is Breite minus
        /// the trim.
        /// </summary>
        private double CalculateRest(IPlan plan, double besaeumen)
        {
            var rest = plan.StreifenList.Aggregate(0.0, (current, stripe) => current + (stripe.Streifendaten.Streifenbreite + _sawBladeWidth));

            rest = (plan.Plattendaten.Breite - besaeumen) - rest;
            return rest;
        }

        /// <summary>
        /// Holds one brush per element state (waiting, on machine, finished) for plain elements,
        /// rest elements and elements with vertical or horizontal grain.
        /// </summary>
        public class BackgroundColors
        {
            public readonly SolidColorBrush ElementWaitBrush,
                                      ElementOnMachineBrush,
                                      ElementFinishedBrush;

            /// <summary>
            /// The rest brushes draw diagonal two-color stripes, so rest pieces look different from
            /// parts.
            /// </summary>
            public readonly LinearGradientBrush RestElementWaitBrush,
                                            RestElementOnMachineBrush,
                                            RestElementFinishedBrush;

            /// <summary>
            /// The grain brushes are image brushes; the vertical ones reuse the horizontal images
            /// turned by 90 degrees.
            /// </summary>
            public readonly Brush ElementVerticalGrainWaitBrush,
                                     ElementVerticalGrainOnMachineBrush,
                                     ElementVerticalGrainFinishedBrush,
                                     ElementHorizontalGrainWaitBrush,
                                     ElementHorizontalGrainOnMachineBrush,
                                     ElementHorizontalGrainFinishedBrush;

            /// <summary>
            /// All brushes are created once here and are read-only after construction.
            /// </summary>
            public BackgroundColors()
            {
                // The rotation is relative to the brush, centred at 0.5/0.5, so the image turns
                // about its own middle; one transform instance is shared by all three
                // vertical-grain brushes.
                var rightTurnImageRotateTransform = new RotateTransform
                                                    {
                                                        CenterX = 0.5,
                                                        CenterY = 0.5,
                                                        Angle = 90
                                                    };
                //Solid Colors

                var colorsViewModel = new ColorsViewModel();
                // The waiting brush has a fixed color, while the in-progress and done colors come
                // from a new ColorsViewModel rather than the static Clr instance.
                ElementWaitBrush = new SolidColorBrush(Colors.Goldenrod);
                ElementOnMachineBrush = new SolidColorBrush(colorsViewModel.PlanStatusInProgressClr);
                ElementFinishedBrush = new SolidColorBrush(colorsViewModel.PlanStatusDoneClr);

                // Horizontal grain brush
                ElementHorizontalGrainWaitBrush = new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_HoldOn_h.png")));
                ElementHorizontalGrainOnMachineBrush = new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_InProcess_h.png")));
                ElementHorizontalGrainFinishedBrush = new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_Finished_h.png")));

                // Vertical grain brush
                ElementVerticalGrainWaitBrush = new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_HoldOn_h.png")))
                                                     {
                                                         // Turning the horizontal grain image by 90 degrees
                                                         // produces the vertical grain look without a
                                                         // separate image file.
                                                         RelativeTransform = rightTurnImageRotateTransform
                                                     };
                ElementVerticalGrainOnMachineBrush = new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_InProcess_h.png")))
                                                                 {
                                                                     RelativeTransform = rightTurnImageRotateTransform
                                                                 };
                ElementVerticalGrainFinishedBrush = new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_Finished_h.png")))
                                                                     {
                                                                         RelativeTransform = rightTurnImageRotateTransform
                                                     };

                //Rest Colors
                var startPoint = new Point(0, 0);
                // Start (0,0) and end (1,1) run the gradient along the diagonal of the element's
                // bounding box.
                var endPoint = new Point(1, 1);
                // Scaling by 0.075 shrinks one gradient cycle, and the Repeat spread tiles it,
                // giving about 1 / 0.075 ≈ 13 stripe pairs across the element.
                var restRelativeTransform = new ScaleTransform(0.075, 0.075);

                // Two stops at offset 0.5 create a hard edge, so each cycle is half white and half
                // blue with no blending between them.
                RestElementWaitBrush = new LinearGradientBrush
                                        {
                                            StartPoint = startPoint,
                                            EndPoint = endPoint,
                                            SpreadMethod = GradientSpreadMethod.Repeat,
                                            GradientStops = new GradientStopCollection
                                                         {
                                                             new GradientStop(Colors.White, 0.0),
                                                             new GradientStop(Colors.White, 0.5),
                                                             new GradientStop(Colors.Blue, 0.5),
                                                             new GradientStop(Colors.Blue, 1.0)
                                                         },
                                            RelativeTransform = restRelativeTransform
                                        };

                // Same striped pattern as the waiting rest brush, with the in-progress color in
                // place of white.
                RestElementOnMachineBrush = new LinearGradientBrush
                                            {
                                                StartPoint = startPoint,
                                                EndPoint = endPoint,
                                                SpreadMethod = GradientSpreadMethod.Repeat,
                                                GradientStops = new GradientStopCollection
                                                             {
                                                                 new GradientStop(colorsViewModel.PlanStatusInProgressClr, 0.0),
                                                                 new GradientStop(colorsViewModel.PlanStatusInProgressClr, 0.5),
                                                                 new GradientStop(Colors.Blue, 0.5),
                                                                 new GradientStop(Colors.Blue, 1.0)
                                                             },
                                                RelativeTransform = restRelativeTransform
                                            };

                // No RelativeTransform is set on this brush, so its gradient spans the element
                // once instead of repeating in small stripes.
                RestElementFinishedBrush = new LinearGradientBrush
                                            {
                                                StartPoint = startPoint,
                                                EndPoint = endPoint,
                                                SpreadMethod = GradientSpreadMethod.Repeat,
                                                GradientStops = new GradientStopCollection
                                                             {
                                                                 new GradientStop(colorsViewModel.PlanStatusDoneClr, 0.0),
                                                                 new GradientStop(colorsViewModel.PlanStatusDoneClr, 0.5),
                                                                 new GradientStop(Colors.Blue, 0.5),
                                                                 new GradientStop(Colors.Blue, 1.0)
                                                             }
                                            };
            }
        }
    }

    /// <summary>
    /// Holds what is needed to print a label: the report name, the number of copies and whether to
    /// rotate it.
    /// </summary>
    internal class SydevanLabelInfo
    {
        public string LabelReportName { get; set; }
        public bool Rotate { get; set; }
        public int Copies { get; set; }
        /// <summary>
        /// By default the report name is empty, one copy is printed and the label is not rotated.
        /// </summary>
        public SydevanLabelInfo(string labelReportName = "", int copies = 1, bool rotate = false)
        {
            LabelReportName = labelReportName;
            Copies = copies;
            Rotate = rotate;
        }
    }
}
