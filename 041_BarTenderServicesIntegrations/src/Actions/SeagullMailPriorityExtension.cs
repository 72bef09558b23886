/*
 * Converts the framework mail priority to System.Net.Mail's MailPriority by its numeric value, so
 * members of both enums must keep the same numbers.
 */
using System.Net.Mail;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework;
using Seagull.Framework.Controls.Design;
using Seagull.Framework.Extensions;
using Seagull.Framework.Localization;
using Seagull.Framework.Serialization;
using Seagull.Services.Integration.Contracts;
using SystemMail = System.Net.Mail;

namespace BarTender.Services.Integrations.Actions
{
  internal static class SeagullMailPriorityExtension
  {
    #region [ Internal Methods ]

    internal static SystemMail.MailPriority ToSystemMailPriority(this MailPriority mailPriority)
    {
      try
      {
        mailPriority.ThrowIfNotDefined();

        return (SystemMail.MailPriority)mailPriority;
      }
      catch
      {
        // A value that is not a defined member, or any other exception, gives Normal instead of
        // propagating.
        return SystemMail.MailPriority.Normal;
      }
    }

    #endregion
  }
}
