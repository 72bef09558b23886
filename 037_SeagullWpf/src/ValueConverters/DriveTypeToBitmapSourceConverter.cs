/*
 * Maps a SeagullDriveType value to the BitmapSource held in the matching property for a binding;
 * images come from the constructor or the property setters, and a missing image, an unlisted drive
 * type or unconvertible input yields DependencyProperty.UnsetValue instead of null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Seagull.Librarian;

namespace Seagull.Wpf.ValueConverters {

    [ValueConversion(typeof(SeagullDriveType), typeof(BitmapSource))]
    public class DriveTypeToBitmapSourceConverter : ValueConverterBase {
        /// <summary>
        /// Lets the converter be created in XAML with images assigned through the properties.
        /// </summary>
        public DriveTypeToBitmapSourceConverter() {
        }

        /// <summary>
        /// Assigns each argument to the same-named property; any may be null, and that drive type
        /// then converts to UnsetValue.
        /// </summary>
        public DriveTypeToBitmapSourceConverter(
            BitmapSource fixedDisk
            , BitmapSource removableDisk
            , BitmapSource opticalDisk
            , BitmapSource networkDrive
            , BitmapSource ramDisk
            , BitmapSource noRootDirectory
            , BitmapSource librarian
            , BitmapSource unknownDriveType
            ) {
            this.FixedDisk = fixedDisk;
            this.RemovableDisk = removableDisk;
            this.OpticalDisk = opticalDisk;
            this.NetworkDrive = networkDrive;
            this.RamDisk = ramDisk;
            this.NoRootDirectory = noRootDirectory;
            this.Librarian = librarian;
            this.UnknownDriveType = unknownDriveType;
        }

        public BitmapSource FixedDisk { get; set; }
        public BitmapSource OpticalDisk { get; set; }
        public BitmapSource RemovableDisk { get; set; }
        public BitmapSource NetworkDrive { get; set; }
        public BitmapSource RamDisk { get; set; }
        public BitmapSource NoRootDirectory { get; set; }
        public BitmapSource UnknownDriveType { get; set; }
        public BitmapSource Librarian { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            try {
                // Unboxing throws when value is null or not a SeagullDriveType, and the catch
                // below turns that into UnsetValue.
                var driveType = (SeagullDriveType)value;
                switch (driveType) {
                    case SeagullDriveType.Fixed:
                        // UnsetValue rather than null lets the binding use its FallbackValue when
                        // no image is set for this type.
                        return this.FixedDisk ?? DependencyProperty.UnsetValue;
                    case SeagullDriveType.Removable:
                        return this.RemovableDisk ?? DependencyProperty.UnsetValue;
                    case SeagullDriveType.CDRom:
                        return this.OpticalDisk ?? DependencyProperty.UnsetValue;
                    case SeagullDriveType.Network:
                        return this.NetworkDrive ?? DependencyProperty.UnsetValue;
                    case SeagullDriveType.Ram:
                        return this.RamDisk ?? DependencyProperty.UnsetValue;
                    case SeagullDriveType.NoRootDirectory:
                        return this.NoRootDirectory ?? DependencyProperty.UnsetValue;
                    case SeagullDriveType.UnknownType:
                        return this.UnknownDriveType ?? DependencyProperty.UnsetValue;
                    case SeagullDriveType.Librarian:
                        return this.Librarian ?? DependencyProperty.UnsetValue;
                    default:
                        // Reached for enum values with no case here, including numbers that name
                        // no member.
                        return DependencyProperty.UnsetValue;
                }
            }
            catch {
                return DependencyProperty.UnsetValue;
            }
        }
    }
}
