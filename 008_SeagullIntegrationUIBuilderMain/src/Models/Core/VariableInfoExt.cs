/*
 * Wraps a VariableInfo so a view can bind to its sample value as text. Both constructors subscribe
 * to the base SampleValueChangedEvent. Each time the sample changes, PropertyChanged is raised for
 * DisplayableSampleValue on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Caliburn.Micro;
using Seagull.Framework.Collections;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    // Result of previewing an action.
    public class VariableInfoExt : VariableInfo, INotifyPropertyChanged
    {
        public VariableInfoExt(VariableInfo variableInfo) : base(variableInfo)
        {
            SampleValueChangedEvent += (name, value) =>
            {
                NotifyOfPropertyChange(() => DisplayableSampleValue);
            };
        }

        public VariableInfoExt(string variableName, Type variableType,
                               object sampleValue) : base(variableName, variableType, sampleValue)
        {
            SampleValueChangedEvent += (name, value) =>
            {
                NotifyOfPropertyChange(() => DisplayableSampleValue);
            };
        }

        public string DisplayableSampleValue
        {
            // Formatted again from SampleValue on every read, so a change notification is all the
            // view needs to show the new text.
            get { return DynamicConcurrentDictionary.ConvertToMessageString(SampleValue); }
        }

        #region Implement interface INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyOfPropertyChange<T>(Expression<Func<T>> propertyLambda)
        {
            // Copying the handler before the null check keeps an unsubscribe on another thread
            // from nulling it between check and call. Execute.OnUIThread runs the raise on the UI
            // thread, whichever thread changed the sample.
            var handler = PropertyChanged;
            if (handler != null)
            {
                Execute.OnUIThread(() =>
                {
                    handler(this, new PropertyChangedEventArgs(Utility.GetPropertyName(propertyLambda)));
                });
            }
        }

        #endregion  Implement interface INotifyPropertyChanged
    }
}
