using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Seagull.Framework.Utility;
using Seagull.Framework.Extensions;
using BarTender.Services.Integrations.Actions;

using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
   /// <summary>
   /// Checks command lines against fixed lists of known BarTender parameters. Key matching ignores
   /// case and ignores a leading '/'.
   /// </summary>
   public static class BTCommandLineParameters
   {
      /// <summary>
      /// Parses a command line parameter, such as "/PRNMDL=XYZ".
      /// </summary>
      /// <param name="oneParameter"></param>
      /// <returns></returns>
      public static KeyValuePair<string, string> ParseOneParameter(string oneParameter)
      {
         // Validation runs first, so an unknown key or a bad media handling value throws with the
         // listing message instead of returning a pair.
         Validate(oneParameter);

         List<KeyValuePair<string, string>> clp = CommandLineParameters.Parse(oneParameter, null, true);

         // Only the first parsed pair is returned; any further pairs are dropped.
         return clp[0];
      }

      /// <summary>
      /// Validates a command line using known BarTender command line parameters.
      /// </summary>
      /// <param name="commandline">The command line to validate.</param>
      /// <returns>Returns true if the command line validates; otherwise false.</returns>
      public static bool TryValidate(string commandline)
      {
         // Any exception from Validate, including the one that lists bad parameters, becomes
         // false.
         try
         {
            BTCommandLineParameters.Validate(commandline);
         }
         catch
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Validates a command line using known BarTender command line parameters.
      /// </summary>
      /// <param name="commandline">The command line to validate.</param>
      /// <exception cref="System.Exception">Throws an exception if the command line is invalid.</exception>
      public static void Validate(string commandline)
      {
         //
         // Ignore empty command lines.
         //

         if (String.IsNullOrWhiteSpace(commandline))
            return;

         //
         // Split by whitespace, then validate each individual part.
         //

         List<string> invalidCommandLParameters = new List<string>();

         // Each token is parsed and checked on its own. Every bad token is collected, so the
         // message lists all of them rather than only the first.
         string[] parameters = commandline.SplitByWhitespace();

         foreach (string parameter in parameters)
         {
            // A token such as "@list.txt" is skipped without checks. A lone "@" is not skipped and
            // is validated like any other token.
            bool isAtFilePath = parameter.StartsWith("@") && parameter.Length > 1;

            if (isAtFilePath)
               continue;

            List<KeyValuePair<string, string>> cmdParameters = CommandLineParameters.Parse(parameter, null, true);

            if (cmdParameters.Count < 1)
               invalidCommandLParameters.Add(parameter);
            else
            {
               if (!IsValidBarTenderParameter(cmdParameters[0]))
                  invalidCommandLParameters.Add(parameter);
               else
               {
                  //
                  // Try to validate the media handling value, if specified.
                  //

                  bool ignoreCase = true;

                  // Only the MediaHandling value is checked beyond key and value presence; every
                  // other value is accepted as given.
                  if (String.Compare(cmdParameters[0].Key, "MediaHandling", ignoreCase) == 0)
                  {
                     if (!ValidateMediaHandling(cmdParameters[0].Value))
                        invalidCommandLParameters.Add(parameter);
                  }
               }
            }
         }

         //
         // Throw an exception if the command line is invalid.
         //

         if (invalidCommandLParameters.Count > 0)
         {
            // Example: bad tokens "/XYZ" and "/Q" give the resource text followed by " '/XYZ',
            // '/Q'", with a comma after every entry but the last.
            StringBuilder invalidMessage = new StringBuilder(Resources.BTCommandLine_InvalidParameters);

            for (int index = 0; index < invalidCommandLParameters.Count; index++)
            {
               if (index != invalidCommandLParameters.Count - 1)
                  invalidMessage.AppendFormat(" '{0}',", invalidCommandLParameters[index]);
               else
                  invalidMessage.AppendFormat(" '{0}'", invalidCommandLParameters[index]);
            }

            // A plain Exception is thrown, and TryValidate depends on catching all exceptions.
            throw new Exception(invalidMessage.ToString());
         }
      }

      /// <summary>
      /// Predicate to determine if a parameter/value pair is from the known parameters array.
      /// </summary>
      private static bool IsValidParameter(KeyValuePair<string, string> pair)
      {
         // Keys in _Parameters need a non-empty value, and keys in _ParameterFlags need none. "S"
         // and "?" are in both lists, so they pass with or without a value.
         return Array.Exists<string>(_Parameters, (x) =>
         {
            bool ignoreCase = true;
            return String.Compare(x, pair.Key.TrimStart('/'), ignoreCase) == 0;
         })
         && !String.IsNullOrEmpty(pair.Value);
      }

      /// <summary>
      /// Predicate to determine if a parameter/value pair is from the known parameter flags array.
      /// </summary>
      private static bool IsValidParameterFlag(KeyValuePair<string, string> pair)
      {
         return Array.Exists<string>(_ParameterFlags, (x) =>
         {
            bool ignoreCase = true;
            return String.Compare(x, pair.Key.TrimStart('/'), ignoreCase) == 0;
         })
         && String.IsNullOrEmpty(pair.Value);
      }

      /// <summary>
      /// Combines the above two predicates.
      /// </summary>
      private static bool IsValidBarTenderParameter(KeyValuePair<string, string> pair)
      {
         return IsValidParameter(pair) || IsValidParameterFlag(pair);
      }

      /// <summary>
      /// Validates the media handling parameter.
      /// </summary>
      /// <param name="mediaHandling">The media handling value (argument for /MEDIAHANDLING=).</param>
      /// <returns></returns>
      private static bool ValidateMediaHandling(string mediaHandling)
      {
         // The expected form is "Key=Value;Key=Value", optionally wrapped in double quotes, with
         // inner quotes doubled.
         if (String.IsNullOrWhiteSpace(mediaHandling))
            return false;

         //
         // Trim quotes from media handling value.
         //

         mediaHandling = (String.IsNullOrWhiteSpace(mediaHandling) || !mediaHandling.IsDoubleQuoted())
                         ? mediaHandling : mediaHandling.RemoveDoubleQuotes().Replace("\"\"", "\"");

         //
         // Try to validate each part of the media handling value.
         //

         try
         {
            // Example: "NumberLabels=5;IgnoreCase=true" gives two parts. A part without exactly
            // one '=', such as an empty part after a trailing ';' or "A=B=C", is skipped rather
            // than rejected.
            string[] mhParameters = mediaHandling.Split(';');

            /*
             * DataItemName
             * Action
             * Occurrence
             * DataItemType
             * IgnoreCase
             * NumberLabels
             */

            foreach (string parameter in mhParameters)
            {
               string[] mhValues = parameter.Split(new char[] { '=' });

               if (mhValues.Length != 2)
                  continue;

               for (int i = 0; i < mhValues.Length; i++) { mhValues[i] = mhValues[i].Trim(); }

               // Keys match after trimming and upper-casing. Parsed results are discarded; only a
               // throw from a bad value matters, and the catch below turns it into false. An
               // unknown key rejects the whole value.
               switch (mhValues[0].ToUpper())
               {
                  // DataItemName accepts any value.
                  case "DATAITEMNAME":
                     break;
                  case "ACTION":
                     MediaHandlingAction action = (MediaHandlingAction)Enum.Parse(typeof(MediaHandlingAction), mhValues[1], true);
                     break;
                  case "OCCURRENCE":
                     MediaHandlingOccurrence occurrence = (MediaHandlingOccurrence)Enum.Parse(typeof(MediaHandlingOccurrence), mhValues[1], true);
                     break;
                  case "DATAITEMTYPE":
                     MediaHandlingItemType dataItemType = (MediaHandlingItemType)Enum.Parse(typeof(MediaHandlingItemType), mhValues[1], true);
                     break;
                  case "IGNORECASE":
                     // A string converts to bool only as "true" or "false" in any case, so "1" or
                     // "yes" throws.
                     bool ignoreCase = (bool)Convert.ChangeType(mhValues[1], typeof(bool));
                     break;
                  case "NUMBERLABELS":
                     // A number outside the int range throws an overflow exception, which also
                     // yields false.
                     int numberLabels = (int)Convert.ChangeType(mhValues[1], typeof(int));
                     break;
                  default:
                     return false;
               }
            }

         }
         catch
         {
            return false;
         }

         return true;
      }

      private static readonly string[] _Parameters =
      {
         "F",
         "FA",
         "AF",
         "C",
         "S",
         "PRN",
         "PRNFILE",
         "PRNMDL",
         "PRINTJOBNAME",
         "TRAY",
         "MEDIAHANDLING",
         "UID",
         "PWD",
         "D",
         "R",
         "DBTEXTHEADER",
         "?",
         "W",
         "IDOC",
         "ITD",
         "LicenseServerAddress",
         "LicenseServerAlternateAddress",
         "LicenseServerPort",
         "LicenseServerAlternatePort",
         "LicenseServerTimeout",
         "LicenseServerAlterateTimeout",
         "MIN",
      };

      private static readonly string[] _ParameterFlags =
      {
         "CLOSE",
         "S",
         "P",
         "PD",
         "QP",
         "QPD",
         "FP",
         "FPD",
         "DD",
         "DIDOC",
         "X",
         "XS",
         "XA",
         "RUN",
         "Register",
         "MAX",
         "NOSPLASH",
         "?",
         "HELP",
      };
   }
}
