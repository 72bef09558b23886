/*
 * Checks the system counter manager's refusals: an empty category name is an argument error, a
 * fresh category whose only counter has empty help text ends in PerformanceException, and asking
 * for a writer or reader in a category that was never installed fails the same way.
 */
using System;
using System.Collections.Generic;
using Seagull.Performance.SystemCounters;
using Xunit;

namespace Seagull.Performance.Tests
{
	public class SystemPerformanceManagerTests
	{
		[Fact]
		public void CategoriesAndDefinitionsAreCheckedBeforeUse()
		{
			var noHelp = new List<PerformanceCounterDefinition> { new PerformanceCounterDefinition("Jobs", "", PerformanceCounterType.NumberOfItems) };
			Assert.Throws<ArgumentException>(() => SystemPerformanceManager.InstallPerformanceCategory("", noHelp, PerformanceCategoryInstanceType.SingleInstance));
			Assert.Throws<PerformanceException>(() => SystemPerformanceManager.InstallPerformanceCategory("Seagull Test " + Guid.NewGuid(), noHelp, PerformanceCategoryInstanceType.MultiInstance));

			var definition = new PerformanceCounterDefinition("Jobs", "Jobs queued", PerformanceCounterType.NumberOfItems32);
			// GUID names ensure these categories do not exist.
			Assert.Throws<PerformanceException>(() => SystemPerformanceManager.GetPerformanceCounterWriter("Missing " + Guid.NewGuid(), definition, null));
			Assert.Throws<PerformanceException>(() => SystemPerformanceManager.GetPerformanceCounterReader("Missing " + Guid.NewGuid(), definition, null));
		}
	}
}
