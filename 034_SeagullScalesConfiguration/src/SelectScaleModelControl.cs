/*
 * Lets the user pick a scale model in two steps. Initialize groups every model from the depot into
 * a dictionary keyed by manufacturer name and fills the manufacturer list. Selecting a
 * manufacturer then refills the model list with that manufacturer's distinct model names, and
 * SelectedScaleModelName reads back the chosen one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Seagull.Framework.Utility;


namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// SelectScaleModelControl
    /// </summary>
    public partial class SelectScaleModelControl : UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectScaleModelControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Scale model manufacturers.
        /// Mapped by manufacturer names.
        /// </summary>
        private Dictionary<string, List<ScaleModel>> _scaleManufacturers = new Dictionary<string, List<ScaleModel>>();

        /// <summary>
        /// Selected scale model name.
        /// </summary>
        [Browsable(false)]
        public String SelectedScaleModelName
        {
            get
            {
                // modelListView has MultiSelect turned off, so the first selected item is the only
                // one; the result is null when no model is selected.
                if (modelListView.SelectedItems.Count > 0) return modelListView.SelectedItems[0].Text;
                return null;
            }
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="scaleModelsDepot"></param>
        public void Initialize(ScaleModelsDepot scaleModelsDepot)
        {
            // Only the values of ModelsMap are used; its keys play no part in the grouping.
            foreach (var kv in scaleModelsDepot.ModelsMap)
            {
                AddScaleModel(kv.Value);
            }

            if (_scaleManufacturers.Count > 0)
            {
                foreach (String manufacturerName in _scaleManufacturers.Keys)
                {
                    ListViewItem item = new ListViewItem();
                    item.Text = manufacturerName;
                    manufacturerListView.Items.Add(item);
                }

                // manufacturerListView sorts ascending, so index 0 is the alphabetically first
                // manufacturer. Selecting it lets manufacturerListView_SelectedIndexChanged fill
                // the model list.
                manufacturerListView.SelectedIndices.Add(0);
                manufacturerListView.Focus();
            }

            // Each single column is sized to its list width minus 5; for example, a 200-pixel list
            // gets a 195-pixel column.
            manufacturerListView.Columns[0].Width = manufacturerListView.Width - 5;
            modelListView.Columns[0].Width = modelListView.Width - 5;
        }

        /// <summary>
        /// Add scale model
        /// </summary>
        /// <param name="scaleModel"></param>
        private void AddScaleModel(ScaleModel scaleModel)
        {
            List<ScaleModel> scaleModels = null;
            // The first model of a manufacturer creates that manufacturer's list. Models with
            // repeated names are kept here and merged only when displayed.
            if (!_scaleManufacturers.TryGetValue(scaleModel.ManufacturerName, out scaleModels))
            {
                scaleModels = new List<ScaleModel>();
                _scaleManufacturers.Add(scaleModel.ManufacturerName, scaleModels);
            }
            scaleModels.Add(scaleModel);
        }

        /// <summary>
        /// manufacturerListView_SelectedIndexChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void manufacturerListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (manufacturerListView.SelectedItems.Count > 0)
            {
                String manufacturer = manufacturerListView.SelectedItems[0].Text;
                List<ScaleModel> scaleModels;
                if (_scaleManufacturers.TryGetValue(manufacturer, out scaleModels))
                {
                    List<String> modelNames = new List<string>();
                    foreach (ScaleModel scaleModel in scaleModels)
                    {
                        // Models sharing a name collapse into one row.
                        if (!modelNames.Contains(scaleModel.Name))
                        {
                            modelNames.Add(scaleModel.Name);
                        }
                    }
                    // The order is set here because modelListView has Sorting set to None, so its
                    // rows keep the order in which they are added.
                    modelNames.Sort(new NaturalStringComparer());

                    modelListView.Items.Clear();
                    foreach (String modelName in modelNames)
                    {
                        modelListView.Items.Add(new ListViewItem(modelName));
                    }
                    // Index 0 always exists here, because a manufacturer key is only created
                    // together with at least one model.
                    modelListView.SelectedIndices.Add(0);
                }
            }
        }
    }
}
