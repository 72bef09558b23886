/*
 * Defines one compile-time string constant; referencing assemblies embed its value when compiled.
 */
namespace Seagull.WindowsServices.Common
{
    public class Constants
    {
        public const string PipeName = "BarTender.6ACA8518D7C04B239894467B13A7E09B";
    }
}
