#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms.Design;

#endregion

namespace ScintillaNET.Design
{
    /// <summary>
    /// Design-time support for Scintilla controls. A newly dropped control starts with empty Text.
    /// </summary>
    internal sealed class ScintillaDesigner : ControlDesigner
    {
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // Call the base initializer
            base.InitializeNewComponent(defaultValues);
            
            // Grab the documents text property
            PropertyDescriptor pd = TypeDescriptor.GetProperties(this.Component)["Text"];
            // Components without a Text property are left as the base initializer set them.
            if (pd == null)
                return;

            // Verify the 'Text' designer property exists
            if (pd.PropertyType == typeof(String) && !pd.IsReadOnly && pd.IsBrowsable)
            {
                // Set the "Designer" Text value instead of "Initial" so the setting is saved
                pd.SetValue(this.Component, String.Empty);
            }
        }
    }
}
