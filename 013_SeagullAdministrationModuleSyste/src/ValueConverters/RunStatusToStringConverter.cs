/*
 * Maps RunStatus values to localized display strings and back. The three strings are read from
 * resources once per converter instance. ConvertBack compares against those same cached strings by
 * exact equality, so any string Convert produces converts back to its original status.
 */
using System;
using System.Globalization;
using Seagull.Administration.Module.SystemDb.Models;
using Seagull.Administration.Module.SystemDb.Properties;
using Seagull.Wpf.ValueConverters;

namespace Seagull.Administration.Module.SystemDb.ValueConverters
{
    public class RunStatusToStringConverter : ValueConverterBase
    {
        private readonly string _statusSuccess = Resources.RunStatus_Success;
        private readonly string _statusFailure = Resources.RunStatus_Failure;
        private readonly string _statusInProgress = Resources.RunStatus_InProgress;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or a status outside the three handled cases, yields this empty string
            // rather than throwing.
            string result = string.Empty;
            if (value == null)
            {
                return result;
            }
            // This is an unboxing cast, so a value of any other boxed type throws
            // InvalidCastException here.
            var runStatus = (RunStatus) value;
            switch (runStatus)
            {
                case RunStatus.Success:
                    result = _statusSuccess;
                    break;
                case RunStatus.Failure:
                    result = _statusFailure;
                    break;
                case RunStatus.InProgress:
                    result = _statusInProgress;
                    break;
            }
            return result;
        }

        public override object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Failure is the fallback: a non-string value, or text matching none of the three
            // resource strings, converts back to Failure.
            var result = RunStatus.Failure;
            var state = value as string;
            if (state != null)
            {
                if (state == _statusSuccess)
                {
                    result = RunStatus.Success;
                }
                else if (state == _statusFailure)
                {
                    result = RunStatus.Failure;
                }
                else if (state == _statusInProgress)
                {
                    result = RunStatus.InProgress;
                }
            }

            return result;
        }
    }
}
