/*
 * Fills a grid's icon column with one of four images chosen from each row's severity text. When
 * the behavior connects, it subscribes to the grid's CustomUnboundColumnData event and keeps the
 * delegate so that disconnecting removes that same handler. For each request on the column named
 * by IconFieldName, it reads the row's FieldName value. On a data read, GetSeverityImage matches
 * that text, ignoring case, against the Error, Warning, Information and Trace value strings in
 * that order. The images and value strings are dependency properties, so they can be set or bound
 * from XAML.
 */
using System.Windows;
using DevExpress.Xpf.Grid;
using Seagull.Wpf.Interactivity.Behaviors;
using System.Windows.Media.Imaging;
namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// Behavior to display an image based on the string value of
    /// the specified fieldName
    /// </summary>
    public class GridControlSeverityIconBehavior : BehaviorBase<GridControl>
    {
        #region Dependency Property Declarations

        /// <summary>
        /// The four image properties register no default, so each is null until set; a level
        /// matched to an unset image leaves the cell empty.
        /// </summary>
        public static readonly DependencyProperty ErrorImageProperty =
            DependencyProperty.Register("ErrorImage", typeof(BitmapImage), typeof(GridControlSeverityIconBehavior));

        public static readonly DependencyProperty WarningImageProperty =
            DependencyProperty.Register("WarningImage", typeof(BitmapImage), typeof(GridControlSeverityIconBehavior));

        public static readonly DependencyProperty InformationImageProperty =
            DependencyProperty.Register("InformationImage", typeof(BitmapImage), typeof(GridControlSeverityIconBehavior));

        public static readonly DependencyProperty TraceImageProperty =
            DependencyProperty.Register("TraceImage", typeof(BitmapImage), typeof(GridControlSeverityIconBehavior));

        /// <summary>
        /// The value strings default to empty, and an empty string contains no non-empty level, so
        /// a category whose value is never set never matches.
        /// </summary>
        public static readonly DependencyProperty ErrorImageValueProperty =
            DependencyProperty.Register("ErrorImageValue", typeof(string), typeof(GridControlSeverityIconBehavior), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty WarningImageValueProperty =
            DependencyProperty.Register("WarningImageValue", typeof(string), typeof(GridControlSeverityIconBehavior), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty InformationImageValueProperty =
            DependencyProperty.Register("InformationImageValue", typeof(string), typeof(GridControlSeverityIconBehavior), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty TraceImageValueProperty =
            DependencyProperty.Register("TraceImageValue", typeof(string), typeof(GridControlSeverityIconBehavior), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Name of the row field read as the severity text, "Severity" unless set.
        /// </summary>
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register("FieldName", typeof(string), typeof(GridControlSeverityIconBehavior), new PropertyMetadata("Severity"));

        /// <summary>
        /// The handler fills only the grid column whose FieldName equals this value, "SeverityIcon"
        /// by default.
        /// </summary>
        public static readonly DependencyProperty IconFieldNameProperty =
            DependencyProperty.Register("IconFieldName", typeof(string), typeof(GridControlSeverityIconBehavior), new PropertyMetadata("SeverityIcon"));

        #endregion Dependency Property Declarations

        #region CLR Accessors

        public BitmapImage ErrorImage
        {
            get { return (BitmapImage)GetValue(ErrorImageProperty); }
            set { SetValue(ErrorImageProperty, value); }
        }

        public BitmapImage WarningImage
        {
            get { return (BitmapImage)GetValue(WarningImageProperty); }
            set { SetValue(WarningImageProperty, value); }
        }

        public BitmapImage InformationImage
        {
            get { return (BitmapImage)GetValue(InformationImageProperty); }
            set { SetValue(InformationImageProperty, value); }
        }

        public BitmapImage TraceImage
        {
            get { return (BitmapImage)GetValue(TraceImageProperty); }
            set { SetValue(TraceImageProperty, value); }
        }

        public string ErrorImageValue
        {
            get { return (string)GetValue(ErrorImageValueProperty); }
            set { SetValue(ErrorImageValueProperty, value); }
        }

        public string WarningImageValue
        {
            get { return (string)GetValue(WarningImageValueProperty); }
            set { SetValue(WarningImageValueProperty, value); }
        }

        public string InformationImageValue
        {
            get { return (string)GetValue(InformationImageValueProperty); }
            set { SetValue(InformationImageValueProperty, value); }
        }

        public string TraceImageValue
        {
            get { return (string)GetValue(TraceImageValueProperty); }
            set { SetValue(TraceImageValueProperty, value); }
        }
        
        public string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }

        public string IconFieldName
        {
            get { return (string)GetValue(IconFieldNameProperty); }
            set { SetValue(IconFieldNameProperty, value); }
        }

        #endregion CLR Accessors

        #region Constructor

        public GridControlSeverityIconBehavior()
        {
        }

        #endregion Constructor

        #region Event Handlers

        public override void OnConnectHandlers()
        {
            base.OnConnectHandlers();

            if (AssociatedObject != null)
            {
                // The grid is cached so OnDisconnectHandlers can unsubscribe from the same
                // instance it subscribed to.
                _gridControl = AssociatedObject;

                if (_gridControl != null)
                {
                    // The delegate is kept in a field because removing an event handler needs the
                    // delegate that was added.
                    _eventHandler = new GridColumnDataEventHandler(GridControl_CustomUnboundColumnData);
                    _gridControl.CustomUnboundColumnData += _eventHandler;
                }
            }
        }

        public override void OnDisconnectHandlers()
        {
            // Removes the handler only when connecting actually attached one, then lets the base
            // class finish disconnecting.
            if (AssociatedObject != null && _gridControl != null && _eventHandler != null)
            {
                _gridControl.CustomUnboundColumnData -= _eventHandler;
            }

            base.OnDisconnectHandlers();
        }

        /// <summary>
        /// Raised for every unbound column in the grid, so the field-name check keeps other columns
        /// untouched.
        /// </summary>
        private void GridControl_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            if (e.Column.FieldName == IconFieldName)
            {
                // The as cast yields null for a missing or non-string field value, which the empty
                // check below turns into no image.
                string level = e.GetListSourceFieldValue(FieldName) as string;

                // Only reads are served; when the grid pushes an edited value back, nothing is
                // stored.
                if (e.IsGetData)
                {
                    if (!string.IsNullOrEmpty(level))
                    {
                        e.Value = GetSeverityImage(level);
                    }
                }
            }
        }

        #endregion Event Handlers

        #region Private Methods

        /// <summary>
        /// Returns the image of the first category whose value string contains the level, comparing
        /// both in lower case. For example, with ErrorImageValue "Error,Fatal" and level "FATAL",
        /// "error,fatal" contains "fatal", so ErrorImage is returned. Because this is a substring
        /// test, a short level such as "err" also matches, and a level found in two value strings
        /// goes to the earlier category.
        /// </summary>
        private BitmapImage GetSeverityImage(string level)
        {
            if (ErrorImageValue.ToLower().Contains(level.ToLower()))
            {
                return ErrorImage;
            }
            else if (WarningImageValue.ToLower().Contains(level.ToLower()))
            {
                return WarningImage;
            }
            else if (InformationImageValue.ToLower().Contains(level.ToLower()))
            {
                return InformationImage;
            }
            else if (TraceImageValue.ToLower().Contains(level.ToLower()))
            {
                return TraceImage;
            }
            else
            {
                // No category matched, so the cell gets no image.
                return null;
            }
        }

        #endregion Private Methods

        #region Private Fields

        /// <summary>
        /// Set in OnConnectHandlers and read in OnDisconnectHandlers; both stay null if the
        /// behavior was never attached to a grid.
        /// </summary>
        private GridControl _gridControl;
        private GridColumnDataEventHandler _eventHandler;

        #endregion Private Fields
    }
}
