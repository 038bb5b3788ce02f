/*
 * Defines Material: a material-group name, five pressure values, an Enable flag and a table of
 * Data rows, all change-notifying. Find assumes the rows are in ascending MaterialHeight order. It
 * returns the exact row, a boundary row, or an interpolated new row for a height that lies between
 * two entries. AddValues and AddDefaultValues append rows without reordering them, so Sort has to
 * run after appends before Find gives correct results.
 */
using GalaSoft.MvvmLight;

namespace Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel
{
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    using Shared.Common.Extensions;

    public class Material : ObservableObject
    {
        private string _materialGroup;
        private double _pressureClamp;
        private double _pressureBar;
        private double _pressurePress;
        private double _pressureAlign1;
        private double _pressureAlign2;
        private bool _enable;

        private ObservableCollection<Data> _datas = new ObservableCollection<Data>();

        /// <summary>
        /// A new material has an empty name, Enable true, zero pressures and no rows.
        /// </summary>
        public Material()
        {
            MaterialGroup = "";
            Enable = true;
        }

        /// <summary>
        /// Copies the scalar values and clones every row with Data's copy constructor, so edits to
        /// the copy's rows leave m untouched. Each clone is a plain Data.
        /// </summary>
        public Material(Material m)
        {
            MaterialGroup=m.MaterialGroup;
            PressureClamp=m.PressureClamp;
            PressureBar=m.PressureBar;
            PressurePress=m.PressurePress;
            PressureAlign1=m.PressureAlign1;
            PressureAlign2=m.PressureAlign2;
            Enable = m.Enable;

            foreach (Data data in m.Datas)
            {
                _datas.Add(new Data(data));
            }

        }

        public string MaterialGroup
        {
            get => _materialGroup;
            set => Set(() => MaterialGroup, ref _materialGroup, value);
        }

        public double PressureClamp
        {
            get => _pressureClamp; 
            set => Set(() => PressureClamp, ref _pressureClamp, value);
        }

        public double PressureBar
        {
            get => _pressureBar; 
            set => Set(() => PressureBar, ref _pressureBar, value);
        }

        public double PressurePress
        {
            get => _pressurePress;
            set => Set(() => PressurePress, ref _pressurePress, value);
        }

        public double PressureAlign1
        {
            get =>_pressureAlign1;
            set => Set(() => PressureAlign1, ref _pressureAlign1, value);
        }

        public double PressureAlign2
        {
            get => _pressureAlign2;
            set => Set(() => PressureAlign2, ref _pressureAlign2, value);
        }

        public bool Enable
        {
            get => _enable;
            set => Set(() => Enable, ref _enable, value);
        }

        /// <summary>
        /// Replacing Datas swaps the whole list and raises PropertyChanged for Datas. Edits inside
        /// individual rows do not reach this Material's PropertyChanged.
        /// </summary>
        [XmlArray("Datas")]
        [XmlArrayItem("Data", typeof(Data))]
        public ObservableCollection<Data> Datas
        {
            get => _datas;
            set => Set(() => Datas, ref _datas, value);
        }

        public void Sort()
        {
            _datas.Sort((a, b) => a.CompareTo(b.MaterialHeight));
        }

        /// <summary>
        /// Walks the rows in order and stops at the first row whose height is equal to or greater
        /// than height. Example with rows at 10 and 20: height 10 returns the stored row at 10
        /// itself, not a copy. Height 5 returns the row at 10, because nothing lies below it.
        /// Height 15 gives factor (15 − 10) / (20 − 10) = 0.5 and a new interpolated row. Height 25
        /// passes every row and returns the row at 20.
        /// </summary>
        public Data Find(double height)
        {
            // Fallback result: a default Data when the table is empty, otherwise the last row once
            // the loop ends.
            var prev = new Data();

            for (int i = 0; i < _datas.Count; i++)
            {
                var data = _datas[i];

                // Matches only exactly equal doubles; any other height goes on to the comparison
                // below.
                if (height.Equals(data.MaterialHeight))
                {
                    return data;
                }

                if (height < data.MaterialHeight)
                {
                    // The first row has no lower neighbour to combine with, so it is returned as
                    // is.
                    if (i == 0)
                    {
                        return data;
                    }

                    // Gives the relative position of height between the lower and upper neighbour.
                    // With ascending, distinct heights it lies strictly between 0 and 1, because
                    // equal or lower heights already returned earlier.
                    var factor = (height - _datas[i - 1].MaterialHeight) /
                                 (data.MaterialHeight - _datas[i - 1].MaterialHeight);
                    return data.Interpolation(_datas[i - 1], factor);
                }

                prev = data;
            }

            return prev;
        }

        /// <summary>
        /// Appends at the end whatever the height, and StepCut stays at Data's default of 1. Run
        /// Sort before relying on Find.
        /// </summary>
        public void AddValues(double materialHeight, double sawBladeOverhang = 0.0, double sawCarriageSpeed = 0.0, double sawBladeSpeed = 0.0, double scoringSpeed = 0.0, bool f1 = false, bool f2 = false, bool f3 = false)
        {
            _datas.Add(new Data(materialHeight, sawBladeOverhang, sawCarriageSpeed, sawBladeSpeed, scoringSpeed, f1, f2, f3));
        }

        /// <summary>
        /// Appends a row with Data's defaults, at height 0.
        /// </summary>
        public void AddDefaultValues()
        {
            _datas.Add(new Data());
        }
    }
}
