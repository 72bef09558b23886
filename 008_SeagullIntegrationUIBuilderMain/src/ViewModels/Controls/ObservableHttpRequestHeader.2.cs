/*
 * Presents one HTTP request header as an editable key/value pair over a shared string dictionary.
 * Changing the key to another header type saves the current value in a per-type slot. It then
 * writes the new type's saved value, or its default on the first visit, into the dictionary before
 * the base class takes the new key. ConnectionItems and ContentTypeItems are filled lazily with
 * the user strings of their enums, plus any custom value already stored for that header.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
  public class ObservableHttpRequestHeader : ObservableStringPair
  {
    public ObservableHttpRequestHeader(Dictionary<string, string> dictSource, string dictKey)
      : base(dictSource, dictKey)
    {
      Initialization();
    }

    public ObservableHttpRequestHeader()
    {
      Initialization();
    }

    private void Initialization()
    {
      // A value equal to the generic string-pair default is cleared, so the header starts with an
      // empty value.
      if (_dictionaryValue == Resources.DefaultStringPairValue)
        _dictionaryValue = "";

      // One slot per HttpRequestHeaderType value, indexed by the value cast to int, so the enum
      // values must run from zero without gaps; null means no value has been saved for that type.
      _oldValues = new string[Enum.GetValues(typeof(HttpRequestHeaderType)).Length];
      for (var i = 0; i < _oldValues.Length; i++)
      {
        _oldValues[i] = null;
      }
    }

    private string[] _oldValues;

    private ObservableCollection<ObservableString> _connectionItems;
    private ObservableCollection<ObservableString> _contentTypeItems;

    public override string DictionaryKey
    {
      get { return base.DictionaryKey; }
      set
      {
        if (string.IsNullOrWhiteSpace(value))
          return;

        if (_dictionaryKey == value) //no changes
          return;

        //transfer old key value
        var type = HttpRequestHeaderTypeExtension.StringToHttpRequestHeaderType(DictionaryKey);
        BackupHttpRequestHeaderTypeValues(type);
        var newType = HttpRequestHeaderTypeExtension.StringToHttpRequestHeaderType(value);
        UpdateHttpRequestHeaderTypeValues(newType);

        base.DictionaryKey = value;
        NotifyOfPropertyChange(() => DictionaryValue);
      }
    }

    public ObservableCollection<ObservableString> ConnectionItems
    {
      get
      {
        if (_connectionItems == null)
        {
          _connectionItems = new ObservableCollection<ObservableString>();
          PopulateObservableStringCollection<HttpRequestHeaderConnectionType>(_connectionItems, _dictionarySource, HttpRequestHeaderTypeExtension.GetHeaderName(HttpRequestHeaderType.Connection));
        }
        return _connectionItems;
      }
      set { _connectionItems = value; }
    }

    public ObservableCollection<ObservableString> ContentTypeItems
    {
      get
      {
        if (_contentTypeItems == null)
        {
          _contentTypeItems = new ObservableCollection<ObservableString>();
          PopulateObservableStringCollection<HttpContentType>(_contentTypeItems, _dictionarySource, HttpRequestHeaderTypeExtension.GetHeaderName(HttpRequestHeaderType.ContentType));
        }
        return _contentTypeItems;
      }
      set { _contentTypeItems = value; }
    }

    private void PopulateObservableStringCollection<TEnum>(ObservableCollection<ObservableString> target, Dictionary<string, string> dictSource, string sourceKey) where TEnum : struct, IConvertible
    {
      if (!typeof(TEnum).IsEnum)
        return;

      var enumValues = Enum.GetValues(typeof(TEnum)).Cast<TEnum>();
      foreach (var item in enumValues)
      {
        target.Add(new ObservableString((item as Enum).ToUserString()));
      }

      if (dictSource.ContainsKey(sourceKey))
      {
        // A stored value that matches no enum string is appended, so a custom header value stays
        // selectable.
        if (!enumValues.Any(t => ((t as Enum).ToUserString() == dictSource[sourceKey])))
          target.Add(new ObservableString(dictSource[sourceKey]));
      }
    }

    private void BackupHttpRequestHeaderTypeValues(HttpRequestHeaderType? oldType)
    {
      if (oldType != null)
      {
        _oldValues[(int)oldType.Value] = _dictionaryValue;
      }
    }

    private void UpdateHttpRequestHeaderTypeValues(HttpRequestHeaderType? newType)
    {
      if (newType != null)
      {
        // Written under _dictionaryKey while it still holds the old key, because
        // base.DictionaryKey is assigned only after this call.
        _dictionarySource[_dictionaryKey] = (_oldValues[(int)newType.Value] == null ?
          HttpRequestHeaderTypeExtension.GetDefaultValue(newType.Value) :
          _oldValues[(int)newType.Value]);
      }
    }
  }
}
