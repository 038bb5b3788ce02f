namespace Soldetia.PC7000.Driver.PviCommunication
{
    #region

    using System;
    using BR.AN.PviServices;
    using Soldetia.Shared.Common;

    #endregion

    /// <summary>
    /// Reads the member as raw bytes and turns them into a double with the supplied converter.
    /// </summary>
    public class PviArrayProperty : PviPropertyEx<byte[], double>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PviArrayProperty"/> class.
        /// </summary>
        /// <param name="pviPropertyName">
        /// Name of the pvi property.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="variable">
        /// The variable.
        /// </param>
        public PviArrayProperty(string pviPropertyName, double value, Variable variable, Converter<byte[], double> converter)
            : base(pviPropertyName, value, variable, converter)
        {
        }
        #endregion Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// The read value.
        /// </summary>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        public override bool ReadValue()
        {
            // This is null when disconnected, missing or not an array, so the converter must
            // handle null.
            var tmp = PviReadVariables.ReadValueAsArray(this.PviPropertyName, this.Variable);
            Property.Value = this.Converter(tmp);
            bool mod = Modified;
            Modified = false;
            return mod;
        }

        #endregion Public Methods and Operators
    }
}
