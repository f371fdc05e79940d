/*
 * Stores a single free-text job note in the T_JOB_NOTE table and reads it back. SetJobNote creates
 * the table on demand, empties it and inserts the new note inside one transaction, so the table
 * holds at most one row. GetJobNote returns the first row's text. Both open the connection if it
 * is closed and turn every failure into a plain result rather than an exception.
 */
using System;
using System.Data;

using System.Data.SQLite;

namespace VALRADOR.Dalterex
{
	public static class DBJobNote
	{

		public const string NM_JOB_NOTE = "T_JOB_NOTE";

		/// <summary>
		/// Gets the job note.
		/// </summary>
		/// <param name="conn">The conn.</param>
		/// <returns></returns>
		public static string GetJobNote(IDbConnection conn)
		{
			try {
				if (conn.State == ConnectionState.Closed) {
					conn.Open();
				}
				IDbCommand cmd = conn.CreateCommand();
				cmd.CommandText = "SELECT NOTE FROM T_JOB_NOTE;";

				using (IDataReader rdr = cmd.ExecuteReader()) {
					if (rdr.Read()) {
						return rdr.GetString(0);
					}
				}
				// Reached when the table has no row. A missing table, which only SetJobNote
				// creates, throws and also ends as an empty string in the catch.
				return "";
			} catch (System.Exception) {
				return "";
			}
		}

		/// <summary>
		/// Sets the job note.
		/// </summary>
		/// <param name="conn">The conn.</param>
		/// <param name="note">The note.</param>
		/// <returns></returns>
		public static bool SetJobNote(IDbConnection conn, string note)
		{
			try {
				if (conn.State == ConnectionState.Closed) {
					conn.Open();
				}
				using (IDbTransaction tr = conn.BeginTransaction()) {
					try {
						IDbCommand cmd = conn.CreateCommand();

						//Create table if needed
						cmd.CommandText = "CREATE TABLE IF NOT EXISTS T_JOB_NOTE (NOTE TEXT NOT NULL, UNIQUE (NOTE));";
						cmd.ExecuteNonQuery();

						//Clear previous data
						cmd.CommandText = "DELETE FROM T_JOB_NOTE;";
						cmd.ExecuteNonQuery();

						int rows;
						SQLiteParameter prm_note = new SQLiteParameter("NOTE", DbType.String);
						
						cmd.CommandText = "INSERT OR REPLACE INTO T_JOB_NOTE (NOTE) VALUES (?);";
						cmd.Parameters.Add(prm_note);
						prm_note.Value = note;

						// Anything but exactly one inserted row aborts through the inner catch,
						// whose rollback also undoes the DELETE so the previous note survives.
						if ((rows = cmd.ExecuteNonQuery()) != 1) {
							throw new Exception("Error: Query affected " + rows + " rows.");
						}

						tr.Commit();
						return true;
					} catch (System.Exception) {
						tr.Rollback();
						return false;
					}
				}
			} catch (System.Exception) {
				return false;
			}
		}
	}
}
