namespace Seagull.Data.Configuration.Utility
{
    using System.Windows;

    /// <summary>   Combines styles. </summary>
    public class MultipleStyleExtension
    {
        /// <summary>   Adds the setters and triggers of one style to another. </summary>
        /// <param name="style">        The style that receives them; a sealed style is left as it is. </param>
        /// <param name="mergeStyle">   The style whose setters and triggers are added. </param>
        public static void Merge(Style style, Style mergeStyle)
        {
            if (style == null || mergeStyle == null || style.IsSealed)
            {
                return;
            }

            foreach (var setter in mergeStyle.Setters)
            {
                style.Setters.Add(setter);
            }

            foreach (var trigger in mergeStyle.Triggers)
            {
                style.Triggers.Add(trigger);
            }
        }
    }
}
