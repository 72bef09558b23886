/*
 * Defines the string keys for document metadata rows, so the code that builds rows and the code
 * that picks their templates use the same spelling for each key.
 */
namespace Seagull.Editors.Metadata
{
    //=====================================================================
    public class MetadataProperties
    {
        /// <summary>
        /// Each value matches its field name exactly. PropertyTemplateSelector compares keys with
        /// ordinal, case-sensitive equality, so a row keyed "author" would get the text template.
        /// </summary>
        public const string Categories = "Categories";
        public const string Description = "Description";
        public const string Products = "Products";
        public const string Tags = "Tags";
        public const string Title = "Title";
        public const string Application = "Application";
        /// <summary>
        /// PropertyTemplateSelector picks the author template for the row with this key.
        /// </summary>
        public const string Author = "Author";
        public const string Company = "Company";
        public const string Created = "Created";
        public const string DataEntryForms = "DataEntryForms";
        public const string DocumentID = "DocumentID";
        public const string HelpURL = "HelpURL";
        public const string Integrations = "Integrations";
        public const string LastModified = "LastModified";
        public const string LastModifiedBy = "LastModifiedBy";
        public const string Printer = "Printer";
        public const string SaveNumber = "SaveNumber";
        public const string Size = "Size";
        public const string Templates = "Templates";
        public const string TemplateSize = "TemplateSize";
    }
}
