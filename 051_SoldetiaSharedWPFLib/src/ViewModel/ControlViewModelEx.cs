/*
 * Keeps two linked values of different types in step: setting Value converts it into Value2 with
 * the back converter, and setting Value2 converts it into Value with the converter. Each setter
 * also pushes its new value into an optional PropertyBase. Guard flags stop the round trip from
 * bouncing back into the setter that started it. The second constructor leaves converters and
 * properties null, so the two values are then independent.
 */
using System;
using Soldetia.Shared.Common;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    public class ControlViewModelEx<T, T1> : ControlViewModel<T>
        where T : IComparable<T>
        where T1 : IComparable<T1>
    {
        private readonly Converter<T1, T> _converter;
        private readonly Converter<T, T1> _backConverter;
        private readonly PropertyBase<T> _property;
        private readonly PropertyBase<T1> _property2;
        private T1 _value2;
        /// <summary>
        /// Cleared while Value is writing Value2, so the converted echo that Value2 sends back into
        /// Value is dropped.
        /// </summary>
        private bool _updateValue=true;
        private bool _updateValue2=true;
        private bool _updateConverterValue=true;
        private bool _updateBackConverterValue=true;

        #region Constructor

        public ControlViewModelEx(string textPhrase, string tooltipPhrase,
            Converter<T1, T> converter, Converter<T, T1> backConverter,
            PropertyBase<T> property = null,
            PropertyBase<T1> property2 = null,
            bool phraseTextEnable = true):base(textPhrase, tooltipPhrase, phraseTextEnable)
        {
            _converter = converter;
            _backConverter = backConverter;
            _property = property;
            _property2 = property2;
        }

        public ControlViewModelEx(string textPhrase, 
            T value = default(T), 
            string tooltipPhrase = null, 
            bool phraseTextEnable=true) : base(textPhrase, value, tooltipPhrase, phraseTextEnable)
        {
        }

        #endregion

        #region Property: UpdateConverterValue

        /// <summary>
        /// Setting this false stops Value2 from updating Value and makes the link one-way;
        /// UpdateBackConverterValue does the same for the other direction.
        /// </summary>
        public bool UpdateConverterValue
        {
            get => _updateConverterValue;
            set => _updateConverterValue = value;
        }

        #endregion

        #region Property: Value2

        public T1 Value2
        {
            get => _value2;
            set
            {
                if (_value2 is object && _value2.Equals(value))
                    return;

                if (!_updateValue2) return;

                _value2 = value;

                OnPropertyChanged(nameof(Value2));

                if (_property2 != null)
                    _property2.Value = value;

                if (_converter != null && _updateConverterValue)
                {
                    _updateValue2 = false;
                    Value = _converter(_value2);
                    _updateValue2 = true;
                }
            }
        }

        #endregion

        #region Property: UpdateBackConverterValue

        public bool UpdateBackConverterValue
        {
            get => _updateBackConverterValue;
            set => _updateBackConverterValue = value;
        }

        #endregion

        #region Property: Value

        /// <summary>
        /// Hides the base Value with new, so code holding the object as ControlViewModel&lt;T&gt;
        /// reaches the base setter, which skips the property push and the conversion.
        /// </summary>
        public new T Value
        {
            get => _value;
            set
            {
                if (_value is object && _value.Equals(value))
                    return;

                if (!_updateValue) return;
                
                _value = value;

                OnPropertyChanged(nameof(Value));

                if (_property != null)
                    _property.Value = value;

                // Trace with Value set to 5: _value becomes 5, Value2 receives the back
                // conversion, Value2's setter converts back and calls Value, which returns early
                // because _updateValue is false, and then the flag is restored.
                if (_backConverter != null && _updateBackConverterValue)
                {
                    _updateValue = false;
                    Value2 = _backConverter(_value);
                    _updateValue = true;
                }
            }
        }

        #endregion
    }
}
