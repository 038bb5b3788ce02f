namespace Soldetia.PC7000.Driver.PviCommunication
{
    #region

    using System.Linq;
    using BR.AN.PviServices;
    using Soldetia.Shared.Common;

    #endregion

    /// <summary>
    /// Passes a null converter because ReadValue below compares and stores the bytes directly.
    /// </summary>
    public class PviByteArrayProperty : PviPropertyEx<byte[], byte[]>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PviByteArrayProperty"/> class.
        /// </summary>
        /// <param name="pviPropertyName">Name of the pvi property.</param>
        /// <param name="value">The value.</param>
        /// <param name="variable">The variable.</param>
        public PviByteArrayProperty(string pviPropertyName, byte[] value, Variable variable) : base(pviPropertyName, value, variable, null)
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
            // Starts as true, so a failed read or an empty stored value reports no change.
            var sameValue = true;
            var tmp = PviReadVariables.ReadValueAsArray(this.PviPropertyName, this.Variable);
            if (tmp != null)
            {
                // A null stored value is never replaced here, so a property built with null never
                // picks up data.
                if (Property.Value != null)
                {
                    // Compares content, because a new array is read every time and a reference
                    // check would always differ.
                    sameValue = Property.Value.SequenceEqual(tmp);
                    if (!sameValue)
                    {
                        // Only assigned on a real difference, so the stored array reference stays
                        // stable while the data does not change.
                        Property.Value = tmp;
                    }
                }
            }
            // Change is reported from the content comparison; the flag is cleared only to keep it
            // in step.
            Modified = false;
            return !sameValue;
        }

        #endregion Public Methods and Operators
    }
}
