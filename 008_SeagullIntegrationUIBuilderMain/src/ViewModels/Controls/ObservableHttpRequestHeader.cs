using System;
using System.Linq;
using BarTender.Services.Integrations.Actions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// Header pair that keeps the value entered for each known header type, so switching the key
    /// away and back restores it.
    /// </summary>
    public class ObservableHttpRequestHeader : ObservableStringPair
    {
        public ObservableHttpRequestHeader(Dictionary<string, string> dictSource, string dictKey)
            : base(dictSource, dictKey)
        {
            // Initialization
            Initialization();
        }

        public ObservableHttpRequestHeader() : 
            base() { Initialization();}

        /// <summary>
        /// Gets or sets the dictionary key.
        /// </summary>
        public override string DictionaryKey
        {
            get { return base.DictionaryKey; }
            set
            {
                // Same guard as the base, repeated so the backup and swap run only for real key
                // changes.
                if (string.IsNullOrWhiteSpace(value) || _dictionaryKey == value)
                {
                    return;
                }
                
                // Backup manual input values.
                var oldType = HttpRequestHeaderTypeExtension.StringToHttpRequestHeaderType(DictionaryKey);
                // Must run before the base setter. It saves the cached value, which is the one
                // last read or written.
                BackupHttpRequestHeaderTypeValues(oldType);

                var newType = HttpRequestHeaderTypeExtension.StringToHttpRequestHeaderType(value);
                // The new type's value is written under the old key; the base setter's rename then
                // moves it to the new key. Unknown header names leave the value as it is.
                UpdateHttpRequestHeaderTypeValues(newType);

                //Calling base-class refreshes property within control as well
                base.DictionaryKey = value;

                // The base setter announces only DictionaryKey, but the swap also changed the
                // value.
                NotifyOfPropertyChange(() => DictionaryValue);
            }
        }

        private ObservableCollection<ObservableString> _connectionItems;
        public ObservableCollection<ObservableString> ConnectionItems
        {
            get 
            {
                // Built once, on first read; later dictionary edits show only if the collection is
                // replaced through the setter.
                if (_connectionItems == null)
                {
                    _connectionItems = new ObservableCollection<ObservableString>();

                    // Always reads the Connection header's stored value, whatever this pair's own
                    // key is.
                    PopulateObservableStringCollection<HttpRequestHeaderConnectionType>(
                        _connectionItems,
                        _dictionarySource,
                        HttpRequestHeaderTypeExtension.GetHeaderName(HttpRequestHeaderType.Connection));
                }
                return _connectionItems;
            }
            set  { _connectionItems = value; }
        }

        private ObservableCollection<ObservableString> _contentTypeItems;
        public ObservableCollection<ObservableString> ContentTypeItems
        {
            get 
            {
                if (_contentTypeItems == null)
                {
                    _contentTypeItems = new ObservableCollection<ObservableString>();

                    PopulateObservableStringCollection<HttpContentType>(
                        _contentTypeItems,
                        _dictionarySource,
                        HttpRequestHeaderTypeExtension.GetHeaderName(HttpRequestHeaderType.ContentType));
                }
                return _contentTypeItems;
            }
            set { _contentTypeItems = value; }
        }

        /// <summary>
        /// Populate a <see cref="ObservableCollection"/> with the values of an enum, and add the value stored in a
        /// <see cref="Dictionary"/> under <paramref name="sourceKey"/> when it is not among them.
        /// </summary>
        /// <typeparam name="TEnum">The structure to populate the collection.</typeparam>
        /// <param name="target">The <see cref="ObservableCollection"/> to be populated.</param>
        /// <param name="dictSource">The <see cref="Dictionary"/> to find expected value.</param>
        /// <param name="sourceKey">The key in the dictionary.</param>
        private void PopulateObservableStringCollection<TEnum>(
            ObservableCollection<ObservableString> target,
            Dictionary<string, string> dictSource,
            string sourceKey)
            where TEnum : struct, IConvertible
        {
            // Test whether the generic type is the Enum
            if (!(typeof(TEnum).IsEnum))
            {
                return;
            }
            
            // Gets the values of the generic type
            var values = Enum.GetValues(typeof(TEnum)).Cast<TEnum>();
            foreach (var value in values)
            {
                target.Add(new ObservableString((value as Enum).ToUserString()));
            }

            // Seek a correct value for sourceKey
            // The Connection sourceKey could be invalid
            if (dictSource.ContainsKey(sourceKey) && !values.Any(t => ((t as Enum).ToUserString() == dictSource[sourceKey])))
            {
                target.Add(new ObservableString(dictSource[sourceKey]));
            }
        }
        /// <summary>
        /// Modify <see cref="_oldValues"/> from an <code>oldType</code>.
        /// </summary>
        /// <param name="oldType">The parameter determines an entry of <see cref="_oldValues"/> to change.</param>
        private void BackupHttpRequestHeaderTypeValues(HttpRequestHeaderType? oldType)
        {
            if (oldType.HasValue)
            {
                // The index is the enum's integer value, so HttpRequestHeaderType values must run
                // from 0 to count-1; the array is sized by that count.
                _oldValues[(int)oldType] = _dictionaryValue;
            }
        }

        /// <summary>
        /// Update value for a dictionary from an <code>newType</code>.
        /// </summary>
        /// <param name="newType">The parameter is the trigger for updating value.</param>
        private void UpdateHttpRequestHeaderTypeValues(HttpRequestHeaderType? newType)
        {
            if (newType.HasValue)
            {
                // A null slot means no value was entered for that type, so the type's default is
                // used; an empty string entered earlier is kept.
                _dictionarySource[_dictionaryKey] = _oldValues[(int)newType] == null ? HttpRequestHeaderTypeExtension.GetDefaultValue(newType.Value) : _oldValues[(int)newType];
            }
        }

        /// <summary>
        /// Initialize <see cref="ObservableStringPair"/>.
        /// </summary>
        private void Initialization()
        {
            // Only the resource placeholder is cleared, so a new header starts blank while a real
            // stored value stays.
            if (_dictionaryValue == Properties.Resources.DefaultStringPairValue)
            {
                _dictionaryValue = "";
            }

            // One slot per header type, all starting null.
            _oldValues = new string[Enum.GetValues(typeof(HttpRequestHeaderType)).Length];
            for (int i = 0; i < _oldValues.Length; i++)
            {
                _oldValues[i] = null;
            }
        }

        private string[] _oldValues = null;
    }
}
