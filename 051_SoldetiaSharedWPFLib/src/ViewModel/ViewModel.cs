/*
 * Generic view model that holds a data model and copies values between that model and itself by
 * reflection. Update pairs each public property of the model with a view model property of the
 * same name and exactly the same type, then copies in the chosen direction. Properties without
 * such a match are skipped.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    public class ViewModel<TDataModel> : BaseViewModel
    {
        public ViewModel(TDataModel dataModel)
        {
            // DataModel is set only here. The Update methods take their model as a parameter and
            // never read DataModel.
            DataModel = dataModel;
        }

        [Browsable(false)]
        public TDataModel DataModel { get; private set; }

        public void UpdateFromModel(TDataModel model)
        {
            Update(model, MVVMDirection.FROM);
        }

        public void UpdateToModel(TDataModel model)
        {
            Update(model, MVVMDirection.TO);
        }

        public void Update(TDataModel model, MVVMDirection direction)
        {
            // Runtime types are used on both sides, so inherited view model properties such as
            // Title, MeasureUnit or CleanUp are copied too whenever the model has a same-named
            // property of that type. For example, an int Count on both sides is copied, but int on
            // one side and double on the other is not.
            var mProperties = model.GetType().GetProperties();
            foreach (var property in mProperties)
            {
                var vProperty = GetType().GetProperty(property.Name);
                if (vProperty != null)
                    if (vProperty.PropertyType == property.PropertyType)
                    {
                        if (direction == MVVMDirection.FROM)
                            vProperty.SetValue(this, property.GetValue(model));
                        else
                            property.SetValue(model, vProperty.GetValue(this));
                    }
            }
        }

        /// <summary>
        /// FROM copies the model into the view model, and TO copies the view model into the model.
        /// </summary>
        public enum MVVMDirection
        {
            FROM,
            TO
        }
    }
}
