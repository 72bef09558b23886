/*
 * Checks small conversion helpers against fixed inputs. These cover writing and reading variable
 * type lists, mapping text encodings to code pages and back, turning month masks into month
 * numbers, and cloning and checksumming a deployment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BarTender.Services.Integrations.Integrations;
using Xunit;

namespace BarTender.Services.Integrations.Tests
{
	public class HelperTests
	{
		[Fact]
		public void VariableDataTypesAreWrittenInNaturalOrderAndReadBack()
		{
			// Var2 is listed after Var10 and twice with the same type. The result below is sorted
			// by the number in the name, and the exact duplicate is written once, while the pair
			// with a different type is kept.
			var types = new[]
			{
				new KeyValuePair<string, VariableDataType>("Var10", VariableDataType.Text),
				new KeyValuePair<string, VariableDataType>("Var2", VariableDataType.Decimal),
				new KeyValuePair<string, VariableDataType>("Var2", VariableDataType.Decimal),
				new KeyValuePair<string, VariableDataType>("Var2", VariableDataType.Text)
			};

			string text = ActionConditionExpression.ToVariableDataTypeString(types);

			Assert.Equal("(Var2:Decimal),(Var2:Text),(Var10:Text)", text);
			Assert.Equal(
				new[] { "Total:Decimal", "Name:Text" },
				ActionConditionExpression.ToVariableDataTypeEnumerable("(%Total%:Decimal),(a:b:Text),(Name:Text),(X:Date)").Select(p => p.Key + ":" + p.Value));
			Assert.Equal(string.Empty, ActionConditionExpression.ToVariableDataTypeString(new KeyValuePair<string, VariableDataType>[0]));
		}

		[Fact]
		public void TextEncodingsConvertToCodePagesAndBack()
		{
			Assert.Equal(ActionTextEncoding.UnicodeUTF8, 65001.ToActionTextEncoding());
			Assert.Equal(65001, ActionTextEncoding.UnicodeUTF8.ToCodePage());
			Assert.Equal(65001, ActionTextEncoding.UnicodeUTF8.ToSystemTextEncoding().CodePage);
			// Binary has no code page of its own and maps to the platform's default encoding.
			Assert.Equal(System.Text.Encoding.Default, ActionTextEncoding.Binary.ToSystemTextEncoding());

			var error = Assert.Throws<ArgumentException>(() => 12345.ToActionTextEncoding());
			Assert.Equal("Encoding points to an unsupported code page", error.Message);
		}

		[Fact]
		public void MonthMasksGiveMonthNumbers()
		{
			// Bit 0 gives month 1 and bit 11 gives month 12. Bit 12 is dropped, since there is no
			// thirteenth month.
			Assert.Equal(new[] { 1, 12 }, ((Months)(1 | (1 << 11) | (1 << 12))).ToNumberList());
			Assert.Empty(((Months)0).ToNumberList());
		}

		[Fact]
		public void DeploymentCopyIsSeparateAndChecksumFollowsChanges()
		{
			var deployment = new IntegrationDeployment { Name = "Nightly", TargetServer = "print01", GUID = Guid.NewGuid() };
			deployment.Messages.Add("queued");
			deployment.DeploymentSchedule.DeploymentScheduleMethod = DeploymentScheduleMethod.OnSpecifiedDate;

			// The clone gets a new GUID and its own Messages list and schedule, so the changes
			// below leave the original untouched.
			IntegrationDeployment copy = deployment.Clone();
			copy.Messages.Add("copied");
			copy.DeploymentSchedule.DeploymentScheduleMethod = DeploymentScheduleMethod.Immediately;

			Assert.NotEqual(deployment.GUID, copy.GUID);
			Assert.Equal("print01", copy.TargetServer);
			Assert.Equal(new[] { "queued" }, deployment.Messages);
			Assert.Equal(DeploymentScheduleMethod.OnSpecifiedDate, deployment.DeploymentSchedule.DeploymentScheduleMethod);

			// Reading Checksum twice gives the same value, and changing Name changes it.
			string checksum = deployment.Checksum;
			Assert.Equal(checksum, deployment.Checksum);
			deployment.Name = "Weekly";
			Assert.NotEqual(checksum, deployment.Checksum);
		}
	}
}
