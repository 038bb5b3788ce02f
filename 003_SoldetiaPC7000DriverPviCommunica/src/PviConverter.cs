using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;

using System;

namespace Soldetia.PC7000.Driver.PviCommunication
{
    /// <summary>
    /// Converts overhang positions between millimetres and controller digits by way of the overhang
    /// angle.
    /// </summary>
    public class PviConverter
    {
        private readonly double m_SawBladeDiameterCorrection;
        private readonly double m_OverhangAxisDistance;
        private readonly int m_OverhangResolution;


        /// <summary>
        /// Resolution and axis distance fall back to 1 when they are zero or negative, so divisions
        /// never use a zero divisor.
        /// </summary>
        public PviConverter(int overhangResolution, double overhangAxisDistance, double sawBladeDiameterCorrection = 0)
        {
            //These values are never supposed to be 0 and as such division by 0 or below will throw exceptions.
            m_OverhangResolution = overhangResolution > 0 ? overhangResolution : 1;
            m_OverhangAxisDistance = overhangAxisDistance > 0 ? overhangAxisDistance : 1;
            m_SawBladeDiameterCorrection = sawBladeDiameterCorrection;
        }

        /// <param name="value"> [mm] </param>
        /// <param name="switchingPoint"> whether the double value is a switching point </param>
        /// <param name="referenceValue">indicates whether the value is a reference value in the working step pup</param>
        /// <param name="sawBladeDiameter"> [mm]</param>
        public int ConvertMmToDigits(double value, bool switchingPoint, bool referenceValue, double digitsPerResolution, double sawBladeDiameter)
        {
            // The start value is always overwritten by one of the two branches.
            int digits = 1;

            if (switchingPoint)
            {
                // Switching points are scaled linearly. For example, 12.5 mm at 100 digits per
                // unit gives 1250, and the cast cuts off the fraction.
                digits = (int)(value * digitsPerResolution);
            }
            else
            {
                // The sine argument is offset / axis distance and must lie in [-1, 1]; outside
                // that range Asin returns NaN, and the int cast of NaN gives an undefined value.
                double angle = Math.Asin(((referenceValue ? value - m_SawBladeDiameterCorrection : value) + 170 - (sawBladeDiameter / 2)) / m_OverhangAxisDistance);

                //Conversion to degree
                angle = angle * 180 / Math.PI;

                //We need to convert the number to make it the centre of the overhang，which can only accept positive integer less than 36000
                digits = (int)((m_OverhangResolution * angle) + 9840);

                //Overflow handling : as sin 0 = 0 and we want the digit to be zero, but due to offset, it is not zero, but going the same as digit
                //we need to convert it by hand
                digits = 31000 - digits;
            }

            return digits;
        }

        /// <summary>
        /// [mm]
        /// </summary>
        /// <param name="digits">205x1 specific unit of displacement, see XML for conversion</param>
        /// <param name="sawBladeDiameter"> [mm]</param>
        public double ConvertDigitsToMm(int digits, double sawBladeDiameter)
        {
            // This is the inverse of the angle path, undoing the 9840 offset and the resolution.
            // It does not undo the 31000 reflection that ConvertMmToDigits applies.
            double angle = Math.Sin((double)(digits - 9840) / m_OverhangResolution * Math.PI / 180);

            // The saw-blade correction is always added here, while ConvertMmToDigits subtracts it
            // only for reference values.
            return sawBladeDiameter / 2 - 170 + m_OverhangAxisDistance * angle + m_SawBladeDiameterCorrection;
        }
    }
}
