/*
 * Holds twenty string properties of a document and raises PropertyChanged whenever one of them
 * takes a new value, so a bound view updates. Every setter goes through Set, which stores the
 * value and names the changed property with the matching MetadataProperties key. A setter that
 * receives the value the field already has does nothing and raises no event. No value is checked,
 * parsed or converted here, so dates, numbers and URLs stay whatever text the caller assigned.
 */
using System.ComponentModel;

namespace Seagull.Editors.Metadata
{
    //=====================================================================
    /// <summary>
    /// The document properties that DocumentMetadataControl shows and edits, each a string; the
    /// property names are the keys of <see cref="MetadataProperties"/> and the binding paths of
    /// the control. Author holds the authors joined with ";".
    /// </summary>
    public class DocumentMetadata : INotifyPropertyChanged
    {
        /// <summary>
        /// Each backing field starts as null and changes only through its property's setter, which
        /// keeps the event in step with the stored value.
        /// </summary>
        private string _title;
        private string _description;
        private string _categories;
        private string _products;
        private string _tags;
        private string _author;
        private string _company;
        private string _documentID;
        private string _created;
        private string _lastModified;
        private string _lastModifiedBy;
        private string _saveNumber;
        private string _helpURL;
        private string _application;
        private string _printer;
        private string _templateSize;
        private string _templates;
        private string _dataEntryForms;
        private string _integrations;
        private string _size;

        /// <summary>
        /// Raised once per real change with the name taken from MetadataProperties, not from the
        /// setter itself, so a key that differs from its property's name would leave bindings to
        /// that property without a refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get { return _title; } set { Set(ref _title, value, MetadataProperties.Title); } }
        public string Description { get { return _description; } set { Set(ref _description, value, MetadataProperties.Description); } }
        public string Categories { get { return _categories; } set { Set(ref _categories, value, MetadataProperties.Categories); } }
        public string Products { get { return _products; } set { Set(ref _products, value, MetadataProperties.Products); } }
        public string Tags { get { return _tags; } set { Set(ref _tags, value, MetadataProperties.Tags); } }
        public string Author { get { return _author; } set { Set(ref _author, value, MetadataProperties.Author); } }
        public string Company { get { return _company; } set { Set(ref _company, value, MetadataProperties.Company); } }
        public string DocumentID { get { return _documentID; } set { Set(ref _documentID, value, MetadataProperties.DocumentID); } }
        public string Created { get { return _created; } set { Set(ref _created, value, MetadataProperties.Created); } }
        public string LastModified { get { return _lastModified; } set { Set(ref _lastModified, value, MetadataProperties.LastModified); } }
        public string LastModifiedBy { get { return _lastModifiedBy; } set { Set(ref _lastModifiedBy, value, MetadataProperties.LastModifiedBy); } }
        public string SaveNumber { get { return _saveNumber; } set { Set(ref _saveNumber, value, MetadataProperties.SaveNumber); } }
        public string HelpURL { get { return _helpURL; } set { Set(ref _helpURL, value, MetadataProperties.HelpURL); } }
        public string Application { get { return _application; } set { Set(ref _application, value, MetadataProperties.Application); } }
        public string Printer { get { return _printer; } set { Set(ref _printer, value, MetadataProperties.Printer); } }
        public string TemplateSize { get { return _templateSize; } set { Set(ref _templateSize, value, MetadataProperties.TemplateSize); } }
        public string Templates { get { return _templates; } set { Set(ref _templates, value, MetadataProperties.Templates); } }
        public string DataEntryForms { get { return _dataEntryForms; } set { Set(ref _dataEntryForms, value, MetadataProperties.DataEntryForms); } }
        public string Integrations { get { return _integrations; } set { Set(ref _integrations, value, MetadataProperties.Integrations); } }
        public string Size { get { return _size; } set { Set(ref _size, value, MetadataProperties.Size); } }

        //=====================================================================
        private void Set(ref string field, string value, string propertyName)
        {
            // Strings compare by value here, so assigning an equal string, or null over null,
            // raises nothing; null and empty count as different, so replacing one with the other
            // does raise the event.
            if (field == value)
            {
                return;
            }
            field = value;
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // The event fires after the field is written, so a handler that reads the property
                // back sees the new value.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
