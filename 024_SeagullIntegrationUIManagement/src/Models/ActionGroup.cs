/*
 * An IntegrationAction that also holds child actions and enumerates them by handing out Actions'
 * own enumerator, so Actions must be set before enumerating.
 */
using System.Collections;
using System.Collections.Generic;

namespace Seagull.IntegrationUI.Management.Models
{
    public class ActionGroup : IntegrationAction, IEnumerable<IntegrationAction>
    {
        public IntegrationActionCollection Actions { get; set; }
        
        #region IEnumerable
        
        public IEnumerator<IntegrationAction> GetEnumerator()
        {
            return Actions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerable 
    }
}
