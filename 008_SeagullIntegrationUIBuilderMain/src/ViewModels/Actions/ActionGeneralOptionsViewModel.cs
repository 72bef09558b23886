namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    using Caliburn.Micro;
    using Framework;
    using Utilities;
    using global::BarTender.Services.Integrations;
    using System.Windows;
    using DevExpress.Data.Filtering;
    using Models.Core;

    /// <summary>
    /// ViewModel for ActionGeneralOptionsView
    /// </summary>
    public class ActionGeneralOptionsViewModel : IntegrationActionGeneralOptionsViewModelBase
    {
        /// <summary>
        /// One criteria object is cached per condition run type, so switching between single-line
        /// and multi-line keeps each condition. The action itself holds only the expression for its
        /// current run type.
        /// </summary>
        private VariableListProvider _variableListProvider;
        private IntegrationAction _action;
        private bool _canEditRunType;
        private VariableCriteria _singleLineConditionCriteria;
        private VariableCriteria _multiLineConditionCriteria;

        /// <summary>
        /// Initializes a new instance of the ActionGeneralOptionsViewModel class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="associatedActionViewModel">The associated action view model.</param>
        /// <param name="variableListProvider">The variable list provider.</param>
        public ActionGeneralOptionsViewModel(IntegrationAction action, ActionViewModelBase associatedActionViewModel, VariableListProvider variableListProvider)
            : base(action)
        {
            _action = action;
            AssociatedActionViewModelBase = associatedActionViewModel;
            _variableListProvider = variableListProvider;
            // The run type is editable by default; CanEditRunType is the only way to turn this
            // off.
            _canEditRunType = true;

            // Only the criteria for the stored run type is prepared. The other stays null until
            // SetRunType first selects it.
            PrepareVariableCriteria();
        }

        #region [ Properties ]

        /// <summary>
        /// Gets or sets the type of the run.
        /// </summary>
        /// <value>
        /// The type of the run.
        /// </value>
        public ActionRunType RunType
        {
            get
            {
                return _action.RunType;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(RunType, value, settingValue =>
                {
                    // SetRunType is public and applies without undo; this setter is the undoable
                    // path.
                    SetRunType(settingValue);
                });
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether can edit run type.
        /// </summary>
        public bool CanEditRunType
        {
            get
            {
                return _canEditRunType;
            }
            set
            {
                if (_canEditRunType != value)
                {
                    _canEditRunType = value;

                    NotifyOfPropertyChange(() => CanEditRunType);
                }
            }
        }

        /// <summary>
        /// Gets or sets the single line condition criteria.
        /// </summary>
        /// <value>
        /// The single line condition criteria.
        /// </value>
        public VariableCriteria SingleLineConditionCriteria
        {
            get { return _singleLineConditionCriteria;}
            set
            {
                UndoRedoOperation.SubmitAndExecute(_singleLineConditionCriteria, value, settingValue =>
                {
                    // Both criteria setters write the same ConditionExpression, so whichever was
                    // set last is the one the action holds.
                    _action.ConditionExpression = (ActionConditionExpression)settingValue;
                    _singleLineConditionCriteria = settingValue;

                    NotifyOfPropertyChange(() => SingleLineConditionCriteria);
                });
            }
        }

        /// <summary>
        /// Gets or sets the multi line condition criteria.
        /// </summary>
        /// <value>
        /// The multi line condition criteria.
        /// </value>
        public VariableCriteria MultiLineConditionCriteria
        {
            get { return _multiLineConditionCriteria; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_multiLineConditionCriteria, value, settingValue =>
                {
                    _action.ConditionExpression = (ActionConditionExpression)settingValue;
                    _multiLineConditionCriteria = settingValue;

                    NotifyOfPropertyChange(() => MultiLineConditionCriteria);
                    // The string is derived from the criteria, so it changes with it.
                    NotifyOfPropertyChange(() => MultiLineConditionString);
                });
            }
        }

        /// <summary>
        /// Gets the multi line condition criteria as a string equivalent.
        /// </summary>
        public string MultiLineConditionString
        {
            get
            {
                // Empty when no multi-line criteria exists yet, for example before that run type
                // was ever chosen.
                if (MultiLineConditionCriteria == null)
                {
                    return string.Empty;
                }

                return MultiLineConditionCriteria.CriteriaOperatorString;
            }
        }

        /// <summary>
        /// Gets the condition default variable name.
        /// </summary>
        public string ConditionDefaultVariableName
        {
            get
            {
                if (_variableListProvider == null)
                {
                    // This fallback name matches the one in GetDefaultConditionExpression; change
                    // both together.
                    return "IntegrationName";
                }

                return _variableListProvider.GetDefaultInputVariableName();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether should continue remaining actions if there is an error.
        /// </summary>
        /// <value>
        /// <c>true</c> if should continue remaining actions if there is an error; otherwise, <c>false</c>.</value>
        public bool ContinueRemainingActionsIfError
        {
            get
            {
                return _action.IgnoreErrors;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ContinueRemainingActionsIfError, value, settingValue =>
                {
                    _action.IgnoreErrors = settingValue;

                    NotifyOfPropertyChange(() => ContinueRemainingActionsIfError);
                });
            }
        }

        /// <summary>
        /// Gets or sets the ActionViewModelBase associated with this view
        /// </summary>
        public ActionViewModelBase AssociatedActionViewModelBase { get; private set;}

        #endregion [ Properties ]

        #region [ Methods / Interactivity ]
        
        /// <summary>
        /// Sets the type of the run.
        /// </summary>
        /// <param name="newRunType">The new run type.</param>
        public void SetRunType(ActionRunType newRunType)
        {
            _action.RunType = newRunType;

            switch (_action.RunType)
            {
                case ActionRunType.UseSingleLineCondition:
                    // Create a default conditional expression the first time.
                    if (_singleLineConditionCriteria == null)
                    {
                        var conditionExpression = new ActionConditionExpression
                        {
                            Expression = GetDefaultConditionExpression(),
                        };

                        _singleLineConditionCriteria = (VariableCriteria)conditionExpression;
                        _action.ConditionExpression = conditionExpression;
                    }
                    else
                    {
                        _action.ConditionExpression = (ActionConditionExpression)_singleLineConditionCriteria;
                    }
                    NotifyOfPropertyChange(() => SingleLineConditionCriteria);
                    break;
                case ActionRunType.UseMultiLineCondition:
                    // Create a default conditional expression the first time.
                    if (_multiLineConditionCriteria == null)
                    {
                        var conditionExpression = new ActionConditionExpression
                        {
                            Expression = GetDefaultConditionExpression(),
                        };

                        _multiLineConditionCriteria = (VariableCriteria)conditionExpression;
                        _action.ConditionExpression = conditionExpression;
                    }
                    else
                    {
                        _action.ConditionExpression = (ActionConditionExpression)_multiLineConditionCriteria;
                    }
                    NotifyOfPropertyChange(() => MultiLineConditionCriteria);
                    NotifyOfPropertyChange(() => MultiLineConditionString);
                    break;
                default:
                    // Other run types clear the action's condition. The cached criteria are kept
                    // for a later switch back.
                    _action.ConditionExpression = null;
                    break;
            }
            NotifyOfPropertyChange(() => RunType);
        }

        /// <summary>
        /// Prepares the variable criteria.
        /// </summary>
        private void PrepareVariableCriteria()
        {
            // Actions whose run type has no condition are left untouched, and both criteria stay
            // null.
            if (_action.RunType != ActionRunType.UseSingleLineCondition
                && _action.RunType != ActionRunType.UseMultiLineCondition)
                return;

            if (_action.ConditionExpression == null)
            {
                _action.ConditionExpression = new ActionConditionExpression
                {
                    Expression = GetDefaultConditionExpression()
                };
            }
            else
            {
                // A stored expression that TryParse cannot parse, and so yields null for, is
                // replaced by the default. This means the editor always starts from parsable
                // criteria.
                if (ReferenceEquals(CriteriaOperator.TryParse(_action.ConditionExpression.Expression), null))
                {
                    _action.ConditionExpression.Expression = GetDefaultConditionExpression();
                }
            }
            switch (_action.RunType)
            {
                case ActionRunType.UseSingleLineCondition:
                    _singleLineConditionCriteria =
                        (VariableCriteria)_action.ConditionExpression;
                    // Expressions saved without a data type get the provider's default. It is
                    // copied back explicitly so the action and the cached criteria agree.
                    if (string.IsNullOrWhiteSpace(_singleLineConditionCriteria.VariableDataTypeString))
                    {
                        _singleLineConditionCriteria.SetVariableDataTypeStringFromDefault(_variableListProvider);
                        _action.ConditionExpression.VariableDataTypeString =
                            _singleLineConditionCriteria.VariableDataTypeString;
                    }
                    break;
                case ActionRunType.UseMultiLineCondition:
                    _multiLineConditionCriteria =
                        (VariableCriteria)_action.ConditionExpression;
                    if (string.IsNullOrWhiteSpace(_multiLineConditionCriteria.VariableDataTypeString))
                    {
                        _multiLineConditionCriteria.SetVariableDataTypeStringFromDefault(_variableListProvider);
                        _action.ConditionExpression.VariableDataTypeString = _multiLineConditionCriteria.VariableDataTypeString;
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets the default condition expression for single and multi condition expression.
        /// </summary>
        private string GetDefaultConditionExpression()
        {
            var InputVariable = _variableListProvider != null ? _variableListProvider.GetDefaultInputVariableName() : "IntegrationName";

            // The default condition is true when the default input variable has a value.
            return string.Format("Not IsNullOrEmpty([{0}])", VariableNameHelper.AddTags(InputVariable));
        }
        #endregion [ Methods / Interactivity ]
    }
}
