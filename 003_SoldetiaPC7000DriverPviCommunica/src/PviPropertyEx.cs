namespace Soldetia.PC7000.Driver.PviCommunication
{
    #region

    using System;
    using BR.AN.PviServices;
    using Soldetia.PC7000.Driver.Interface;
    using Soldetia.Shared.Common;
    using Soldetia.Shared.Common.DynProperty;

    #endregion

    /// <summary>
    /// Reads the controller value as T and stores it as T1 after passing it through the converter.
    /// </summary>
    public class PviPropertyEx<T, T1> : PviProperty<T1>
    {
        #region Fields

        /// <summary>
        /// The converter.
        /// </summary>
        protected Converter<T, T1> Converter;

        #endregion Fields

        #region Public Methods and Operators

        /// <summary>
        /// The change converter.
        /// </summary>
        /// <param name="converter">
        /// The converter.
        /// </param>
        public void ChangeConverter(Converter<T, T1> converter)
        {
            // Later reads use the new converter; the value already stored stays as it is.
            this.Converter = converter;
        }

        #endregion Public Methods and Operators

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PviPropertyEx{T,T1}"/> class.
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
        public PviPropertyEx(string pviPropertyName, T1 value, Variable variable, Converter<T, T1> converter)
            : base(pviPropertyName, value, variable)
        {
            // A null converter makes ReadValue throw unless a subclass overrides ReadValue without
            // calling it.
            this.Converter = converter;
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
            // The converter also receives default(T) when nothing could be read, so it must accept
            // that input.
            var tmp = PviReadVariables.ReadValueAs<T>(this.PviPropertyName, this.Variable);
            // The converted value, not the raw one, decides whether Modified is set.
            Property.Value = this.Converter(tmp);
            bool mod = Modified;
            Modified = false;
            return mod;
        }

        #endregion Public Methods and Operators
    }

}
