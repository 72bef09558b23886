/*
 * Builds a new action object, with a display name already set, for a type chosen from a fixed
 * list. A caller passes one ActionTypeId member to the static factory method. The method creates
 * the matching action class and takes its name from the Resources string table. For many of the
 * text-handling actions, it also points the input field at the tagged event data variable, so the
 * action works on the incoming data until someone changes it. No state is kept between calls. Each
 * call returns a fresh object, or null for ReadDatabaseData and for any value the switch does not
 * list.
 */
using System;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
   /// <summary>
   /// Has no instance members and holds only the type list and the static factory method, so it
   /// never needs to be constructed.
   /// </summary>
   public class IntegrationActionFactory
   {
      /// <summary>
      /// No member has an explicit value, so each number comes from its position: Print is 0,
      /// PrintBatch is 1, CommandLinePrint is 2, and ActionGroup, the 45th member, is 44.
      /// Inserting, removing or reordering members shifts the number of every member after that
      /// point. A new member also needs its own case in CreateIntegrationAction, or it reaches the
      /// default branch and gets null.
      /// </summary>
      public enum ActionTypeId
      {
         Print,
         PrintBatch,
         CommandLinePrint,
         IntegrationScript,
         SearchAndReplace,
         SearchAndInsertBefore,
         SearchAndInsertAfter,
         SearchAndDelete,
         SearchAndDeleteEverythingBefore,
         SearchAndDeleteEverythingAfter,
         InsertBeforeStartOfSourceText,
         InsertAfterEndOfSourceText,
         XSLStyleSheet,
         BTXMLPrintResponseToIBMWebSphereSensorEvents,
         IBMWebSphereSensorEventsToBTXML,
         IBMWebSphereSensorEventsToBTXMLWithPrintStatus,
         OracleWMSAndMSCAPrintReponseToBTXML,
         SAPAIIToBTXML,
         ReadSerialPort,
         ReadSocketData,
         ReadDatabaseData,
         LoadFileToVariables,
         SaveFile,
         WriteSerialPort,
         SendSocketData,
         SendWebRequest,
         SendEmail,
         SendMessageQueue,
         WriteMessage,
         SetVariable,
         ForEachDatabaseRecord,
         CopyFile,
         DeleteFile,
         MoveFile,
         RenameFile,
         CreateFolder,
         WaitForFile,
         CSNETScript,
         VBNETScript,
         ShellCommand,
         PowerShellCommand,
         Delay,
         TransformTextToRecordSet,
         BTXMLScript,
         ActionGroup
      }

      /// <summary>
      /// Returns a newly built action with its Name set and, where a case needs them, its type and
      /// default input filled in; the caller owns the object and can change any of these
      /// afterwards. For example, SearchAndDelete yields a StringTransformAction with Type Delete
      /// and Source set to the event data reference. Null comes back for ReadDatabaseData and for
      /// any value outside the declared members, such as (ActionTypeId)99, so callers must check
      /// the result before using it.
      /// </summary>
      public static IntegrationAction CreateIntegrationAction( ActionTypeId typeId )
      {
         // The tagged reference to the event data variable is built once, before the switch, and
         // shared by every case that defaults an input to it; cases that never use it still make
         // this call.
         string integrationScriptVariable = VariableNames.GetVariableWithTags( VariableNames.EventData );

         // Each case returns directly, so nothing falls through to the next case and the order of
         // the cases does not change any result.
         switch ( typeId )
         {
            // Print gets only a name; every other setting keeps the action class's own constructor
            // defaults.
            case IntegrationActionFactory.ActionTypeId.Print:
               PrintAction printAction = new PrintAction();
               printAction.Name= Resources.NewActionWizard_PrintAction_Name;

               return printAction;

            // Here the batch action reads its BTXML from a file data target, unlike the
            // BTXMLScript case further down, which builds the same class with inline text from the
            // event data.
            case IntegrationActionFactory.ActionTypeId.PrintBatch:
               BarTenderBatchAction printActionBatch = new BarTenderBatchAction();
               printActionBatch.Name = Resources.NewActionWizard_PrintBatchAction_Name;
               printActionBatch.BatchXml = DataTarget.CreateFileDataTarget();

               return printActionBatch;

            // The command line is seeded with the literal text "/P" rather than left empty.
            case IntegrationActionFactory.ActionTypeId.CommandLinePrint:
               BarTenderCommandLineAction bartenderCommandLineAction = new BarTenderCommandLineAction();
               bartenderCommandLineAction.Name = Resources.NewActionWizard_CommandLinePrintAction_Name;
               bartenderCommandLineAction.CommandLine = DataTarget.CreateDataTarget( "/P" );

               return bartenderCommandLineAction;

            // The script text starts as the event data variable reference, so the script operates
            // on the incoming data by default.
            case IntegrationActionFactory.ActionTypeId.IntegrationScript:
               IntegrationCommandScriptAction integrationScriptAction = new IntegrationCommandScriptAction();
               integrationScriptAction.Name = Resources.NewActionWizard_IntegrationScriptAction_Name;
               integrationScriptAction.Script = DataTarget.CreateDataTarget( integrationScriptVariable );

               return integrationScriptAction;

            // The eight string-transform cases from here share one pattern: a
            // StringTransformAction whose Source is the event data variable, differing only in the
            // name resource and the StringTransformType they set.
            case IntegrationActionFactory.ActionTypeId.SearchAndReplace:
               var searchAndReplaceAction = new StringTransformAction();
               searchAndReplaceAction.Name = Resources.NewActionWizard_SearchAndReplaceAction_Name;
               searchAndReplaceAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );
               searchAndReplaceAction.Type = StringTransformType.Replace;

               return searchAndReplaceAction;

            case IntegrationActionFactory.ActionTypeId.SearchAndInsertBefore:
               var searchAndInsertBeforeAction = new StringTransformAction();
               searchAndInsertBeforeAction.Name = Resources.NewActionWizard_SearchAndInsertBeforeAction_Name;
               searchAndInsertBeforeAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );
               searchAndInsertBeforeAction.Type = StringTransformType.InsertBefore;

               return searchAndInsertBeforeAction;

            case IntegrationActionFactory.ActionTypeId.SearchAndInsertAfter:
               var searchAndInsertAfterAction = new StringTransformAction();
               searchAndInsertAfterAction.Name = Resources.NewActionWizard_SearchAndInsertAfterAction_Name;
               searchAndInsertAfterAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );
               searchAndInsertAfterAction.Type = StringTransformType.InsertAfter;

               return searchAndInsertAfterAction;

            case IntegrationActionFactory.ActionTypeId.SearchAndDelete:
               var searchAndDeleteAction = new StringTransformAction();
               searchAndDeleteAction.Name = Resources.NewActionWizard_SearchAndDeleteAction_Name;
               searchAndDeleteAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );
               searchAndDeleteAction.Type = StringTransformType.Delete;

               return searchAndDeleteAction;

            // The enum names and the transform types do not pair by wording:
            // SearchAndDeleteEverythingBefore sets DeleteBeforeEndOfSourceText, and the next case,
            // SearchAndDeleteEverythingAfter, sets DeleteAfterStartOfSourceText, so this switch is
            // what defines the pairing.
            case IntegrationActionFactory.ActionTypeId.SearchAndDeleteEverythingBefore:
               var searchAndDeleteEverythingBeforeAction = new StringTransformAction();
               searchAndDeleteEverythingBeforeAction.Name = Resources.NewActionWizard_SearchAndDeleteEverythingBeforeAction_Name;
               searchAndDeleteEverythingBeforeAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );
               searchAndDeleteEverythingBeforeAction.Type = StringTransformType.DeleteBeforeEndOfSourceText;

               return searchAndDeleteEverythingBeforeAction;

            case IntegrationActionFactory.ActionTypeId.SearchAndDeleteEverythingAfter:
               var searchAndDeleteEverythingAfterAction = new StringTransformAction();
               searchAndDeleteEverythingAfterAction.Name = Resources.NewActionWizard_SearchAndDeleteEverythingAfterAction_Name;
               searchAndDeleteEverythingAfterAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );
               searchAndDeleteEverythingAfterAction.Type = StringTransformType.DeleteAfterStartOfSourceText;

               return searchAndDeleteEverythingAfterAction;

            case IntegrationActionFactory.ActionTypeId.InsertBeforeStartOfSourceText:
               var insertBeforeStartOfSourceTextAction = new StringTransformAction();
               insertBeforeStartOfSourceTextAction.Name = Resources.NewActionWizard_InsertBeforeStartOfSourceTextAction_Name;
               insertBeforeStartOfSourceTextAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );
               insertBeforeStartOfSourceTextAction.Type = StringTransformType.InsertBeforeStartOfSourceText;

               return insertBeforeStartOfSourceTextAction;

            case IntegrationActionFactory.ActionTypeId.InsertAfterEndOfSourceText:
               var insertAfterEndOfSourceTextAction = new StringTransformAction();
               insertAfterEndOfSourceTextAction.Name = Resources.NewActionWizard_InsertAfterEndOfSourceTextAction_Name;
               insertAfterEndOfSourceTextAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );
               insertAfterEndOfSourceTextAction.Type = StringTransformType.InsertAfterEndOfSourceText;

               return insertAfterEndOfSourceTextAction;

            // The general XSL case sets TransformType to None instead of one of the predefined
            // transforms that the five cases after it select on the same XslTransformAction class.
            case IntegrationActionFactory.ActionTypeId.XSLStyleSheet:
               var xslAction = new XslTransformAction();
               xslAction.Name = Resources.NewActionWizard_XSLStyleSheetAction_Name;
               xslAction.TransformType = XslTransformType.None;
               xslAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );

               return xslAction;

            // Unlike the other XSL cases, this one reads from the tagged Response variable rather
            // than the event data, and it selects the transform type whose name ends in 2.
            case IntegrationActionFactory.ActionTypeId.BTXMLPrintResponseToIBMWebSphereSensorEvents:
               var sensorEventAction = new XslTransformAction();
               sensorEventAction.Name = Resources.NewActionWizard_BTXMLPrintResponseToIBMWebSphereSensorEventsAction_Name;
               sensorEventAction.TransformType = XslTransformType.BTXMLPrintResponseToIBMWebSphereSensorEvents2;
               sensorEventAction.Source = DataTarget.CreateDataTarget( VariableNames.GetVariableWithTags( VariableNames.Response ) );

               return sensorEventAction;

            case IntegrationActionFactory.ActionTypeId.IBMWebSphereSensorEventsToBTXML:
               var iBMWebSphereSensorEventsToBTXMLAction = new XslTransformAction();
               iBMWebSphereSensorEventsToBTXMLAction.Name = Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLAction_Name;
               iBMWebSphereSensorEventsToBTXMLAction.TransformType = XslTransformType.IBMWebSphereSensorEventsToBTXML;
               iBMWebSphereSensorEventsToBTXMLAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );

               return iBMWebSphereSensorEventsToBTXMLAction;

            case IntegrationActionFactory.ActionTypeId.IBMWebSphereSensorEventsToBTXMLWithPrintStatus:
               var iBMWebSphereSensorEventsToBTXMLWithPrintStatusAction = new XslTransformAction();
               iBMWebSphereSensorEventsToBTXMLWithPrintStatusAction.Name = Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLWithPrintStatusAction_Name;
               iBMWebSphereSensorEventsToBTXMLWithPrintStatusAction.TransformType = XslTransformType.IBMWebSphereSensorEventsToBTXMLWithPrintStatus;
               iBMWebSphereSensorEventsToBTXMLWithPrintStatusAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );

               return iBMWebSphereSensorEventsToBTXMLWithPrintStatusAction;

            case IntegrationActionFactory.ActionTypeId.OracleWMSAndMSCAPrintReponseToBTXML:
               var oracleWMSAndMSCAPrintResponseToBTXML = new XslTransformAction();
               oracleWMSAndMSCAPrintResponseToBTXML.Name = Resources.NewActionWizard_OracleWMSAndMSCAPrintRequestToBTXMLAction_Name;
               oracleWMSAndMSCAPrintResponseToBTXML.TransformType = XslTransformType.OracleWMSAndMSCAPrintRequestToBTXML;
               oracleWMSAndMSCAPrintResponseToBTXML.Source = DataTarget.CreateDataTarget( integrationScriptVariable );

               return oracleWMSAndMSCAPrintResponseToBTXML;

            // Same shape as the XSL cases above: event data as the source, with the SAP
            // print-demand-to-BTXML transform type selected.
            case IntegrationActionFactory.ActionTypeId.SAPAIIToBTXML:
               var SAPAIIAction = new XslTransformAction();
               SAPAIIAction.Name = Resources.NewActionWizard_SAPAIIToBTXML_Name;
               SAPAIIAction.TransformType = XslTransformType.SAP_AII_PRINTDEMAND_TO_BTXML;
               SAPAIIAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );

               return SAPAIIAction;

            // The serial-port and socket read actions get only a name; all their other settings
            // keep the class defaults.
            case IntegrationActionFactory.ActionTypeId.ReadSerialPort:
               var readSerialPortAction = new ReadSerialPortAction();
               readSerialPortAction.Name = Resources.NewActionWizard_ReadSerialPortAction_Name;

               return readSerialPortAction;

            case IntegrationActionFactory.ActionTypeId.ReadSocketData:
               var readSocketDataAction = new ReadSocketAction();
               readSocketDataAction.Name = Resources.NewActionWizard_ReadSocketDataAction_Name;

               return readSocketDataAction;

            // No action is built for this type: the case returns null just as the default branch
            // does, so callers must be ready to get nothing back for it.
            case IntegrationActionFactory.ActionTypeId.ReadDatabaseData:
               return null;

            // Gets only a name; the file to load keeps its class default.
            case ActionTypeId.LoadFileToVariables:
               var loadFileToVariables = new LoadFileAction();
               loadFileToVariables.Name = Resources.NewActionWizard_LoadFileToVariablesAction_Name;

               return loadFileToVariables;

            // The save, serial-write, socket-send, web-request, e-mail, message-queue and message
            // actions in the cases below each take the event data variable as their output text.
            // They place it in whichever property their class exposes: Source for save, socket and
            // web request, Message for the serial write and message actions, and Body for e-mail
            // and message queue.
            case ActionTypeId.SaveFile:
               var saveFileAction = new SaveFileAction();
               saveFileAction.Name = Resources.NewActionWizard_SaveFileAction_Name;
               saveFileAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );

               return saveFileAction;

            case ActionTypeId.WriteSerialPort:
               var writeSerialPortAction = new WriteSerialPortAction();
               writeSerialPortAction.Name = Resources.NewActionWizard_WriteSerialPortAction_Name;
               writeSerialPortAction.Message = DataTarget.CreateDataTarget( integrationScriptVariable );

               return writeSerialPortAction;

            case ActionTypeId.SendSocketData:
               var sendSocketDataAction = new SendSocketAction();
               sendSocketDataAction.Name = Resources.NewActionWizard_SendSocketDataAction_Name;
               sendSocketDataAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );

               return sendSocketDataAction;

            case ActionTypeId.SendWebRequest:
               var sendWebRequestAction = new SendWebRequestAction();
               sendWebRequestAction.Name = Resources.NewActionWizard_SendWebRequestAction_Name;
               sendWebRequestAction.Source = DataTarget.CreateDataTarget( integrationScriptVariable );

               return sendWebRequestAction;

            case ActionTypeId.SendEmail:
               SendEmailAction sendEmailAction = new SendEmailAction();
               sendEmailAction.Name = Resources.NewActionWizard_SendEmailAction_Name;
               sendEmailAction.Body = DataTarget.CreateDataTarget( integrationScriptVariable );

               return sendEmailAction;

            case ActionTypeId.SendMessageQueue:
               SendMessageQueueAction sendMessageQueueAction = new SendMessageQueueAction();
               sendMessageQueueAction.Name = Resources.NewActionWizard_SendMessageQueueAction_Name;
               sendMessageQueueAction.Body = DataTarget.CreateDataTarget( integrationScriptVariable );

               return sendMessageQueueAction;

            case ActionTypeId.WriteMessage:
               var messageAction = new MessageAction();
               messageAction.Name = Resources.NewActionWizard_WriteMessageAction_Name;
               messageAction.Message = DataTarget.CreateDataTarget( integrationScriptVariable );

               return messageAction;

            // SetVariable, ForEachDatabaseRecord and the file and folder actions that follow, up
            // to WaitForFile, get only a name; every other setting keeps the class defaults.
            case ActionTypeId.SetVariable:
               var setVariablesAction = new SetVariablesAction();
               setVariablesAction.Name = Resources.NewActionWizard_SetVariableAction_Name;

               return setVariablesAction;

            case ActionTypeId.ForEachDatabaseRecord:
               var forEachDatabaseRecordAction = new ForEachDatabaseRecordAction();
               forEachDatabaseRecordAction.Name = Resources.NewActionWizard_ForEachDatabaseRecordAction_Name;

               return forEachDatabaseRecordAction;

            case ActionTypeId.CopyFile:
               var copyFileAction = new CopyFileAction();
               copyFileAction.Name = Resources.NewActionWizard_CopyFileAction_Name;

               return copyFileAction;

            case ActionTypeId.DeleteFile:
               var deleteFileAction = new DeleteFileAction();
               deleteFileAction.Name = Resources.NewActionWizard_DeleteFileAction_Name;

               return deleteFileAction;

            case ActionTypeId.MoveFile:
               var moveFileAction = new MoveFileAction();
               moveFileAction.Name = Resources.NewActionWizard_MoveFileAction_Name;

               return moveFileAction;

            case ActionTypeId.RenameFile:
               var renameFileAction = new RenameFileAction();
               renameFileAction.Name = Resources.NewActionWizard_RenameFileAction_Name;

               return renameFileAction;

            case ActionTypeId.CreateFolder:
               var createFolderAction = new CreateFolderAction();
               createFolderAction.Name = Resources.NewActionWizard_CreateFolderAction_Name;

               return createFolderAction;

            case ActionTypeId.WaitForFile:
               var waitForFileAction = new WaitForFileAction();
               waitForFileAction.Name = Resources.NewActionWizard_WaitForFileAction_Name;

               return waitForFileAction;

            // Both .NET script cases build the same ScriptAction class and differ only in the
            // DotNetScriptType they set, CSNET here and VBNET in the next case; the script text
            // keeps its class default.
            case ActionTypeId.CSNETScript:
               var csNetScriptAction = new ScriptAction();
               csNetScriptAction.Name = Resources.NewActionWizard_CSNETScriptAction_Name;
               csNetScriptAction.Type = DotNetScriptType.CSNET;

               return csNetScriptAction;

            case ActionTypeId.VBNETScript:
               var vbNetScriptAction = new ScriptAction();
               vbNetScriptAction.Name = Resources.NewActionWizard_VBNETScriptAction_Name;
               vbNetScriptAction.Type = DotNetScriptType.VBNET;

               return vbNetScriptAction;

            // Shell and PowerShell commands both take their command from a file data target, and
            // both turn off command output logging explicitly rather than relying on the class
            // default.
            case ActionTypeId.ShellCommand:
               var shellCommandAction = new ShellCommandAction();
               shellCommandAction.Name = Resources.NewActionWizard_ShellCommandAction_Name;
               shellCommandAction.Command = DataTarget.CreateFileDataTarget();
               shellCommandAction.LogCommandOutput = false;

               return shellCommandAction;

            case ActionTypeId.PowerShellCommand:
               var powerShellCommandAction = new PowerShellCommandAction();
               powerShellCommandAction.Name = Resources.NewActionWizard_PowerShellCommandAction_Name;
               powerShellCommandAction.Command = DataTarget.CreateFileDataTarget();
               powerShellCommandAction.LogCommandOutput = false;

               return powerShellCommandAction;

            // Gets only a name; the delay length keeps its class default.
            case ActionTypeId.Delay:
               var delayAction = new DelayAction();
               delayAction.Name = Resources.NewActionWizard_DelayAction_Name;

               return delayAction;

            // This is the only named case whose name is a fixed English literal rather than a
            // string from the Resources table.
            case ActionTypeId.TransformTextToRecordSet:
               var transformTextToRecordSetAction = new TransformTextToRecordSetAction();
               transformTextToRecordSetAction.Name = "Transform Text To Record Set";

               return transformTextToRecordSetAction;

            // Builds a BarTenderBatchAction, the same class as PrintBatch, but takes its BTXML
            // inline from the event data variable instead of from a file target.
            case IntegrationActionFactory.ActionTypeId.BTXMLScript:
               var sendXMLPrint = new BarTenderBatchAction();
               sendXMLPrint.Name = Resources.NewActionWizard_BTXMLAction_Name;
               sendXMLPrint.BatchXml = DataTarget.CreateDataTarget( integrationScriptVariable );

               return sendXMLPrint;

            // Creates an ActionGroup with only a name; this method adds no child actions to it.
            case IntegrationActionFactory.ActionTypeId.ActionGroup:
               var integrationActionGroup = new ActionGroup();
               integrationActionGroup.Name = Resources.NewActionWizard_ActionGroupAction_Name;

               return integrationActionGroup;

            // Reached only by values that are not declared members, since every declared member
            // has its own case above.
            default:
               return null;
         }
      }
   }
}
