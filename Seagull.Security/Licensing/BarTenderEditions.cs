using System;

namespace Seagull.Security.Licensing
{
	/// <summary>
	/// Sets of editions, for example the editions a page or feature is offered in. Editions that
	/// sell more features have higher flags; Trial stands outside that order.
	/// </summary>
	[Flags]
	public enum BarTenderEditions
	{
		None = 0,
		Trial = 0x1,
		Old = 0x2,
		Express = 0x4,
		Lite = 0x8,
		Basic = 0x10,
		Standard = 0x20,
		/// <summary>The lowest edition with the Security Center features.</summary>
		SecurityCenter = 0x40,
		Professional = 0x80,
		Automation = 0x100,
		Enterprise = 0x200,
	}
}
