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
    /// The pvi property.
    /// </summary>
    public class PviProperty<T> : IPviProperty
    {
        #region Fields

        /// <summary>
        /// The variable.
        /// </summary>
        protected readonly Variable Variable;

        /// <summary>
        /// The pvi property name.
        /// </summary>
        protected readonly string PviPropertyName;
        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PviProperty{T}"/> class.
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
        public PviProperty(string pviPropertyName, T value, Variable variable)
        {
            // The wrapped property starts at the given value, so a read that fails and yields the
            // default of T still counts as a change against it.
            this.Property = new Property<T>(value);
            PviPropertyName = pviPropertyName;
            this.Variable = variable;
        }
        #endregion Constructors and Destructors

        #region Public Properties
        /// <summary>
        /// Settable, so callers can swap the tracked property; ReadValue always writes through
        /// whatever instance is current.
        /// </summary>
        public Property<T> Property { get; set; }

        /// <summary>
        /// Forwards to the wrapped property, which is where change tracking is kept.
        /// </summary>
        public bool Modified 
        {
            get { return Property.Modified; }
            set { Property.Modified = value; }
        }
        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Untyped access for callers that handle properties of mixed T through IPviProperty.
        /// </summary>
        public object Val
        {
            get { return Property.Val; }
            set { Property.Val = value; }
        }        

        /// <summary>
        /// The read value.
        /// </summary>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        public virtual bool ReadValue()
        {
            // When the variable is disconnected or the member is missing, this is default(T), and
            // that default is stored like any real value.
            T tmp = PviReadVariables.ReadValueAs<T>(this.PviPropertyName, this.Variable);
            Property.Value = tmp;
            // Capture the flag before clearing it, so each change is reported by exactly one
            // ReadValue call.
            bool mod = Modified;
            Modified = false;
            return mod;
        }

        public Type GetPropertyType()
        {
            return typeof(T);
        }

        public string GetPropertyName()
        {
            return PviPropertyName;
        }

        #endregion Public Methods and Operators
    }
}
