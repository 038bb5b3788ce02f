using System.Diagnostics.CodeAnalysis;
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.WPF.ViewModel
{
	/// <summary>
	///   Implements <see cref="global::Soldetia.PC7000.WPF.ViewModel.Percent" />.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes", Justification = "Reviewed.")]
	public static class Percent
	{
		/// <summary>
		///   Extension for conversion from percent to real-/controllervalue.
		/// </summary>
		/// <param name="percent">Percent as value on [0, 100].</param>
		/// <param name="max">Maximum-value in range.</param>
		/// <param name="min">Minimum-value in range.</param>
		/// <param name="controllerCorrection">Value for controller-correction, default "no correction" is 1.0.</param>
		[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Reviewed.")]
		public static double ToValue(this double percent, double max, double min, double controllerCorrection = 1.0)
		{
			// The real-unit value is clamped to the range before the correction is applied, so
			// the correction does not push the value to a limit.
			var percentRange = Ranges.Create(min, max);

			// Linear map then correction, e.g. min 10, max 110, 50 percent gives 60, and 60 times
			// a correction of 1.0 stays 60.
			double result = (max - min)/100.0*percent + min;

			return percentRange.Bound(result)*controllerCorrection;
		}

		/// <summary>
		///   Extension for conversion from real-/controllervalue to percent.
		/// </summary>
		/// <param name="value">Value in one of the units real/controller.</param>
		/// <param name="max">Maximum-value in range.</param>
		/// <param name="min">Minimum-value in range.</param>
		/// <param name="controllerCorrection">Value for controller-correction, default "no correction" is 1.0.</param>
		[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Reviewed.")]
		public static double FromValue(this double value, double max, double min, double controllerCorrection = 1.0)
		{
			// The output is always kept within 0 to 100, whatever value comes in.
			var percentRange = Ranges.Create(0.0, 100.0);

			// Undoes the correction before mapping, e.g. value 120, correction 2, min 10, max 110
			// gives 60, then 50 percent. max equal to min, or a correction of 0, divides by zero.
			double result = ((value/controllerCorrection) - min)*100.0/(max - min);

			return percentRange.Bound(result);
		}
	}
}
