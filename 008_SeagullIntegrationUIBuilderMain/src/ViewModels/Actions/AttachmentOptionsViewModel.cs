/*
 * Backs a dialog that edits a mail attachment's content encoding and MIME content type. The
 * constructor branches on whether the attachment is a folder target or a data target. Either way
 * it builds a folder picker and a data-target source view model, and it hides encoding when a
 * linked source file is stored as binary. The selection properties read and write the shared
 * attachment object, and both setters route their change through the undo/redo service taken from
 * IoC. Choosing a binary content type forces Binary encoding, and OKClicked enforces that rule
 * again before closing. ShowDialog opens the view through the window manager with a title naming
 * the source type.
 */
using System;
using System.Linq;
using Seagull.IntegrationUI.Builder.Main.Models.Actions;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Caliburn.Micro;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.Properties;
using System.Collections.Generic;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.Repository.FileTargets;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// View model for mail attachment setting dialog
    /// </summary>
    public class AttachmentOptionsViewModel : Screen, IHelpIndexProvider
    {
        #region Private Members
        /// <summary>
        /// The attachment being edited; the setters and OKClicked change this object in place
        /// rather than working on a copy.
        /// </summary>
        private MailAttachmentSource _mailAttachmentSource;
        /// <summary>
        /// Decides which content-type list is built, whether PGP entries are offered, and which
        /// label appears in the title.
        /// </summary>
        private Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MailAttachmentSourceType _mailAttachmentSourceType;
        /// <summary>
        /// Starts true; only the constructor turns it off, for folder targets or for linked files
        /// whose data system is binary.
        /// </summary>
        private bool _showContentEncoding = true;
        #endregion

        #region Constructors
        public AttachmentOptionsViewModel(MailAttachmentSource mailAttachmentSource, Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MailAttachmentSourceType mailAttachmentSourceType, Seagull.IntegrationUI.Builder.Main.Models.Core.VariableListProvider variableListProvider)
        {
            this.VariableListProvider = variableListProvider;

            _mailAttachmentSource = mailAttachmentSource;
            _mailAttachmentSourceType = mailAttachmentSourceType;
            
            // Folder branch: the source is a MailAttachmentFolderTarget, so the picker wraps its
            // Folder and encoding is hidden. The data-target view model still gets a new
            // DataTarget so bindings have an object to read.
            if (IsFolderTarget)
            {
                FileStorageSiteSelectionViewModel = new FileStorageSiteSelectionViewModel((_mailAttachmentSource as MailAttachmentFolderTarget).Folder);

                ShowMailContentEncoding = false;

                DataTargetSourceViewModel = new DataTargetSourceViewModel(new DataTarget(), variableListProvider, true, false);
            }
            else
            {
                // Precondition: any source that is not a folder target must be a
                // MailAttachmentDataTarget, because its Source is dereferenced right after the
                // cast.
                DataTarget sourceCache = (_mailAttachmentSource as MailAttachmentDataTarget).Source;

                // Determines whether we need to show content encoding.
                bool disableEncoding = sourceCache.DataSystem is FileDataSystem && (sourceCache.DataSystem as FileDataSystem).Encoding == ActionTextEncoding.Binary;

                // disableEncoding is passed as the last argument, so a binary file source starts
                // with encoding turned off in the child view model too.
                DataTargetSourceViewModel = new DataTargetSourceViewModel(sourceCache, variableListProvider, false, disableEncoding);
                DataTargetSourceViewModel.SourceType = ConvertToDataTargetSource(mailAttachmentSourceType);

                // Encoding is hidden here and on the file picker only when three things hold: the
                // source is a linked file, its picker is a FileStorageSiteSelectionViewModel, and
                // its data system is a binary FileDataSystem.
                if (DataTargetSourceViewModel.SourceType == DataTargetSource.LinkedFile)
                {
                    if (DataTargetSourceViewModel.FileStorageSiteViewModel is FileStorageSiteSelectionViewModel)
                    {
                        if (disableEncoding)
                        {
                            FileStorageSiteSelectionViewModel fileViewModel = DataTargetSourceViewModel.FileStorageSiteViewModel as FileStorageSiteSelectionViewModel;
                            fileViewModel.ShowTextEncoding = !disableEncoding;
                            ShowMailContentEncoding = !disableEncoding;
                        }
                    }
                }

                // Data targets also get a picker built on a new FolderTarget, so this property is
                // non-null after either branch.
                FileStorageSiteSelectionViewModel = new FileStorageSiteSelectionViewModel(new FolderTarget());
            }
        }

        #endregion
        #region Public Properties

        public DataTargetSourceViewModel DataTargetSourceViewModel { get; private set; }


        public FileStorageSiteSelectionViewModel FileStorageSiteSelectionViewModel { get; private set; }

        public Seagull.IntegrationUI.Builder.Main.Models.Core.VariableListProvider VariableListProvider { get; set; }

        public bool ShowMailContentEncoding
        {
            get { return _showContentEncoding; }
            set
            {
                _showContentEncoding = value;
                NotifyOfPropertyChange(() => ShowMailContentEncoding);
            }
        }

        /// <summary>
        /// False for a null source; the constructor reads it to choose its branch.
        /// </summary>
        public bool IsFolderTarget
        {
            get
            {
                return _mailAttachmentSource != null && _mailAttachmentSource is MailAttachmentFolderTarget;
            }
        }

        #endregion
        #region Content Encoding

        private Dictionary<ActionTextEncoding, String> _contentEncodingList;
        /// <summary>
        /// Built on first read and cached, so later changes to ContentEncoding do not rebuild it.
        /// PGP entries are enabled when the attachment is already Binary or the source type is
        /// Variable; for example, a Variable source with text encoding still gets them.
        /// </summary>
        public Dictionary<ActionTextEncoding, String> ContentEncodingList
        {
            get
            {
                if (_contentEncodingList == null)
                {
                    bool enablePgp = (_mailAttachmentSource != null && _mailAttachmentSource.ContentEncoding == ActionTextEncoding.Binary) || _mailAttachmentSourceType == Controls.MailAttachmentSourceType.Variable;
                    _contentEncodingList = ActionTextEncodingHelper.GetEncodingList(enablePgp);
                }

                return _contentEncodingList;
            }
        }

        /// <summary>
        /// If no entry matches the current encoding, or the source is null, Single throws and the
        /// catch returns the None entry instead.
        /// </summary>
        public KeyValuePair<ActionTextEncoding, String> SelectedContentEncoding
        {
            get
            {
                try
                {
                    return ContentEncodingList.Single(p => _mailAttachmentSource != null && p.Key == _mailAttachmentSource.ContentEncoding);
                }
                catch
                {
                    return ContentEncodingList.Single(p => p.Key == ActionTextEncoding.None);
                }

            }
            set
            {
                // The old and new selections are handed to the undo service together with one
                // lambda that applies the Key of whichever pair it is given and raises the change.
                UndoRedoOperation.SubmitAndExecute(
                    SelectedContentEncoding,
                    value,
                    doUndoRedo =>
                    {
                        _mailAttachmentSource.ContentEncoding = doUndoRedo.Key;

                        NotifyOfPropertyChange(() => SelectedContentEncoding);

                    },
                    updateCurrentValues: true, isMinor: false
                    );
            }
        }

        private Dictionary<MailContentType, string> _mailContentTypeList;
        public Dictionary<MailContentType, string> MailContentTypeList
        {
            get
            {
                if (_mailContentTypeList == null)
                {
                    _mailContentTypeList = new Dictionary<MailContentType, string>();
                    if (_mailAttachmentSourceType == Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MailAttachmentSourceType.EmbeddedTemplate)
                    {
                        _mailContentTypeList.Add(MailContentType.Auto, Resources.SendEmailAction_MailAttachmentContentType_Auto);
                        _mailContentTypeList.Add(MailContentType.PlainText, "text/plain");
                        _mailContentTypeList.Add(MailContentType.Html, "text/html");
                        _mailContentTypeList.Add(MailContentType.RichText, "text/richtext");
                        _mailContentTypeList.Add(MailContentType.Xml, "text/xml");
                    }
                    else
                    {
                        _mailContentTypeList.Add(MailContentType.Auto, Resources.SendEmailAction_MailAttachmentContentType_Auto);
                        _mailContentTypeList.Add(MailContentType.OctetStream, "application/octet-stream");
                        _mailContentTypeList.Add(MailContentType.Pdf, "application/pdf");
                        _mailContentTypeList.Add(MailContentType.Rtf, "application/rtf");
                        _mailContentTypeList.Add(MailContentType.SoapXml, "application/soap+xml");
                        _mailContentTypeList.Add(MailContentType.Zip, "application/zip");
                        _mailContentTypeList.Add(MailContentType.Gif, "image/gif");
                        _mailContentTypeList.Add(MailContentType.Jpeg, "image/jpeg");
                        _mailContentTypeList.Add(MailContentType.Tiff, "image/tiff");
                        _mailContentTypeList.Add(MailContentType.PlainText, "text/plain");
                        _mailContentTypeList.Add(MailContentType.Html, "text/html");
                        _mailContentTypeList.Add(MailContentType.RichText, "text/richtext");
                        _mailContentTypeList.Add(MailContentType.Xml, "text/xml");
                    }
                }
                return _mailContentTypeList;
            }
        }

        /// <summary>
        /// Works the same way as SelectedContentEncoding but falls back to Auto, which both lists
        /// contain.
        /// </summary>
        public KeyValuePair<MailContentType, string> SelectedMailContentType
        {
            get
            {
                try
                {
                    return MailContentTypeList.Single(p => _mailAttachmentSource != null && p.Key == _mailAttachmentSource.ContentType);
                }
                catch
                {
                    return MailContentTypeList.Single(p => p.Key == MailContentType.Auto);
                }
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedMailContentType, value, doUndoRedo =>
                {
                    // A binary content type forces Binary encoding first and raises that change,
                    // so the encoding selection refreshes before the type is stored.
                    if (doUndoRedo.Key.IsBinaryType() && _mailAttachmentSource.ContentEncoding != ActionTextEncoding.Binary)
                    {
                        _mailAttachmentSource.ContentEncoding = ActionTextEncoding.Binary;
                        NotifyOfPropertyChange(() => SelectedContentEncoding);
                    }

                    _mailAttachmentSource.ContentType = doUndoRedo.Key;
                    NotifyOfPropertyChange(() => SelectedMailContentType);
                    // EnableContentEncoding is derived from ContentType, so it must be re-raised
                    // whenever the type changes.
                    NotifyOfPropertyChange(() => EnableContentEncoding);
                }, updateCurrentValues: true, isMinor: false);
            }
        }

        /// <summary>
        /// Encoding can be edited only for non-binary content types, and never when there is no
        /// source.
        /// </summary>
        public bool EnableContentEncoding
        {
            get
            {
                if (_mailAttachmentSource != null)
                {
                    return !_mailAttachmentSource.ContentType.IsBinaryType();
                }
                return false;
            }
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Gives the label appended to the dialog title; any unmatched type falls back to the
        /// embedded-template label.
        /// </summary>
        private string MailAttachmentSourceTypeName
        {
            get
            {
                switch (_mailAttachmentSourceType)
                {
                    case Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MailAttachmentSourceType.EmbeddedTemplate:
                        return Resources.SendEmailAction_MailAttachmentSourceType_EmbeddedTemplate;
                    case Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MailAttachmentSourceType.Variable:
                        return Resources.SendEmailAction_MailAttachmentSourceType_Variable;
                    case Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MailAttachmentSourceType.ExternalFile:
                        return Resources.SendEmailAction_MailAttachmentSourceType_ExternalFile;
                    case Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MailAttachmentSourceType.Folder:
                        return Resources.SendEmailAction_MailAttachmentSourceType_Folder;
                    default:
                        return Resources.SendEmailAction_MailAttachmentSourceType_EmbeddedTemplate;
                }
            }
        }

        /// <summary>
        /// Resolved from IoC on every access rather than cached.
        /// </summary>
        private UndoRedoOperation UndoRedoOperation
        {
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        /// <summary>
        /// Folder has no case here and would map to Embedded through default; the constructor calls
        /// this only for non-folder sources.
        /// </summary>
        private DataTargetSource ConvertToDataTargetSource(Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MailAttachmentSourceType mailAttachmentSourceType)
        {
            switch (mailAttachmentSourceType)
            {
                case Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MailAttachmentSourceType.EmbeddedTemplate:
                    return DataTargetSource.Embedded;
                case Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MailAttachmentSourceType.Variable:
                    return DataTargetSource.Variable;
                case Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MailAttachmentSourceType.ExternalFile:
                    return DataTargetSource.LinkedFile;
                default:
                    return DataTargetSource.Embedded;
            }
        }
        #endregion

        #region Public Methods
        public void OKClicked()
        {
            // Enforces the binary rule once more, directly and outside the undo service, then
            // TryClose(true) ends the dialog with a true result.
            if (_mailAttachmentSource.ContentType.IsBinaryType() && _mailAttachmentSource.ContentEncoding != ActionTextEncoding.Binary) _mailAttachmentSource.ContentEncoding = ActionTextEncoding.Binary;

            TryClose(true);
        }

        public bool? ShowDialog()
        {
            // Shows a busy cursor while the dialog is being built.
            Seagull.Wpf.BusyCursor.Wait();
            dynamic settings = new System.Dynamic.ExpandoObject();

            // Joins the localized dialog title and the source-type label with a single space.
            settings.Title = string.Format("{0} {1}", Resources.SendEmailAction_AttachmentOptionsDialogTitle, MailAttachmentSourceTypeName);

            var windowManager = IoC.Get<IWindowManager>();
            // Returns the window manager's dialog result, which is true when OKClicked closed the
            // dialog.
            return windowManager.ShowDialog(this, null, settings);
        }
        #endregion

        #region IHelpIndexProvider implementation
        /// <summary>
        /// Names the help page that DoHelp passes to HelpHelper.
        /// </summary>
        public virtual string HelpIndex
        {
            get { return "AttachmentOptions.htm"; }
        }

        public virtual void DoHelp()
        {
            HelpHelper.ShowBuilderHelp(this.HelpIndex);
        }

        /// <summary>
        /// Help is always available from this dialog.
        /// </summary>
        public bool CanExecuteHelp
        {
            get
            {
                return true;
            }
        }

        public void ExecuteHelp()
        {
            this.DoHelp();
        }
        #endregion
    }
}
