using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Globalization;

namespace VALRADOR.Dalterex
{
	public class ManualNLJDTest : ManualTest
	{
		/* fields */
        public static int PAIR_COUNT = 28;
        public struct Item
        {
            public int flags;
            public int value;
            public int peak;

            public static bool Equals(Item item1, Item item2)
            {
                return item1.flags == item2.flags && item1.peak == item2.peak && item1.value == item2.value;
            }
        }
        private Item[] second;
        private Item[] third;

		/// <summary>
		/// Constructs a manual NLJD object.
		/// </summary>
		/// <param name="name">A descriptive name for this test.</param>
		/// <param name="date">The date the test was performed on.  This is important because
		/// someone might do a manual NLJD test and then do another manual
		/// NLJD test to replace the previous one.</param>
		/// <param name="iid">SQL database identifier.  This is only needed when getting
		/// all the manual NLJD tests from a database.</param>
		public ManualNLJDTest(string name, DateTime date, int iid)
			: base(name, date, iid)
		{
			second = new Item[PAIR_COUNT];
			third = new Item[PAIR_COUNT];

            Item item;
            item.peak = 0;
            item.value = 0;
            item.flags = 0;

            for (int i = 0; i < PAIR_COUNT; i++)
			{
                second[i] = third[i] = item;
            }
		}

        public double[] GetSecondHarmonicPercentages()
        {
            double[] myretval = new double[PAIR_COUNT];

            for (int i = 0; i < PAIR_COUNT; i++)
            {
                if (second[i].value > 255 || second[i].value < 0 || second[i].flags != 1)
                {
                    myretval[i] = double.NaN;
                }
                else
                {
                    myretval[i] = second[i].value / 255.0d;
                }
            }

            return myretval;
        }

        public double[] GetThirdHarmonicPercentages()
        {
            double[] myretval = new double[PAIR_COUNT];

            for (int i = 0; i < PAIR_COUNT; i++)
            {
                if (third[i].value > 255 || third[i].value < 0 || third[i].flags != 1)
                {
                    myretval[i] = double.NaN;
                }
                else
                {
                    myretval[i] = third[i].value / 255.0d;
                }
            }

            return myretval;
        }

        public double[] GetSecondHarmonicPeakPercentages()
        {
            double[] myretval = new double[PAIR_COUNT];

            for (int i = 0; i < PAIR_COUNT; i++)
            {
                if (second[i].peak > 255 || second[i].peak < 0 || second[i].flags != 1)
                {
                    myretval[i] = double.NaN;
                }
                else
                {
                    myretval[i] = second[i].peak / 255.0d;
                }
            }

            return myretval;
        }

        public double[] GetThirdHarmonicPeakPercentages()
        {
            double[] myretval = new double[PAIR_COUNT];

            for (int i = 0; i < PAIR_COUNT; i++)
            {
                if (third[i].peak > 255 || third[i].peak < 0 || third[i].flags != 1)
                {
                    myretval[i] = double.NaN;
                }
                else
                {
                    myretval[i] = third[i].peak / 255.0d;
                }
            }

            return myretval;
        }

        /// <summary>
        /// Gets a list of manual NLJD tests from the database.
        /// </summary>
        /// <param name="dbConn">database connection/transaction to use</param>
        /// <returns>
        /// A list of manual tests.  Empty if nothing was found.
        /// </returns>
        public static List<ManualNLJDTest> GetList(IDbConnection dbConn)
        {
            List<ManualNLJDTest> results = new List<ManualNLJDTest>();
            try
            {
                using (IDbCommand command = dbConn.CreateCommand())
                {
                    command.CommandText = "SELECT rowid, name, date FROM T_NLJD_MANUAL ORDER BY DATE;";
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DateTime date = DateTime.ParseExact(reader.GetString(2),
                                "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                            ManualNLJDTest man = new ManualNLJDTest(reader.GetString(1), date,
                                reader.GetInt32(0));
                            DBManualNLJD db = new DBManualNLJD(man);
                            db.GetData(dbConn);
                            results.Add(man);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return results;
        }

        /// <summary>
		/// Method to retrieve data from this object.
		/// </summary>
		/// <param name="data_item">Item to retrieve.</param>
		/// <param name="data">Test data.</param>
		public void Get(int data_item,
            out Item second, out Item third)
		{
			Item item;
            item.peak = 0;
            item.value = 0;
            item.flags = 0;
            second = third = item;
            
			if (data_item < 0)
				return;
			
			if (data_item >= PAIR_COUNT)
				return;
	
            second = this.second[data_item];
            third = this.third[data_item];
		}

		/// <summary>
		/// Method to store data in this object.
		/// </summary>
		/// <param name="data_item">Data item to save.</param>
		/// <param name="data">Test data to save.</param>
		/// <returns>True - Object changed, False - Object did not change.</returns>
        public bool Set(int data_item,
            Item second, Item third)
		{
			bool retval = false;

			if (data_item >= 0 && data_item < PAIR_COUNT)
			{
                if (!Item.Equals(this.second[data_item], second))
                {
                    this.second[data_item] = second;
                    retval = true;
                }
                if (!Item.Equals(this.third[data_item],third))
                {
                    this.third[data_item] = third;
                    retval = true;
                }				
			}
			return retval;
		}
	}
}
