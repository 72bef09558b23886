using System.Windows;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Provides an attached property that carries the case action view model into drag and drop templates.
    /// </summary>
    public class CaseActionDragDropTemplateBindingHelper
    {
        /// <summary>
        /// Attached so an element in a drag and drop template can carry the case action view model.
        /// It defaults to null.
        /// </summary>
        public static readonly DependencyProperty CaseActionViewModelProperty =
            DependencyProperty.RegisterAttached("CaseActionViewModel", typeof(CaseActionViewModel), typeof(CaseActionDragDropTemplateBindingHelper), new PropertyMetadata());

        public static CaseActionViewModel GetCaseActionViewModel(DependencyObject obj)
        {
            return (CaseActionViewModel)obj.GetValue(CaseActionViewModelProperty);
        }

        public static void SetCaseActionViewModel(DependencyObject obj, CaseActionViewModel value)
        {
            obj.SetValue(CaseActionViewModelProperty, value);
        }
    }
}
