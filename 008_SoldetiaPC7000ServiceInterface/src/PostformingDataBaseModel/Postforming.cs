/*
 * Defines one change-notifying record of the postforming database: Description, Profil,
 * SawCarriageSpeed, PopupMeasure, Stack and Enable. Each setter uses MvvmLight's Set, which raises
 * PropertyChanged only when the value differs; Postformings listens to those events to report
 * edits. CompareTo orders records by Description, and ToCollection wraps a record in a one-element
 * collection.
 */
using GalaSoft.MvvmLight;

namespace Soldetia.PC7000.Service.Interface.PostformingDataBaseModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    using Shared.Common;
    using Shared.Common.Extensions;

    public class Postforming: ObservableObject, IComparable<string>
    {
        private string _description;
        private string _profil;
        private double _sawCarriageSpeed;
        private double _popupMeasure;
        private int _stack;
        private bool _enable;

        public Postforming()
        {
            Description = "";
            Enable = true;
        }

        /// <summary>
        /// Writes only these two fields directly, so no events fire, Description stays null and
        /// Enable stays false, unlike the parameterless constructor.
        /// </summary>
        public Postforming(double sawCarriageSpeed, double popupMeasure)
        {
            _sawCarriageSpeed = sawCarriageSpeed;
            _popupMeasure = popupMeasure;
        }

        /// <summary>
        /// Copies all six values through the setters into a new object; event handlers attached to
        /// m are not carried over.
        /// </summary>
        public Postforming(Postforming m)
        {
            Description=m.Description;
            Profil=m.Profil;
            SawCarriageSpeed=m.SawCarriageSpeed;
            PopupMeasure=m.PopupMeasure;
            Stack=m.Stack;
            Enable = m.Enable;
        }

        public string Description
        {
            get => _description;
            set => Set(() => Description, ref _description, value);
        }

        public string Profil
        {
            get => _profil;
            set => Set(() => Profil, ref _profil, value);
        }

        public double SawCarriageSpeed
        {
            get => _sawCarriageSpeed;
            set => Set(() => SawCarriageSpeed, ref _sawCarriageSpeed, value);
        }

        public double PopupMeasure
        {
            get => _popupMeasure;
            set => Set(() => PopupMeasure, ref _popupMeasure, value);
        }

        public int Stack
        {
            get => _stack;
            set => Set(() => Stack, ref _stack, value);
        }

        public bool Enable
        {
            get => _enable;
            set => Set(() => Enable, ref _enable, value);
        }

        /// <summary>
        /// Compares Description with a plain string ordinally and case-sensitively; a null
        /// Description sorts before any non-null string.
        /// </summary>
        public int CompareTo(string other)
        {
            return String.Compare(Description, other, StringComparison.Ordinal);
        }

        /// <summary>
        /// Left out of XML serialization; every read builds a new collection that contains only
        /// this object.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<Postforming> ToCollection => new ObservableCollection<Postforming>() { this };
    }
}
