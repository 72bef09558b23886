/*
 * A GridControl behavior that fills an unbound icon column with one of four bitmaps, chosen from
 * each row's severity text. When the behavior connects, it subscribes to the grid's
 * CustomUnboundColumnData event, and it removes the same handler on disconnect. For each read of
 * the column named by IconFieldName, it takes the row's FieldName value and compares it with the
 * four ImageValue strings. The images and the match strings are dependency properties set from
 * markup. The comparison ignores case and checks whether a configured string contains the level,
 * trying error, warning, information and trace in that order, so the first match wins.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Grid;
using Seagull.Wpf.Interactivity.Behaviors;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// Represents the GridControl Severity icon customization behavior class that provides dependency properties for binding the commands
    /// to get icon images depending of severity status of grid.
    /// </summary>
    public class GridControlSeverityIconBehavior : BehaviorBase<GridControl>
    {
        /// <summary>
        /// The four image properties have no default, so a severity whose image is unset yields a
        /// null value and the cell shows no icon.
        /// </summary>
        public static readonly DependencyProperty ErrorImageProperty =
            DependencyProperty.Register("ErrorImage", typeof(BitmapImage), typeof(GridControlSeverityIconBehavior), new PropertyMetadata());

        public static readonly DependencyProperty WarningImageProperty =
            DependencyProperty.Register("WarningImage", typeof(BitmapImage), typeof(GridControlSeverityIconBehavior), new PropertyMetadata());

        public static readonly DependencyProperty InformationImageProperty =
            DependencyProperty.Register("InformationImage", typeof(BitmapImage), typeof(GridControlSeverityIconBehavior), new PropertyMetadata());

        public static readonly DependencyProperty TraceImageProperty =
            DependencyProperty.Register("TraceImage", typeof(BitmapImage), typeof(GridControlSeverityIconBehavior), new PropertyMetadata());

        /// <summary>
        /// The four ImageValue strings are the text each level is searched for in. They default to
        /// empty, and an empty string contains no non-empty level, so an unset value never matches.
        /// Several names can share one string: with ErrorImageValue set to "Error,Fatal", a level
        /// of "fatal" matches because "error,fatal" contains "fatal".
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
        /// FieldName names the list-source field that holds the severity text. IconFieldName names
        /// the unbound column whose cells this behavior supplies.
        /// </summary>
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register("FieldName", typeof(string), typeof(GridControlSeverityIconBehavior), new PropertyMetadata("Severity"));

        public static readonly DependencyProperty IconFieldNameProperty =
            DependencyProperty.Register("IconFieldName", typeof(string), typeof(GridControlSeverityIconBehavior), new PropertyMetadata("SeverityIcon"));

        /// <summary>
        /// The grid and the delegate are kept so that OnDisconnectHandlers removes the same handler
        /// instance that was added.
        /// </summary>
        private GridControl _gridControl;
        private GridColumnDataEventHandler _eventHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridControlSeverityIconBehavior"/> class.
        /// </summary>
        public GridControlSeverityIconBehavior()
        {
        }

        /// <summary>
        /// Gets or sets the image object of the Error status image.
        /// </summary>
        public BitmapImage ErrorImage
        {
            get
            {
                return (BitmapImage)GetValue(ErrorImageProperty);
            }

            set
            {
                SetValue(ErrorImageProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the image object of the Warning status image.
        /// </summary>
        public BitmapImage WarningImage
        {
            get
            {
                return (BitmapImage)GetValue(WarningImageProperty);
            }

            set
            {
                SetValue(WarningImageProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the image object of the Information status image.
        /// </summary>
        public BitmapImage InformationImage
        {
            get
            {
                return (BitmapImage)GetValue(InformationImageProperty);
            }

            set
            {
                SetValue(InformationImageProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the image object of the Trace status image.
        /// </summary>
        public BitmapImage TraceImage
        {
            get
            {
                return (BitmapImage)GetValue(TraceImageProperty);
            }

            set
            {
                SetValue(TraceImageProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the Error status string.
        /// </summary>
        public string ErrorImageValue
        {
            get
            {
                return (string)GetValue(ErrorImageValueProperty);
            }

            set
            {
                SetValue(ErrorImageValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the Warning status string.
        /// </summary>
        public string WarningImageValue
        {
            get
            {
                return (string)GetValue(WarningImageValueProperty);
            }

            set
            {
                SetValue(WarningImageValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the Information status string.
        /// </summary>
        public string InformationImageValue
        {
            get
            {
                return (string)GetValue(InformationImageValueProperty);
            }

            set
            {
                SetValue(InformationImageValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the Trace status string.
        /// </summary>
        public string TraceImageValue
        {
            get
            {
                return (string)GetValue(TraceImageValueProperty);
            }

            set
            {
                SetValue(TraceImageValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the field name string.
        /// </summary>
        public string FieldName
        {
            get
            {
                return (string)GetValue(FieldNameProperty);
            }

            set
            {
                SetValue(FieldNameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the icon field name string.
        /// </summary>
        public string IconFieldName
        {
            get
            {
                return (string)GetValue(IconFieldNameProperty);
            }

            set
            {
                SetValue(IconFieldNameProperty, value);
            }
        }

        /// <summary>
        /// Runs when the behavior attaches. From then on the grid asks this behavior for unbound
        /// column values.
        /// </summary>
        public override void OnConnectHandlers()
        {
            base.OnConnectHandlers();
            if (AssociatedObject != null)
            {
                _gridControl = AssociatedObject;
                if (_gridControl != null)
                {
                    // The delegate is stored in _eventHandler so that the same instance can be
                    // unsubscribed later.
                    _eventHandler = new GridColumnDataEventHandler(GridControl_CustomUnboundColumnData);
                    _gridControl.CustomUnboundColumnData += _eventHandler;
                }
            }
        }

        /// <summary>
        /// Detaches the handler before base cleanup. If AssociatedObject is already null, nothing
        /// is removed.
        /// </summary>
        public override void OnDisconnectHandlers()
        {
            if (AssociatedObject != null)
            {
                if (_gridControl != null && _eventHandler != null)
                {
                    _gridControl.CustomUnboundColumnData -= _eventHandler;
                }
            }

            base.OnDisconnectHandlers();
        }

        /// <summary>
        /// The grid calls this for unbound column cells, both when it reads a value and when it
        /// writes one.
        /// </summary>
        private void GridControl_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            // Only the icon column is handled. Other unbound columns are left for other handlers.
            if (e.Column.FieldName == IconFieldName)
            {
                // The level is read from the underlying row by field name. A value that is not a
                // string becomes null through the as cast.
                var level = e.GetListSourceFieldValue(FieldName) as string;
                // Only reads get an answer. Writes, and rows with a null or empty level, leave
                // e.Value unset, so the cell stays blank.
                if (e.IsGetData && !string.IsNullOrEmpty(level))
                {
                    e.Value = GetSeverityImage(level);
                }
            }
        }

        /// <summary>
        /// Returns the image of the first severity whose lowered string contains the lowered level,
        /// or null. For example, with WarningImageValue "Warning", a level of "Warn" becomes
        /// "warn". It fails the error test against "error" and passes against "warning", so
        /// WarningImage is returned.
        /// </summary>
        private BitmapImage GetSeverityImage(string level)
        {
            level = level.ToLower();
            // The order of the tests matters for short levels. If the strings were "Warning" and
            // "Information", a level of "in" would match warning first, because "warning" contains
            // "in".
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

            // A null result leaves the cell without an icon.
            return null;
        }
    }
}
