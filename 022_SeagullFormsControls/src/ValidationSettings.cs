using Seagull.Forms.Controls.Properties;

namespace Seagull.Forms.Controls
{
	/// <summary>
	/// The input rules of a data entry field: length limits, case conversion and a character
	/// filter. The filter's kind is CharacterFilterMaskType: one of the ValidationMask names,
	/// "Custom" (CharacterFilterCustomCharacters), "InputMask" (CharacterFilterInputMask with its
	/// place holder, direction and literal options) or "RegularExpression".
	/// </summary>
	public class ValidationSettings
	{
		public ValidationSettings()
		{
			this.CharacterFilterPlaceHolder = "_";
		}

		/// <summary>
		/// Gets or sets the most characters the field takes; 0 means no limit.
		/// </summary>
		public int MaxLength { get; set; }

		/// <summary>
		/// Gets or sets the fewest characters the field must hold; 0 means none are required.
		/// </summary>
		public int MinLength { get; set; }

		public bool ConvertToUpperCase { get; set; }

		public bool ConvertToLowerCase { get; set; }

		public string CharacterFilterMaskType { get; set; }

		public string CharacterFilterCustomCharacters { get; set; }

		public string CharacterFilterInputMask { get; set; }

		public string CharacterFilterPlaceHolder { get; set; }

		public bool CharacterFilterRightToLeft { get; set; }

		public bool CharacterFilterRemoveLiteral { get; set; }

		public string CharacterFilterRegularExpression { get; set; }

		/// <summary>
		/// Gets the message of the last check ValidateAndReportError failed.
		/// </summary>
		public string ErrorMessage { get; private set; }

		/// <summary>
		/// Applies the case conversion (lower case wins) and cuts the text to MaxLength. Returns
		/// true when the text was changed; null text is left alone.
		/// </summary>
		public bool ValidateAndFix(ref string text)
		{
			if (text == null)
			{
				return false;
			}

			string fixedText = text;
			if (this.ConvertToLowerCase)
			{
				fixedText = fixedText.ToLower();
			}
			else if (this.ConvertToUpperCase)
			{
				fixedText = fixedText.ToUpper();
			}

			if (this.MaxLength > 0 && fixedText.Length > this.MaxLength)
			{
				fixedText = fixedText.Substring(0, this.MaxLength);
			}

			bool changed = fixedText != text;
			text = fixedText;
			return changed;
		}

		/// <summary>
		/// Returns true, with ErrorMessage set, when the text breaks the length rules: an empty
		/// text where characters are required, or one shorter than MinLength.
		/// </summary>
		public bool ValidateAndReportError(string text)
		{
			int length = text == null ? 0 : text.Length;
			if (this.MinLength > 0 && length == 0)
			{
				this.ErrorMessage = Resources.SpecifyValue;
				return true;
			}

			if (length < this.MinLength)
			{
				this.ErrorMessage = Resources.NumberOfCharactersRequired + ": " + this.MinLength;
				return true;
			}

			this.ErrorMessage = null;
			return false;
		}
	}

	/// <summary>
	/// The characters each named character filter accepts, as regular expression character
	/// classes.
	/// </summary>
	public static class ValidationMask
	{
		public const string NumericOnly = "[0-9]";

		public const string CurrencyOnly = @"[-0-9.,$\u00a2-\u00a5\u20ac]";

		public const string AlphaOnly = @"\p{L}";

		public const string AlphanumericOnly = @"[\p{L}0-9]";

		public const string HexadecimalOnly = "[0-9A-Fa-f]";

		/// <summary>
		/// The characters common to every national variant of ISO 646.
		/// </summary>
		public const string ISO646Invariant = @"[A-Za-z0-9 !""%&'()*+,\-./:;<=>?_]";
	}
}
