/*
 * Exposes an XSL transform integration action for editing. Two DataTargetSourceViewModel instances
 * cover the XML source and the stylesheet, and the transform type is changed through the undo
 * stack. The help topic is chosen from the current transform type. CanChangeTransformType compares
 * the action's name with the display text of its type, taken from an application resource.
 */
using System.Windows;
using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class XslTransformActionViewModel : ActionViewModelBase
    {
        private XslTransformAction _xslTransformAction;

        public XslTransformActionViewModel(XslTransformAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _xslTransformAction = integrationAction;

            // The source editor is built with no export button and no binary encoding.
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_xslTransformAction.Source, _variableListProvider, false, false);
            bool showExportButton = true;
            // Only the stylesheet editor offers export to a file.
            XSLDataTargetSourceViewModel = new DataTargetSourceViewModel(_xslTransformAction.XSL, _variableListProvider, showExportButton);
        }

        /// <summary>
        /// A Custom transform can always change type; a predefined type is locked while the
        /// action's name still starts with that type's display text.
        /// </summary>
        public bool CanChangeTransformType
        {
            get
            {
                if (_xslTransformAction.TransformType == XslTransformType.Custom)
                {
                    return true;
                }
                var typeText = string.Empty;
                // The resource is an ArrayList of DictionaryEntry pairs mapping transform type to
                // display text, searched by scanning for the matching key.
                var map = Application.Current.FindResource("EnumToStringMap_XSLTransformItemType") as ArrayList;
                foreach (DictionaryEntry pair in map)
                {
                    if ((XslTransformType)pair.Key == _xslTransformAction.TransformType)
                    {
                        typeText = (string)pair.Value;
                        break;
                    }
                }

                // If no text is found the change is allowed; with text "T", a name of "T (2)" is
                // refused and a name of "My action" is allowed.
                return string.IsNullOrEmpty(typeText) || !_xslTransformAction.Name.StartsWith(typeText);
            }

           
        }

        

        public XslTransformType TransformType
        {
            get
            {
                return _xslTransformAction.TransformType;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<XslTransformType>(this.TransformType, value, (XslTransformType settingValue) =>
                {
                    _xslTransformAction.TransformType = settingValue;
                    NotifyOfPropertyChange(() => this.TransformType);
                    // IsCustomType is derived from TransformType, so it is notified along with it.
                    NotifyOfPropertyChange(() => this.IsCustomType);
                });
            }
        }

        public bool IsCustomType
        {
            get { return TransformType == XslTransformType.Custom; }
        }

        public PropertyChangedBase DataTargetSourceViewModel
        {
            get;
            private set;
        }

        public PropertyChangedBase XSLDataTargetSourceViewModel
        {
            get;
            private set;
        }

        public string TransformOutputVariable
        {
            get { return VariableNameHelper.ValidateVariableFormat(_xslTransformAction.TransformOutputVariable); }
            set
            {
                // Unlike the getter, the undo records the raw stored name as the old value.
                UndoRedoOperation.SubmitAndExecute<string>(_xslTransformAction.TransformOutputVariable, value, (string settingValue) =>
                {
                    _xslTransformAction.TransformOutputVariable = VariableNameHelper.ValidateVariableName(settingValue);
                    NotifyOfPropertyChange(() => this.TransformOutputVariable);
                });
            }
        }

        public override string HelpIndex
        {
            get
            {
                // Each predefined transform type has its own help page; any other value falls back
                // to HelpHelper.DefaultHelpIndex.
                switch (TransformType)
                {
                    case XslTransformType.Custom:
                        return "Action_TransformXMLusingXSLT.htm";
                    case XslTransformType.BtXmlToIBMWebSphere:
                        return "Action_BTXMLPrintResIBMWebSphereSensorEvents.htm";
                    case XslTransformType.IBMWebSphereToBtXml:
                        return "Action_IBMWebSphereSensorEventsToBTXML.htm";
                    case XslTransformType.IBMWebSphereToBtXmlPrintStatus:
                        return "Action_IBMWebSphereSensorEventsToBTXMLPrintStatus.htm";
                    case XslTransformType.OracleWmsMsca:
                        return "Action_OracleWMSandMSCA.htm";
                    case XslTransformType.SapAI2GTRST_instance_001:
                        return "Action_SAPAIItoBTXML.htm";

                    default:
                        return HelpHelper.DefaultHelpIndex;
                }
            }
        }
    }
}
