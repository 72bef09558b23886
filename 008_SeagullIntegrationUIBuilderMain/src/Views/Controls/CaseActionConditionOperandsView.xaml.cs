/*
 * Code-behind for a DevExpress LayoutGroup view. The constructor loads the XAML and discards any
 * exception, so construction succeeds even if the markup did not load.
 */
using DevExpress.Xpf.LayoutControl;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for CaseActionConditionOperandsView.xaml
    /// </summary>
    public partial class CaseActionConditionOperandsView : LayoutGroup
    {
        public CaseActionConditionOperandsView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }
    }
}
