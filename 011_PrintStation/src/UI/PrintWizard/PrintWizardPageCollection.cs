/*
 * Named list type for print wizard page items, adding no behavior.
 */
using System.Collections.Generic;

namespace PrintStation.UI.PrintWizard
{
    public class PrintWizardPageCollection: List<PrintWizardPageItem>
    {
        public PrintWizardPageCollection()
        { 
        }
    }
}
