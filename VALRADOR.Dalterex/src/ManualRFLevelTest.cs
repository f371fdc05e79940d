using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Globalization;

namespace VALRADOR.Dalterex
{
	public class ManualRFLevelTest : ManualTest
	{
		/* fields */
        public static int PAIR_COUNT = 28;
		private int[] flags;
        private int[] values;

		/// <summary>
		/// Constructs a manual RF level object.
		/// </summary>
		/// <param name="name">A descriptive name for this test.</param>
		/// <param name="date">The date the test was performed on.  This is important because
		/// someone might do a manual RF level test and then do another manual
		/// RF level test to replace the previous one.</param>
		/// <param name="iid">SQL database identifier.  This is only needed when getting
		/// all the manual RF level tests from a database.</param>
		public ManualRFLevelTest(string name, DateTime date, int iid)
			: base(name, date, iid)
		{
			flags = new int[PAIR_COUNT];
			values = new int[PAIR_COUNT];
			for (int i = 0; i < PAIR_COUNT; i++)
			{
				flags[i] = 0;
				values[i] = 0;
			}
		}

        /// <summary>
        /// Gets a list of manual RF level tests from the database.
        /// </summary>
        /// <param name="dbConn">database connection/transaction to use</param>
        /// <returns>
        /// A list of manual tests.  Empty if nothing was found.
        /// </returns>
        public static List<ManualRFLevelTest> GetList(IDbConnection dbConn)
        {
            List<ManualRFLevelTest> results = new List<ManualRFLevelTest>();
            try
            {
                using (IDbCommand command = dbConn.CreateCommand())
                {
                    command.CommandText = "SELECT rowid, name, date FROM T_RF_LEVEL_MANUAL ORDER BY DATE;";
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DateTime date = DateTime.ParseExact(reader.GetString(2),
                                "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                            ManualRFLevelTest man = new ManualRFLevelTest(reader.GetString(1), date,
                                reader.GetInt32(0));
                            DBManualRFLevel db = new DBManualRFLevel(man);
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
        /// Gets all of the RF Level percentages.
        /// </summary>
        /// <returns>An array that contains the RF levels measured.  Double.NaN is used for invalid measurements.</returns>
        public double[] GetRFLevelPercentages()
        {
            double[] myretval = new double[PAIR_COUNT];

            for (int i = 0; i < PAIR_COUNT; i++)
            {
                if (values[i] > 255 || values[i] < 0 || flags[i] != 1)
                {
                    myretval[i] = double.NaN;
                }
                else
                {
                    myretval[i] = values[i] / 255.0d;
                }
            }

            return myretval;
        }

        /// <summary>
        /// Gets data from this object from the specified data item.
        /// </summary>
        /// <param name="data_item">An index for the value to get.</param>
        public void Get(int data_item, out int flags, out int value)
		{
            flags = 0;
            value = 0;

            if (data_item < 0)
				return;
			
			if (data_item >= PAIR_COUNT)
				return;
	
            flags = this.flags[data_item];
            value = values[data_item];
		}

		/// <summary>
		/// Sets RF level data in this object.
		/// </summary>
		/// <param name="data_item"></param>
		/// <param name="value"></param>
		/// <returns>True - Object changed, False - Object did not change.</returns>
        public bool Set(int data_item, int flags, int value)
		{
			bool retval = false;

			if (data_item >= 0 && data_item < PAIR_COUNT)
			{
				if (this.flags[data_item] != flags)
				{
					this.flags[data_item] = flags;
                    retval = true;
				}

				if (values[data_item] != value)
				{
					values[data_item] = value;
					retval = true;
				}
			}
			return retval;
		}
	}
}
