/*
 * Reads node rows from the PostgreSQL table alive_monitoring_info through Npgsql, always filtering
 * out rows whose delete_flg is not 0. One method acts as a cursor: the caller passes the same
 * reader on each call and gets one node per call. Another returns an open reader for the caller to
 * walk, and a third looks up a single row by id and turns its type into a label. Errors are turned
 * into a false return rather than thrown.
 */
using Npgsql;
using System;
using System.Text;

namespace TELRARA900UtilityTool.Utility
{
    class DbAliveMonitoringInfo
    {
		private static DbAliveMonitoringInfo instance;
		// SQL
		private const string DB_ALIVEID_SQL = "SELECT alive_monitoring_info_id, ip_address, node_no FROM alive_monitoring_info WHERE node_type=1 AND delete_flg=0 ORDER BY node_no ASC;";
		/// <summary>
		/// Column order here (id, ip, node_type, node_no) is what callers of aliveMonitoringInfoGet
		/// must read by index.
		/// </summary>
		private const string DB_ALIVEID2_SQL = "SELECT alive_monitoring_info_id, ip_address, node_type, node_no FROM alive_monitoring_info WHERE delete_flg=0 ORDER BY alive_monitoring_info_id ASC;";
		private const string DB_ALIVEIDINFO_SQL = "SELECT ip_address, node_type, node_no FROM alive_monitoring_info ";

		public static DbAliveMonitoringInfo Instance
		{
			get
			{
				if (instance == null)
					instance = new DbAliveMonitoringInfo();
				return instance;
			}
		}

		/// <summary>
		/// AliveMonitoringInfo参照
		/// </summary>
		/// <param name="conn"></param>
		/// <param name="dr"></param>
		/// <param name="svId"></param>
		/// <param name="svNodeNo"></param>
		/// <param name="svIpa"></param>
		/// <returns></returns>
		public bool FaceMatchNodeDbGet(NpgsqlConnection conn, ref NpgsqlDataReader dr, ref long svId, ref short svNodeNo, ref string svIpa)
		{
			// Used as a cursor: call first with dr null to run the node_type=1 query ordered by
			// node_no, then keep passing the same dr so each call fills one row. False means no
			// more rows or a failure, and the out values are then left unchanged. The caller owns
			// dr and must close it once it is done.
			bool ret = false;
			if (conn == null)
			{
				return ret;
			}
			if (dr == null)
			{
				try
				{
					string sql = DB_ALIVEID_SQL;
					NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
					dr = cmd.ExecuteReader();
				}
				catch
				{
					return ret;
				}
			}
			try
			{
				// Indexes 0, 1 and 2 follow the column order of DB_ALIVEID_SQL; a read error such
				// as a NULL ip_address is caught and gives false.
				if (dr.Read())
				{
					svId = dr.GetInt64(0);              // alive_monitoring_info_id
					svIpa = dr.GetString(1);            // ip_address
					svNodeNo = dr.GetInt16(2);          // node_no

					ret = true;
				}
				else
				{
					ret = false;
				}
			}
			catch
			{
			}
			return ret;
		}
		/// <summary>
		/// AliveMonitoringInfo全件取得
		/// </summary>
		/// <param name="conn"></param>
		/// <param name="dr"></param>
		/// <returns></returns>
		public bool aliveMonitoringInfoGet(NpgsqlConnection conn, ref NpgsqlDataReader dr)
		{
			// Only executes the query; true means the reader is open, and the caller must read it
			// and dispose it.
			bool ret = false;
			string sql = DB_ALIVEID2_SQL;
			try
			{
				NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
				dr = cmd.ExecuteReader();

				ret = true;
			}
			catch (Exception ex)
			{
				Console.WriteLine("aliveMonitoringInfoGet: " + ex.Message);
			}
			return ret;
		}
		/// <summary>
		/// AliveMonitoringInfo取得
		/// </summary>
		/// <param name="conn"></param>
		/// <param name="aid"></param>
		/// <param name="ipa"></param>
		/// <param name="node"></param>
		/// <param name="nodeno"></param>
		/// <returns></returns>
		public bool aliveMonitoringInfoGetById(NpgsqlConnection conn, long aid, ref string ipa, ref string node, ref string nodeno)
		{
			bool ret = false;
			// The id is bound as the parameter @aid rather than placed into the SQL text.
			string sql = "SELECT ip_address, node_type, node_no FROM alive_monitoring_info WHERE alive_monitoring_info_id=@aid AND delete_flg=0";
			try
			{
				NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
				cmd.Parameters.AddWithValue("aid", aid);
				// If several rows match, the last one read wins; if none match, false is returned
				// and the ref values keep what the caller passed in.
				using (NpgsqlDataReader dr = cmd.ExecuteReader())
				while (dr.Read())
				{
					ipa = dr.GetString(0);				// ip_address
					short bnTp = dr.GetInt16(1);		// node_type
					// node_type 0 maps to "Broker node" and any other value, including the 1 used
					// by FaceMatchNodeDbGet, maps to "FM node".
					if (bnTp == 0)
					{
						node = "Broker node";
					}
					else
					{
						node = "FM node";
					}
					short bnNo = dr.GetInt16(2);		// node_no
					nodeno = bnNo.ToString();

					ret = true;
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("aliveMonitoringInfoGetById: " + ex.Message);
			}
			return ret;
		}
	}
}
