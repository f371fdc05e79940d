using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Globalization;

namespace VALRADOR.Dalterex
{
	public class ManualRFSpectrumTest : ManualTest
	{
		/* fields */
        public static int PAIR_COUNT = 28;
		private byte[,] rssi; 
		private byte[] flags;

		/// <summary>
		/// Constructs a manual RF spectrum object.
		/// </summary>
		/// <param name="name">A descriptive name for this test.</param>
		/// <param name="date">The date the test was performed on.  This is important because
		/// someone might do a manual RF spectrum test and then do another manual
		/// RF spectrum test to replace the previous one.</param>
		/// <param name="iid">SQL database identifier.  This is only needed when getting
		/// all the manual RF spectrum tests from a database.</param>
		public ManualRFSpectrumTest(string name, DateTime date, int iid)
			: base(name, date, iid)
		{
			flags = new byte[PAIR_COUNT];
            rssi = new byte[PAIR_COUNT, Globals.AnalogRFSpectrumFullSweepSize];
			for (int i = 0; i < PAIR_COUNT; i++)
			{
				flags[i] = 0xff; /* no data */
			}
		}

        public double[] GetSpectrumData(int data_item)
        {
            double[] myretval = null;

            if (data_item >= 0 && data_item < PAIR_COUNT && flags[data_item] == 1)
            {
                myretval = new double[Globals.AnalogRFSpectrumFullSweepSize];
                for (int i = 0; i < Globals.AnalogRFSpectrumFullSweepSize; i++)
                {
                    myretval[i] = rssi[data_item, i] / 255.0d;
                }
            }
            return myretval;
        }
       
		public byte[] GetFlags()
		{
			byte[] myretval = new byte[PAIR_COUNT];
			Array.Copy(flags, myretval, flags.Length);
            return myretval;
		}
        /// <summary>
        /// Gets a list of manual RF spectrum tests from the database.
        /// </summary>
        /// <param name="dbConn">database connection/transaction to use</param>
        /// <returns>
        /// A list of manual tests.  Empty if nothing was found.
        /// </returns>
        public static List<ManualRFSpectrumTest> GetList(IDbConnection dbConn)
        {
            List<ManualRFSpectrumTest> results = new List<ManualRFSpectrumTest>();
            try
            {
                using (IDbCommand command = dbConn.CreateCommand())
                {
                    command.CommandText = "SELECT rowid, name, date FROM T_RF_SPECTRUM_MANUAL ORDER BY DATE;";
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DateTime date = DateTime.ParseExact(reader.GetString(2),
                                "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                            ManualRFSpectrumTest man = new ManualRFSpectrumTest(reader.GetString(1), date,
                                reader.GetInt32(0));
                            DBManualRFSpectrum db = new DBManualRFSpectrum(man);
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
		/// <param name="data_item">Data item to retrieve.</param>
		public void Get(int data_item, out byte flags, out byte[] data)
		{
            flags = 0xff;
            data = new byte[Globals.AnalogRFSpectrumFullSweepSize];
            if (data_item < 0)
				return;
			
			if (data_item >= PAIR_COUNT)
				return;
	
            flags = this.flags[data_item];
            for (int i = 0; i < Globals.AnalogRFSpectrumFullSweepSize; i++)
            {
                data[i] = rssi[data_item, i];
            }
		}

		/// <summary>
		/// Method to store data in this object.
		/// </summary>
		/// <param name="data_item">Data item to save.</param>
		/// <returns>True - Object changed, False - Object did not change.</returns>
        public bool Set(int data_item, byte flags, byte[] data)
		{
			bool retval = false;

			if (data_item >= 0 && data_item < PAIR_COUNT)
			{
                if (flags == 0xff && data == null)
                {
                    Array.Clear(rssi, data_item * Globals.AnalogRFSpectrumFullSweepSize, Globals.AnalogRFSpectrumFullSweepSize);
                }

                if (this.flags[data_item] != flags)
                {
                    this.flags[data_item] = flags;
                    retval = true;
                }

                if (data != null)
                {
                    for (int i = 0; i < Globals.AnalogRFSpectrumFullSweepSize; i++)
                    {
                        this.rssi[data_item, i] = data[i];
                    }
                    retval = true;
                }
			}
			return retval;
		}
	}
}
