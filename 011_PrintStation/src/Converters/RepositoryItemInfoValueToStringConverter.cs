using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Seagull.Framework.Utility;
using Repo = Seagull.Repository;
using PrintStation.Properties;

namespace PrintStation.Converters
{
    /// <summary>
    /// Value converter for converting RepositoryItemInfo value to string
    /// </summary>
    public class RepositoryItemInfoValueToStringConverter : IMultiValueConverter
    {
        #region Public methods
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="values">The item info and the name of the property to convert.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] must be the item info and values[1] the property name. Any other count, a
            // null or empty name, or a non-RepositoryItemInfo item gives an empty string.
            if(values.Length == 2)
            {
                Repo.RepositoryItemInfo item = values[0] as Repo.RepositoryItemInfo;
                string propertyName = values[1] as string;
                if (!string.IsNullOrEmpty(propertyName) && item != null)
                {
                    // "Length" is formatted only for files. For other items it falls through to
                    // the Custom lookup below.
                    if (propertyName.Equals("Length") && item is Repo.RepositoryFileInfo)
                    {
                        FileSizeFormatProvider formatProvider = new FileSizeFormatProvider();
                        formatProvider.ByteSuffix = Resources.FileSize_Bytes_Suffix;

                        return string.Format(formatProvider, "{0:fs}", (item as Repo.RepositoryFileInfo).Length);
                    }
                    else if (propertyName.Equals("Location"))
                    {
                        Repo.RepositoryFileInfo repoFileInfo = item as Repo.RepositoryFileInfo;
                        // Local files report their local directory. Everything else derives the
                        // directory from FullName.
                        if (repoFileInfo != null && repoFileInfo.Local.Supported)
                        {
                            return repoFileInfo.Local.DirectoryName;
                        }
                        
                        return Repo.Path.GetDirectory(item.FullName);
                    }
                    else if (propertyName.Equals("CreationTime"))
                    {
                        DateTime creationTime = new DateTime();
                        creationTime = item.CreationTime;
                        // A default DateTime means no creation time, and the result is an empty
                        // string.
                        if(creationTime != new DateTime())
                        {
                            return creationTime.ToString();
                        }
                    }
                    else if (propertyName.Equals("LastWriteTimeUtc"))
                    {
                        // This key returns item.LastWriteTime as a DateTime, not a string, so
                        // formatting is left to the binding.
                        return item.LastWriteTime;
                    }
                    else if (item.Custom.ContainsKey(propertyName))
                    {
                        // Any other name is read from the Custom properties. A missing key or a
                        // null value gives an empty string.
                        object customString = item.Custom.GetPropertyValue<object>(propertyName);

                        if (customString != null)
                        {
                            return customString.ToString();
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The converter is one-way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }   // End of RepositoryItemInfoValueToStringConverter   
}
