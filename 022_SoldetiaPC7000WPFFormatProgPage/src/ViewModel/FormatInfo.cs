/*
 * Describes one paper format with its length, width, cut sizes, counts, correction values,
 * leftover count, description and a printer flag, and ties that record to a file on disk.
 * FormatInfoFile gives the stored file its name and type tag, and FormatInfoFileHandler places it
 * under an application folder. Every property setter raises a change notification so bound views
 * refresh. Formats sort by length and then by width, and Clone gives an independent copy that can
 * be edited without touching the original.
 */
using System;

using GalaSoft.MvvmLight;


using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Properties;

namespace Soldetia.PC7000.WPF.FormatProgPage.ViewModel
{
    public class FormatInfoFileHandler : FileHandler<FormatInfoFile, FormatInfo>
    {
        public FormatInfoFileHandler()
        {
            // The folder path joins the configured manufacturer, the localized "AppName" phrase
            // and the resource path with backslashes, so parts A, B and C give "A\B\C".
            ApplicationFolderName = $"{ConfigHelper.Instance.Manufacturer}\\{Phrase2String.GetString("AppName")}\\{Resource.FormatProgPath}";
        }
    }

    public class FormatInfoFile : FileBase<FormatInfo>
    {
        public FormatInfoFile()
        {
            // These two values name the stored file and tag its type, so every format record is
            // saved as one file called Formatinfo.fmt inside the handler's folder.
            FileName = "Formatinfo.fmt";
            FileType = "FormatInfoFile";
        }
    }

    public class FormatInfo : ObservableObject, IComparable, ICloneable, IFileBase
    {
        /// <summary>
        /// Length and width start at zero. The two count values start at 1 through their field
        /// initializers, and every other number starts at 0.
        /// </summary>
        public FormatInfo()
        {
            Length = 0;
            Width = 0;
        }

        public FormatInfo(double length, double width)
        {
            Length = length;
            Width = width;
        }

        /// <summary>
        /// CallerMemberName fills in the name of the calling setter, so each property raises a
        /// notification under its own name without passing a string.
        /// </summary>
        [NotifyPropertyChangedInvocatorAttribute]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = default(string))
        {
            RaisePropertyChanged(propertyName);
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set
            {
                // Each setter returns early when the value is unchanged, so bindings are not
                // refreshed for no-op writes. Strings compare by value here, and the double
                // setters use Equals, which treats NaN as equal to NaN, so writing NaN twice
                // notifies only once.
                if (_description == value)
                {
                    return;
                }

                _description = value;
                OnPropertyChanged();
            }
        }

        private double _length;
        public double Length
        {
            get { return _length; }
            set
            {
                if (_length.Equals(value))
                {
                    return;
                }

                _length = value;
                OnPropertyChanged();
            }
        }

        private double _width;
        public double Width
        {
            get { return _width; }
            set
            {
                if (_width.Equals(value))
                {
                    return;
                }

                _width = value;
                OnPropertyChanged();
            }
        }

