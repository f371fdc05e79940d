using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Data;

namespace VALRADOR.Dalterex
{
	public class ManualAudioTest : ManualTest
	{
        public const int PAIR_COUNT = 28;
		/* fields */
		private int[] values = new int[PAIR_COUNT];
		private int[] flags = new int[PAIR_COUNT];

		/// <summary>
		/// Constructs a manual audio object.
		/// </summary>
		/// <param name="name">A descriptive name for this test.</param>
		/// <param name="date">The date the test was performed on.  This is important because
		/// someone might do a manual audio test and then do another manual
		/// audio test to replace the previous one.</param>
		/// <param name="iid">SQL database identifier.  This is only needed when getting
		/// all the manual audio tests from a database.</param>
		public ManualAudioTest(string name, DateTime date, int iid)
			: base(name, date, iid)
		{
			for (int i = 0; i < PAIR_COUNT; i++)
			{
                values[i] = 0;
                flags[i] = 0;
            }
		}

        /// <summary>
        /// Gets a list of manual audio tests from the database.
        /// </summary>
        /// <param name="dbConn">database connection/transaction to use</param>
        /// <returns>
        /// A list of manual tests.  Empty if nothing was found.
        /// </returns>
        public static List<ManualAudioTest> GetList(IDbConnection dbConn)
        {
            List<ManualAudioTest> results = new List<ManualAudioTest>();
            try
            {
                using (IDbCommand command = dbConn.CreateCommand())
                {
                    command.CommandText = "SELECT rowid, name, date FROM T_AUDIO_MANUAL ORDER BY DATE;";
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DateTime date = DateTime.ParseExact(reader.GetString(2),
                                "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                            ManualAudioTest man = new ManualAudioTest(reader.GetString(1), date,
                                reader.GetInt32(0));
                            DBManualAudio db = new DBManualAudio(man);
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
        /// Gets all the data in a one dimension array.  Pairs can then be indexed using
        /// data_item.
        /// </summary>
        /// <returns>All of the test data contained in this object.  -2 if the pair is
        /// invalid.</returns>
        public int[] GetAudioData()
        {
            int[] retval = new int[PAIR_COUNT];
            for (int i = 0; i < PAIR_COUNT; i++)
            {
                if (flags[i] == 0)
                {
                    retval[i] = -2;
                }
                else
                {
                    retval[i] = values[i];
                }
            }
            return retval;
        }
       
		/// <summary>
		/// Method to retrieve data from this object.
		/// </summary>
		/// <param name="data_item">Data item to retrieve.</param>
		public void Get(int data_item, out int flags, out int value)
		{
            value = flags = 0;
			if (data_item < 0)
				return;
            
			if (data_item >= PAIR_COUNT)
                return;

			value = this.values[data_item];
            flags = this.flags[data_item];
		}

		/// <summary>
		/// Method to store data in this object.
		/// </summary>
		/// <param name="data_item">Data item to save.</param>
		/// <returns>True - Object changed, False - Object did not change.</returns>
		public bool Set(int data_item, int flags, int value)
		{
			bool retval = false;

			if (data_item >= 0 && data_item < PAIR_COUNT)
			{
				if (this.values[data_item] != value)
				{
					this.values[data_item] = value;
					retval = true;
				}

                if (this.flags[data_item] != flags)
                {
                    this.flags[data_item] = flags;
                    retval = true;
                }
			}

			return retval;
		}
	}
}
