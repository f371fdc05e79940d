/*
 * Base for manual tests. It holds a name, a date and the integer IID that loaders match against
 * the riid column of data tables, and ToString falls back to fixed text when the name is null.
 */
using System;

namespace VALRADOR.Dalterex
{
	public class ManualTest : ITest
	{
		protected string name;
		protected DateTime date;
		protected int iid;

		public ManualTest(string name, DateTime date, int iid)
		{
			this.name = name;
			this.date = date;
			this.iid = iid;
		}

		public string Name {
			get {
				return name;
			}
		}

		public DateTime Date {
			get {
				return date;
			}
		}

		public int IID {
			get {
				return iid;
			}
		}

		public override string ToString()
		{
			if (name != null)
				return name;

			return "Unnamed ManualTest";
		}
	}
}
