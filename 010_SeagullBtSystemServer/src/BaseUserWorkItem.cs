using System;
using Seagull.BtSystem.DataAccess;
using Seagull.BtSystem.Diagnostics;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// A unit of database work that the <see cref="JobThreadManager"/> runs: a failed attempt is
  /// tried again, up to the retry count it was queued with, unless it cancels retry mode.
  /// </summary>
  [Serializable]
  public abstract class BaseUserWorkItem
  {
    /// <summary>
    /// The connection the attempt opens; disposed (rolling back what was not committed) after
    /// each attempt.
    /// </summary>
    [NonSerialized]
    protected EntityConnection m_connection;

    private bool m_retry = true;


    /// <summary>
    /// Does the work; <paramref name="stateInfo"/> is the item itself. False or an exception
    /// means the attempt failed.
    /// </summary>
    protected abstract bool Execute(object stateInfo);


    /// <summary>
    /// Leads every error message of the item.
    /// </summary>
    public virtual string MessagePrefix
    {
      get
      {
        return string.Empty;
      }
    }


    /// <summary>
    /// Bytes of data the item carries.
    /// </summary>
    public abstract int DataSize { get; }


    /// <summary>
    /// No further attempt is made after the current one.
    /// </summary>
    protected void CancelRetryMode()
    {
      m_retry = false;
    }


    protected void LogErrorMessage(string message)
    {
      DataServiceTrace.TraceError(MsgNum.WorkItemFailed, DataServiceTrace.CategoryBtSystemService, MessagePrefix + message, null);
    }


    /// <summary>
    /// Makes up to 1 + <paramref name="retryCount"/> attempts; true when one succeeded.
    /// </summary>
    internal bool Run(int retryCount)
    {
      for (int attempt = 0; ; attempt++)
      {
        try
        {
          if (Execute(this))
          {
            return true;
          }
        }
        catch (Exception ex)
        {
          LogErrorMessage(DataServiceTrace.ExceptionCompositeMessage(ex));
        }
        finally
        {
          if (m_connection != null)
          {
            m_connection.Dispose();
            m_connection = null;
          }
        }

        if (!m_retry || attempt >= retryCount)
        {
          return false;
        }
      }
    }
  }
}
