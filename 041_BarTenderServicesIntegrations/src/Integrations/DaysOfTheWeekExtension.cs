/*
 * Turns a DaysOfTheWeek flag value into day numbers: ToNumberList reads its low seven bits,
 * ToNumber takes the lowest set one, and ToDayOfWeek casts it to System.DayOfWeek.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Exceptions;

#endregion

namespace BarTender.Services.Integrations.Integrations
{
	public static class DaysOfTheWeekExtension
	{
		public static List<int> ToNumberList(this DaysOfTheWeek value)
		{
			const Int32 Min = 0;
			const Int32 Max = 6;

			Int32 count = Max + 1;
			List<int> resultList = new List<int>();
			for (Int32 i = Min; i < count; i++)
			{
				// For example, value 5 (bits 0 and 2) gives [0, 2]; bits above 6 are ignored.
				if ((((Int32)value) & (1 << i)) != 0)
				{
					resultList.Add(i);
				}
			}

			return resultList;
		}

		public static Int32 ToNumber(this DaysOfTheWeek value)
		{
			var list = value.ToNumberList();
			// With no day bit set the list is empty and this index throws.
			return (list[0]);
		}

		public static System.DayOfWeek ToDayOfWeek (this DaysOfTheWeek value)
		{
			return ((System.DayOfWeek)value.ToNumber());
		}
	}
}
