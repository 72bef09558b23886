/*
 * Edits an XSL transform action: the input data and the XSL each get a data source editor with an
 * export button, the transform type is a preset or Custom, and the output goes to a variable.
 * Changing the type goes through the undo operation and also refreshes IsCustomType. Whether the
 * type may be changed depends on the action's name and a prefix map held in the application's
 * resources. The help topic follows the selected type.
 */
using System;
using Caliburn.Micro;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class XslTransformActionViewModel : ActionViewModelBase
    {
        private XslTransformAction _xslTransformAction;

        public XslTransformActionViewModel(XslTransformAction integrationAction, Integrations.IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _xslTransformAction = integrationAction;
            DataTargetSourceViewModel = new ViewModels.Controls.DataTargetSourceViewModel(_xslTransformAction.Source, _variableListProvider, true, false);
            bool showExportButton = true;
            XSLDataTargetSourceViewModel = new ViewModels.Controls.DataTargetSourceViewModel(_xslTransformAction.XSL, _variableListProvider, showExportButton, false);
        }

        /// <summary>
        /// Custom can always be changed. For a preset, the resource map is searched for that
        /// preset's prefix, and the type stays editable if no prefix is found or the action's name
        /// does not start with it. For example, if the map gives a preset the prefix P and the
        /// action is named P Orders, the type is locked.
        /// </summary>
        public bool CanChangeTransformType
        {
            get
            {
                if(_xslTransformAction.TransformType == XslTransformType.Custom)
                {
                    return true;
                }
                string prefix = string.Empty;
                // FindResource throws when the key is missing from the application resources. Each
                // entry's key is a transform type and its value is the name prefix for that type.
                System.Collections.ArrayList map = System.Windows.Application.Current.FindResource("EnumToStringMap_XSLTransformItemType") as System.Collections.ArrayList;
                foreach(System.Collections.DictionaryEntry item in map)
                {
                    if((XslTransformType)item.Key == _xslTransformAction.TransformType)
                    {
                        prefix = (string)item.Value;
                        break;
                    }
                }
                return string.IsNullOrEmpty(prefix) || !_xslTransformAction.Name.StartsWith(prefix);
            }
        }

        public XslTransformType TransformType
        {
            get { return _xslTransformAction.TransformType; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(TransformType, value,
                    (XslTransformType settingValue) =>
                    {
                        _xslTransformAction.TransformType = settingValue;
                        NotifyOfPropertyChange(() => TransformType);
                        // IsCustomType is derived from TransformType, so it has to be notified
                        // here too.
                        NotifyOfPropertyChange(() => IsCustomType);
                    }
                );
            }
        }

        public bool IsCustomType
        {
            get{return TransformType == XslTransformType.Custom;}
        }

        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }
        public PropertyChangedBase XSLDataTargetSourceViewModel { get; private set; }

        public string TransformOutputVariable
        {
            get { return VariableNameHelper.ValidateVariableFormat(_xslTransformAction.TransformOutputVariable); }
            set
            {
                // The setter stores the name through ValidateVariableName, while the getter shows
                // it through ValidateVariableFormat.
                UndoRedoOperation.SubmitAndExecute(_xslTransformAction.TransformOutputVariable, value,
                    (string settingValue) =>
                    {
                        _xslTransformAction.TransformOutputVariable = VariableNameHelper.ValidateVariableName(settingValue);
                        NotifyOfPropertyChange(() => TransformOutputVariable);
                    }
                );
            }
        }

        /// <summary>
        /// Gives url to external help topic.
        /// </summary>
        /// <value>External help topic path, topic name, or GUID.</value>
        public override string HelpIndex
        {
            get
            {
                // Each preset has its own help page, and any type not listed falls back to
                // HelpHelper.DefaultHelpIndex.
                switch (TransformType)
                {
                    case XslTransformType.Custom:
                        return "Action_TransformXMLusingXSLT.htm";
                    case XslTransformType.BTXMLPrintResult_To_Websphere:
                        return "Action_BTXMLPrintResIBMWebSphereSensorEvents.htm";
                    case XslTransformType.Websphere_To_BTXML:
                        return "Action_IBMWebSphereSensorEventsToBTXML.htm";
                    case XslTransformType.Websphere_To_BTXMLPrintResult:
                        return "Action_IBMWebSphereSensorEventsToBTXMLPrintStatus.htm";
                    case XslTransformType.MSCAToOracleWarehouseManagementSystem:
                        return "Action_OracleWMSandMSCA.htm";
                    case XslTransformType.SAP_AII_To_BTXML:
                        return "Action_SAPAIItoBTXML.htm";
                    default:
                        return HelpHelper.DefaultHelpIndex;
                }
            }
        }
    }
}
