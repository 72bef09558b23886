using System.Windows.Controls;

namespace PrintStation.UI.PrintWizard
{
    /// <summary>
    /// A page of the print wizard. The wizard calls PageEntered each time it shows the page.
    /// </summary>
    public class PrintWizardPageItem : UserControl
    {
        /// <summary>
        /// The wizard the page was last added to.
        /// </summary>
        public PrintWizardWindow Wizard { get; internal set; }

        public virtual void PageEntered()
        {
        }

        /// <summary>
        /// Moves the wizard to the page after this one.
        /// </summary>
        protected void NextPage()
        {
            if (Wizard != null)
            {
                Wizard.NextPage();
            }
        }
    }
}
