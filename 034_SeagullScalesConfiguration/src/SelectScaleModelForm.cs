/*
 * A modal dialog that fills its embedded model picker from a ScaleModelsDepot and exposes the
 * chosen model's name once the user clicks OK.
 */
namespace Seagull.Scales.Configuration
{
    using System.Windows.Forms;

    using Seagull.Framework.Controls;

    public partial class SelectScaleModelForm : FrameworkForm
    {
        public SelectScaleModelForm(ScaleModelsDepot scaleModelsDepot)
        {
            InitializeComponent();
            selectScaleModelControl.Initialize(scaleModelsDepot);
        }

        public string SelectedModelName => selectScaleModelControl.SelectedScaleModelName;
    }
}
