using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace VALRADOR.Dalterex
{
    /// <summary>
    /// This class contains the information for a VRI Target.
    /// </summary>
	public class Target
	{
		/* database table name for target entries */
		private const String TARGET_TABLE = "T_TARGETS";
		
		/* target structure copied from dalterex service layer */
		public int iid;
		public String Name;
        public int Type;
        public int AvailableWires;
        public Location Location;

		/* sequences (test suites) */
        private List<Sequence> sequences;
		
		public List<Sequence> Sequences
		{
			get { return sequences; }
		}

        public Target(int iid, String name, int type, int avail_wires,
			Location location)
		{
			this.iid = iid;
			this.Name = name;
            this.Type = type;
            this.AvailableWires = avail_wires;
            this.Location = location;

			this.sequences = new List<Sequence>();
		}

		/// <summary>
		/// Gets a list of targets from the database for a location.
		/// </summary>
		/// <param name="dbConn">Open database connection.</param>
		/// <param name="loc">Location information object.</param>
		/// <returns>The list of targets found with the specified sequences attached to these targets.</returns>
		public static List<Target> getList(IDbConnection dbConn, Location loc)
		{
			List<Target> results = new List<Target>();
			
			using (IDbCommand command = dbConn.CreateCommand())
			{
				command.CommandText = "SELECT rowid, NAME, TYPE, AVAIL_WIRES FROM " + TARGET_TABLE + 
					" WHERE P_LOCATION = @location ORDER BY NAME;";
				IDbDataParameter locationParam = command.CreateParameter();
				locationParam.ParameterName = "@location";
				locationParam.Value = loc.IID;
				command.Parameters.Add(locationParam);

				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						Target curr = new Target(reader.GetInt32(0),
							reader.GetString(1), reader.GetInt32(2), reader.GetInt32(3), loc);
						results.Add(curr);
					
						/* add sequences */
						curr.Sequences.AddRange(Sequence.getList(dbConn, curr));
					}
				}
			}
			return results;
		}
        
		public void Clear()
		{
			this.Location = null;
			foreach (Sequence seq in Sequences)
			{
				seq.Clear();
			}
			Sequences.Clear();
		}
	}
}
