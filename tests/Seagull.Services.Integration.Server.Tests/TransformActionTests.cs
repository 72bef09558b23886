/*
 * Runs XSL, string and text-to-record-set transform actions inside deployed integrations and
 * checks their output through the name of a folder the last action creates. Each test chains
 * actions through variables: one sets or computes a value, the next reads it as %Name%, and the
 * folder action turns the final value into a directory under Folder. The shared style sheet
 * handles both an Order document and the NewDataSet that a record set is transformed from.
 */
using System.IO;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	using Integration = global::BarTender.Services.Integrations.Integration;

	/// <summary>
	/// The XSL, string and text-to-record-set transforms of a deployed integration.
	/// </summary>
	public class TransformActionTests : IntegrationFileRun
	{
		/// <summary>
		/// A style sheet writing Item-Qty of an order, or of each record of a record set joined by +.
		/// </summary>
		private const string Xsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/>" +
			"<xsl:template match=\"/Order\"><xsl:value-of select=\"Item\"/>-<xsl:value-of select=\"Qty\"/></xsl:template>" +
			"<xsl:template match=\"/NewDataSet\"><xsl:for-each select=\"*\"><xsl:value-of select=\"Name\"/>+</xsl:for-each></xsl:template></xsl:stylesheet>";

		/// <summary>
		/// Builds an XSL action that reads its input from source and stores the text output in the
		/// variable named by output.
		/// </summary>
		private static XslTransformAction Transform(DataTarget source, string xsl, string output)
		{
			return new XslTransformAction { Source = source, XSL = { Value = xsl }, TransformOutputVariable = output };
		}

		[Fact]
		public void XslTransformsAFileIntoAVariableAndABrokenStyleSheetFailsItsAction()
		{
			string order = Path.Combine(Folder, "order.xml");
			File.WriteAllText(order, "<Order><Item>Widget</Item><Qty>3</Qty></Order>");
			// The style sheet stops after an open template element, so loading it fails with a
			// message naming xsl:template.
			var broken = Transform(new DataTarget { DataSystem = new FileDataSystem(order) }, "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:template>", "Label");
			broken.IgnoreErrors = true;

			// The broken action runs first, and IgnoreErrors lets the valid transform still write
			// Widget-3 into Label.
			Integration integration = Deploy(OneEvent(), broken, Transform(new DataTarget { DataSystem = new FileDataSystem(order) }, Xsl, "Label"), MakeFolder("%Label%"));

			Assert.Equal(WaitStatus.Completed, integration.Wait(10000));
			Assert.True(Directory.Exists(Path.Combine(Folder, "Widget-3")));
			IntegrationAction ran = integration.Actions.Actions[0];
			Assert.Equal(IntegrationActionStatus.Faulted, ran.Status);
			Assert.Contains("xsl:template", ran.LastErrorMessage);
		}

		[Fact]
		public void StringTransformReplacesWildcardMatchesUpToTheMaximumAndCutsAfterARegularExpression()
		{
			var input = new SetVariablesAction();
			input.Private_VariableDictionary["Raw"] = "a1b a2b a3b;rest";
			// With the wildcard a?b and MaxOccurrences 2, a1b and a2b become the value of New, x,
			// and a3b stays, giving x x a3b;rest.
			var replace = new StringTransformAction { Source = { Value = "%Raw%" }, SearchText = "a?b", NewText = "%New%", MaxOccurrences = 2, OutputVariableName = "Step" };
			var newText = new SetVariablesAction();
			newText.Private_VariableDictionary["New"] = "x";
			// The regular expression matches a, a digit, then b, so the last match is a3b;
			// everything after it is dropped, leaving x x a3b.
			var cut = new StringTransformAction { Source = { Value = "%Step%" }, Type = StringTransformType.DeleteEverythingAfter, SearchSyntax = StringTransformSearchSyntax.RegularExpression, SearchText = "a\\db", OutputVariableName = "Done" };

			// newText must come before replace, because %New% in NewText is resolved when replace
			// runs.
			Integration integration = Deploy(OneEvent(), input, newText, replace, cut, MakeFolder("%Done%"));

			Assert.Equal(WaitStatus.Completed, integration.Wait(10000));
			Assert.True(Directory.Exists(Path.Combine(Folder, "x x a3b")));
		}

		[Fact]
		public void TextBecomesARecordSetAsTheSetupsTextFileReadsIt()
		{
			string sample = Path.Combine(Folder, "sample.csv");
			// The sample file holds only the header, and together with the ; delimiter of
			// TextFileSetup it sets the columns the text is read into.
			File.WriteAllText(sample, "Id;Name\r\n");
			var input = new SetVariablesAction();
			// The quotes keep the ; in Gad;get as data rather than a field break, so the second
			// record's Name is Gad;get.
			input.Private_VariableDictionary["Csv"] = "Id;Name\r\n1;Widget\r\n2;\"Gad;get\"\r\n";
			var toRecordSet = new TransformTextToRecordSetAction { ConnectionInfo = TextFileSetup(sample, ";"), Text = { Value = "%Csv%" }, RecordSetVariableName = "Rows" };

			Integration integration = Deploy(OneEvent(), input, toRecordSet, Transform(new DataTarget { Value = "%Rows%" }, Xsl, "Names"), MakeFolder("%Names%"));

			Assert.Equal(WaitStatus.Completed, integration.Wait(10000));
			// The style sheet writes each record's Name followed by +.
			Assert.True(Directory.Exists(Path.Combine(Folder, "Widget+Gad;get+")));
		}
	}
}
