/*
 * A message carrying the name of a property whose change concerns a parent collection. It only
 * holds that name, which is set at construction and can be replaced afterwards.
 */
using System;

namespace Seagull.IntegrationUI.Management.ViewModels.Messages
{
    public class NotifyParentCollectionPropertyChangeMessage
    {
        #region Constructors

        public NotifyParentCollectionPropertyChangeMessage(String propertyName)
        {
            PropertyName = propertyName;
        }
        #endregion

        #region Properties

        public String PropertyName
        {
            get;
            set;
        }

        #endregion
    }
}
