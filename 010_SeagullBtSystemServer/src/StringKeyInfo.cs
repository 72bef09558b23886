using Seagull.BtSystem.Support;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// Represents simple structure hold id, text and key
  /// </summary>
  class StringKeyInfo
  {
    /// <summary>
    /// int.MinValue marks an unset id. Two items with unset ids still satisfy MatchId.
    /// </summary>
    private int m_id = int.MinValue;
    private string m_sText = string.Empty;
    private byte[] m_key = null;


    public int ID
    {
      get 
      {
        return m_id;
      }

      set
      {
        m_id = value;
      }
    }


    public string Text
    {
      get
      {
        return m_sText;
      }


      set
      {
        m_sText = value;
      }
    }


    public byte[] Key
    {
      get
      {
        return m_key;
      }


      set
      {
        m_key = value;
      }
    }
    

    /// <summary>
    /// Leaves Key null, so MatchKey then passes null to SHA1Key.KeysEqual.
    /// </summary>
    public StringKeyInfo()
    {
    }


    public StringKeyInfo(string sText)
    {
      m_sText = sText;
      // The key is derived from the text, so equal texts give matching keys without storing the
      // text for comparison.
      m_key = SHA1Key.GenerateKey(sText);
    }


    public StringKeyInfo(int id, string sText)
      : this(sText)
    {
      m_id = id;
    }


    /// <summary>
    /// Checks, if keys equal
    /// </summary>
    /// <param name="info">Item againts which keys should be compared</param>
    /// <returns>true if keys equal</returns>
    public bool MatchKey(StringKeyInfo info)
    {
      // Compares the derived keys, not the texts. info must not be null.
      return SHA1Key.KeysEqual(m_key, info.m_key);
    }


    /// <summary>
    /// Checks, if ids equal
    /// </summary>
    /// <param name="info">Item againts which id should be compared</param>
    /// <returns>true if ids equal</returns>
    public bool MatchId(StringKeyInfo info)
    {
      return m_id == info.m_id;
    }
  }
}