        private double _cutLength;
        public double CutLength
        {
            get { return _cutLength; }
            set
            {
                if (_cutLength.Equals(value))
                {
                    return;
                }

                _cutLength = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This field backs CutWidth despite its different spelling.
        /// </summary>
        private double _curWidth;
        public double CutWidth
        {
            get { return _curWidth; }
            set
            {
                if (_curWidth.Equals(value))
                {
                    return;
                }

                _curWidth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Both count values default to 1 while the correction counts default to 0, so a fresh
        /// format counts one piece in each direction.
        /// </summary>
        private int _lengthCountValue = 1;
        public int LengthCountValue
        {
            get { return _lengthCountValue; }
            set
            {
                if (_lengthCountValue.Equals(value))
                {
                    return;
                }

                _lengthCountValue = value;
                OnPropertyChanged();
            }
        }

        private int _widthCountValue = 1;
        public int WidthCountValue
        {
            get { return _widthCountValue; }
            set
            {
                if (_widthCountValue.Equals(value))
                {
                    return;
                }

                _widthCountValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The correction values and their counts start at zero, so a fresh format applies no
        /// correction until they are set.
        /// </summary>
        private double _lengthCorrectValue;
        public double LengthCorrectValue
        {
            get { return _lengthCorrectValue; }
            set
            {
                if (_lengthCorrectValue.Equals(value))
                {
                    return;
                }

                _lengthCorrectValue = value;
                OnPropertyChanged();
            }
        }

        private double _widthCorrectValue;
        public double WidthCorrectValue
        {
            get { return _widthCorrectValue; }
            set
            {
                if (_widthCorrectValue.Equals(value))
                {
                    return;
                }

                _widthCorrectValue = value;
                OnPropertyChanged();
            }
        }

        private int _lengthCorrectCountValue;
        public int LengthCorrectCountValue
        {
            get { return _lengthCorrectCountValue; }
            set
            {
                if (_lengthCorrectCountValue.Equals(value))
                {
                    return;
                }

                _lengthCorrectCountValue = value;
                OnPropertyChanged();
            }
        }

        private int _widthCorrectCountValue;
        public int WidthCorrectCountValue
        {
            get { return _widthCorrectCountValue; }
            set
            {
                if (_widthCorrectCountValue.Equals(value))
                {
                    return;
                }

                _widthCorrectCountValue = value;
                OnPropertyChanged();
            }
        }

        private double _formatLengthCorrectValue;
        public double FormatLengthCorrectValue
        {
            get { return _formatLengthCorrectValue; }
            set
            {
                if (_formatLengthCorrectValue.Equals(value))
                {
                    return;
                }

                _formatLengthCorrectValue = value;
                OnPropertyChanged();
            }
        }

        private double _formatWidthCorrectValue;
        public double FormatWidthCorrectValue
        {
            get { return _formatWidthCorrectValue; }
            set
            {
                if (_formatWidthCorrectValue.Equals(value))
                {
                    return;
                }

                _formatWidthCorrectValue = value;
                OnPropertyChanged();
            }
        }

        private int _count;
        public int Count
        {
            get { return _count; }
            set
            {
                if (_count.Equals(value))
                {
                    return;
                }

                _count = value;
                OnPropertyChanged();
            }
        }

        private int _leftOver;
        public int LeftOver
        {
            get { return _leftOver; }
            set
            {
                if (_leftOver.Equals(value))
                {
                    return;
                }

                _leftOver = value;
                OnPropertyChanged();
            }
        }


        private bool _printer;
        public bool Printer
        {
            get { return _printer; }
            set
            {
                // Unlike the other setters, Printer has no equality check, so every assignment
                // raises a notification even when the flag keeps its value.
                _printer = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A null argument returns 1, so any format sorts after null. An argument of any other type
        /// throws ArgumentException. For example, 100 x 50 against 100 x 70 has equal lengths, so
        /// the width comparison decides and returns a negative value, placing 100 x 50 first.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (null == obj)
            {
                return 1;
            }

            if (obj is FormatInfo format)
            {
                // Length is compared first. Width decides the order only when the lengths are
                // equal.
                int lengthResult = Length.CompareTo(format.Length);
                return lengthResult != 0 ? lengthResult : Width.CompareTo(format.Width);
            }
            else
            {
                throw new ArgumentException("Object is not a FormatInfo");
            }
        }

        /// <summary>
        /// MemberwiseClone copies every field, and all fields here are numbers, booleans or an
        /// immutable string, so property changes on the copy do not reach the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// This is a typed wrapper over Clone so callers get a FormatInfo without casting. The as
        /// cast cannot yield null here, since Clone always returns a FormatInfo.
        /// </summary>
        public FormatInfo CloneObject()
        {
            return Clone() as FormatInfo;
        }

        public void SetDefault()
        {
        }
    }
}
