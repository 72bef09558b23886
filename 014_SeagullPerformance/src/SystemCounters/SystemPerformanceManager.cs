using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Seagull.Performance.SystemCounters
{
	/// <summary>
	/// Perpformance manager that interface with the operating system peformance counter framework.
	/// </summary>
	public static class SystemPerformanceManager
	{
		/// <summary>
		/// Installs the named performance category with the specified set of counters.
		/// </summary>
		/// <param name="categoryName">
		/// The name of the performance category to install.
		/// </param>
		/// <param name="counterDefinitionList">
		/// A list of PerformanceCounterDefinition objects that describe a performance counter and its type.
		/// </param>
		/// <param name="instanceType">
		/// Specifies whether or not to create a category that is single or multi-instance.
		/// </param>
		/// <remarks>
		/// If a counter category already exists, this performancemanager will delete the existing category and re-create the    
		/// category and its associated counters.  If the category does not exist it will create a new category with the specified 
		/// counters.
		/// </remarks>
		public static void InstallPerformanceCategory(String categoryName, List<PerformanceCounterDefinition> counterDefinitionList, PerformanceCategoryInstanceType instanceType)
		{
			if (String.IsNullOrEmpty(categoryName))
				throw new ArgumentException("Category name must not be empty or null.");

			// An existing category is always deleted first, so installing again replaces its whole
			// counter set with counterDefinitionList. Creating and deleting categories need
			// administrative rights.
			if (PerformanceCounterCategory.Exists(categoryName))
				PerformanceCounterCategory.Delete(categoryName);

			if (!PerformanceCounterCategory.Exists(categoryName))
			{
				CounterCreationDataCollection counterCreationData = new CounterCreationDataCollection();

				// A null or invalid definition throws PerformanceException before Create runs. By
				// then an earlier category with this name has already been deleted.
				foreach (PerformanceCounterDefinition definition in counterDefinitionList)
				{
					ValidatePerformanceCounterDefinition(definition);

					CounterCreationData data = new CounterCreationData();

					// Average is installed as a plain NumberOfItems32 counter;
					// AveragePerformanceCounterWriter computes the mean and writes it as the raw
					// value. RateOfCountsPerSecond32 needs no base counter, so none is created. A
					// type outside these cases keeps CounterCreationData's default type.
					switch (definition.Type)
					{
						case PerformanceCounterType.NumberOfItems:
							data.CounterType = System.Diagnostics.PerformanceCounterType.NumberOfItems32;
							break;
						case PerformanceCounterType.ItemsPerSecond:
							data.CounterType = System.Diagnostics.PerformanceCounterType.RateOfCountsPerSecond32;
							break;
						case PerformanceCounterType.Average:
							data.CounterType = System.Diagnostics.PerformanceCounterType.NumberOfItems32;
							break;
						default:
							break;
					}

					data.CounterName = definition.CounterName;
					data.CounterHelp = definition.CounterHelp;

					counterCreationData.Add(data);
				}

				// The category help text is always empty.
				if (instanceType == PerformanceCategoryInstanceType.SingleInstance)
					PerformanceCounterCategory.Create(categoryName, "", PerformanceCounterCategoryType.SingleInstance, counterCreationData);
				else
					PerformanceCounterCategory.Create(categoryName, "", PerformanceCounterCategoryType.MultiInstance, counterCreationData);
			}
		}

		/// <summary>
		/// Gets a performance counter that can only be used to read the counter value.
		/// </summary>
		/// <param name="category">
		/// The name of the performance category.
		/// </param>
		/// <param name="counterDefinition">
		/// The PerformanceCounterDefinition that defines the counter to use.
		/// </param>
		/// <param name="instance">
		/// This name of the instance the performance counter is located on.
		/// </param>
		/// <returns>						
		/// A PerformanceCounterReader that can be used to read the performance counter values.
		/// </returns>
		public static PerformanceCounterReader GetPerformanceCounterReader(string category, PerformanceCounterDefinition counterDefinition, string instance)
		{
			// CounterExists throws for a missing category, so the category check must come first.
			// Both checks give a PerformanceException with a clear message before any counter is
			// built.
			if (!PerformanceCounterCategory.Exists(category))
			{
				string strMessage = "Category {0} does not exist.  It must be installed first before you are able to use it.";
				throw new PerformanceException(String.Format(strMessage, category));
			}

			if (!PerformanceCounterCategory.CounterExists(counterDefinition.CounterName, category))
			{
				string strMessage = "Counter {0} does not exist in cagetory {1}. You must define the counter in the category before you can use the counter";
				throw new PerformanceException(String.Format(strMessage, counterDefinition.CounterName, category));
			}

			PerformanceCounterReader performanceCounter = null;

			PerformanceCounter counter;

			Boolean isBaseCounter = false;
			Boolean readOnly = true;
			// The counter is read-only. A null or empty instance suits a single-instance category.
			counter = CreatePerformanceCounter(category, counterDefinition.CounterName, instance, isBaseCounter, readOnly);

			performanceCounter = new PerformanceCounterReader(counter);

			return performanceCounter;
		}

		/// <summary>
		/// Gets a performance counter that can only be used to update the performance counter.
		/// </summary>
		/// <param name="category">
		/// The name of the performance category.
		/// </param>
		/// <param name="counterDefinition">
		/// The PerformanceCounterDefinition that defines the counter to use.
		/// </param>
		/// <param name="instance">
		/// This name of the instance the performance counter is located on.
		/// </param>
		/// <returns>						
		/// A PerformanceCounterWriter that can be used to update the performance counter value.
		/// </returns>
		public static PerformanceCounterWriter GetPerformanceCounterWriter(string category, PerformanceCounterDefinition counterDefinition, string instance)
		{
			if (!PerformanceCounterCategory.Exists(category))
			{
				string strMessage = "Category {0} does not exist.  It must be installed first before you are able to use it.";
				throw new PerformanceException(String.Format(strMessage, category));
			}

			if (!PerformanceCounterCategory.CounterExists(counterDefinition.CounterName, category))
			{
				string strMessage = "Counter {0} does not exist in cagetory {1}. You must define the counter in the category before you can use the counter";
				throw new PerformanceException(String.Format(strMessage, counterDefinition.CounterName, category));
			}

			PerformanceCounterWriter performanceCounter = null;

			PerformanceCounter counter;

			// Each case compares the installed counter type with the type the definition asks for.
			// A category installed with other types therefore fails here instead of taking wrongly
			// typed writes. A Type outside these three cases returns null.
			switch (counterDefinition.Type)
			{
				case PerformanceCounterType.Average:
					{
						Boolean isBaseCounter = false;
						Boolean readOnly = false;
						counter = CreatePerformanceCounter(category, counterDefinition.CounterName, instance, isBaseCounter, readOnly);

						if (counter.CounterType != System.Diagnostics.PerformanceCounterType.NumberOfItems32)
							throw new PerformanceException(String.Format("Counter type does not match requested type of {0}.", counterDefinition.Type.ToString()));

						// The base constructor sets RawValue to 0, so the stored average restarts
						// for each new writer.
						performanceCounter = new AveragePerformanceCounterWriter(counter, counterDefinition);

						break;
					}

				case PerformanceCounterType.ItemsPerSecond:
					{
						Boolean isBaseCounter = false;
						Boolean readOnly = false;
						// The counter itself is opened here, not a " base" companion, since
						// RateOfCountsPerSecond32 has none.
						counter = CreatePerformanceCounter(category, counterDefinition.CounterName, instance, isBaseCounter, readOnly);

						if (counter.CounterType != System.Diagnostics.PerformanceCounterType.RateOfCountsPerSecond32)
							throw new PerformanceException(String.Format("Counter type does not match requested type of {0}.", counterDefinition.Type.ToString()));

						performanceCounter = new PerformanceCounterWriter(counter, counterDefinition);

						break;
					}
				case PerformanceCounterType.NumberOfItems:
					{
						// create counter w/out base
						Boolean isBaseCounter = false;
						Boolean readOnly = false;
						counter = CreatePerformanceCounter(category, counterDefinition.CounterName, instance, isBaseCounter, readOnly);

						if (counter.CounterType != System.Diagnostics.PerformanceCounterType.NumberOfItems32)
							throw new PerformanceException(String.Format("Counter type does not match requested type of {0}.", counterDefinition.Type.ToString()));

						performanceCounter = new PerformanceCounterWriter(counter, counterDefinition);
						break;
					}
			}
			return performanceCounter;
		}

		private static void ValidatePerformanceCounterDefinition(PerformanceCounterDefinition def)
		{
			// Help text is required: a null or empty CounterHelp stops installation.
			if (def == null)
				throw new PerformanceException("Performance definitions may not be null");

			if (String.IsNullOrEmpty(def.CounterName))
				throw new PerformanceException("Performance definition name may not be empty or null.");

			if (String.IsNullOrEmpty(def.CounterHelp))
			{
				string strMessage = String.Format("The performance counter {0} must have a non-empty Help string", def.CounterName);
				throw new PerformanceException(strMessage);
			}
		}

		/// <summary>
		/// Only properties are set here; the counter connects on first use. A true baseCounter
		/// appends " base" to the name. "." is the local machine, and writable counters must be
		/// local.
		/// </summary>
		private static PerformanceCounter CreatePerformanceCounter(string category, string name, string instance, bool baseCounter, bool readOnly)
		{
			try
			{
				PerformanceCounter counter = new PerformanceCounter();

				counter.CategoryName = category;

				if (baseCounter)
					counter.CounterName = name + " base";
				else
					counter.CounterName = name;

				// A null or empty instance leaves InstanceName at its empty default, which a
				// single-instance category requires.
				if (!String.IsNullOrEmpty(instance))
					counter.InstanceName = instance;

				counter.MachineName = ".";
				counter.ReadOnly = readOnly;

				return counter;
			}
			catch (Exception ex)
			{
				// Any failure is rethrown as PerformanceException with the same message, keeping
				// the original as the inner exception.
				throw new PerformanceException(ex.Message, ex);
			}
		}
	}
}
