using System;
using System.Data;
using Npgsql;

using CydeRio.Utilities.DataBaseUnit;

namespace CydeRio.Utilities.DataTableUnit
{
    /// <summary>
    /// The node, camera and terminal tables of the server-configuration page, read from the
    /// broker's BRK database. Their columns are the ones CameraAdd, FaceMatchAdd, BrokerUpdate,
    /// TerminalAdd and ServerCheck read.
    /// </summary>
    class DtSystemTable
    {
        static DtSystemTable instance;
        public static DtSystemTable Instance
        {
            get
            {
                if (DtSystemTable.instance == null)
                {
                    DtSystemTable.instance = new DtSystemTable();
                }
                return DtSystemTable.instance;
            }
        }

        /// <summary>
        /// Adds the columns to the three tables; call once per table.
        /// </summary>
        public void systemTableRegist(DataTable nodeTable, DataTable cameraInfoTable, DataTable terminalTable)
        {
            // systemTableLoad fills rows by position, so the column order here must match the
            // order of its Rows.Add arguments.
            nodeTable.Columns.Add("AliveID", typeof(Int64));
            nodeTable.Columns.Add("IPA", typeof(String));
            nodeTable.Columns.Add("Port", typeof(String));
            nodeTable.Columns.Add("NodeType", typeof(Int16));        // 0: broker, 1: face match server
            nodeTable.Columns.Add("NodeTypeNo", typeof(Int16));

            // Rows.Add supplies only the first eight columns, so the face columns hold DBNull
            // after loading.
            cameraInfoTable.Columns.Add("CamInfoId", typeof(Int64));
            cameraInfoTable.Columns.Add("Guid", typeof(String));
            cameraInfoTable.Columns.Add("Mac", typeof(String));
            cameraInfoTable.Columns.Add("CamIpa", typeof(String));
            cameraInfoTable.Columns.Add("CamPort", typeof(String));
            cameraInfoTable.Columns.Add("CamUser", typeof(String));
            cameraInfoTable.Columns.Add("CamPass", typeof(String));
            cameraInfoTable.Columns.Add("AliveId", typeof(Int64));       // linked server, -1: none
            // Face detection settings are the camera's own; they stay empty until CameraAdd reads them.
            cameraInfoTable.Columns.Add("FaceDet", typeof(Boolean));
            cameraInfoTable.Columns.Add("FaceSense", typeof(String));
            cameraInfoTable.Columns.Add("FaceServer", typeof(String));
            cameraInfoTable.Columns.Add("FacePort", typeof(String));

            terminalTable.Columns.Add("Type", typeof(String));
            terminalTable.Columns.Add("Host", typeof(String));
            terminalTable.Columns.Add("Mac", typeof(String));
            terminalTable.Columns.Add("Seq", typeof(Int32));
            terminalTable.Columns.Add("Remarks", typeof(String));
            terminalTable.Columns.Add("Port", typeof(String));
        }

        /// <summary>
        /// Empties the three tables and fills them from BRK at brkIpa: alive_monitoring_info,
        /// camera_info with its server_linked_camera_info link, terminal_info (NULL texts become
        /// empty strings); brkMac gets the broker's MAC from parameter_info. On false, emsg says
        /// what failed.
        /// </summary>
        public bool systemTableLoad(string brkIpa, DataTable nodeTable, DataTable cameraInfoTable,
                                    DataTable terminalTable, ref string brkMac, ref string emsg)
        {
            // The tables are emptied before connecting, so a failed connection leaves all three
            // empty.
            DTableCommon.Instance.dTableInit(nodeTable);
            DTableCommon.Instance.dTableInit(cameraInfoTable);
            DTableCommon.Instance.dTableInit(terminalTable);
            brkMac = string.Empty;

            NpgsqlConnection conn = null;
            if (!DbConnect.Instance.ConnectPostgre(brkIpa, "BRK", ref conn, true))
            {
                emsg = CydeRio.Properties.Resources.dmsg0201;
                return false;
            }
            NpgsqlDataReader dr = null;
            try
            {
                if (!DbAliveMonitoringInfo.Instance.aliveMonitoringInfoGet(conn, ref dr))
                {
                    // The exception's message is appended after dmsg0205 in the catch block.
                    throw new Exception("alive_monitoring_info");
                }
                while (dr.Read())
                {
                    // Columns are read by position from the query; Convert.ToString turns NULL
                    // into an empty string, but GetInt64 and GetInt16 throw on NULL.
                    nodeTable.Rows.Add(dr.GetInt64(0), Convert.ToString(dr[1]), Convert.ToString(dr[2]), dr.GetInt16(3), dr.GetInt16(4));
                }
                // Npgsql allows only one open reader per connection, so each reader is closed
                // before the next query starts.
                dr.Close();

                if (!DbCameraInfo.Instance.cameraInfoGet(conn, ref dr, ref emsg))
                {
                    throw new Exception(emsg);
                }
                while (dr.Read())
                {
                    cameraInfoTable.Rows.Add(dr.GetInt64(0), Convert.ToString(dr[1]), Convert.ToString(dr[2]), Convert.ToString(dr[3]),
                        Convert.ToString(dr[4]), Convert.ToString(dr[5]), Convert.ToString(dr[6]), dr.GetInt64(7));
                }
                dr.Close();

                if (!DbTerminalInfo.Instance.terminalInfoGet(conn, ref dr, ref emsg))
                {
                    throw new Exception(emsg);
                }
                while (dr.Read())
                {
                    terminalTable.Rows.Add(Convert.ToString(dr[DbTerminalInfo.DB_TERM_TYPE]), Convert.ToString(dr[DbTerminalInfo.DB_TERM_HOST]),
                        Convert.ToString(dr[DbTerminalInfo.DB_TERM_MAC]), dr.GetInt32(DbTerminalInfo.DB_TERM_SEQ),
                        Convert.ToString(dr[DbTerminalInfo.DB_TERM_REMARKS]), Convert.ToString(dr[DbTerminalInfo.DB_TERM_PORT]));
                }
                dr.Close();
                DbParameterInfo.Instance.brokerMacGet(conn, ref brkMac);
                emsg = string.Empty;
                return true;
            }
            catch (Exception e)
            {
                emsg = CydeRio.Properties.Resources.dmsg0205 + Environment.NewLine + e.Message;
                return false;
            }
            finally
            {
                // This catches a reader that was left open when an exception came out of one of
                // the read loops.
                if (dr != null)
                {
                    dr.Close();
                }
                // The connection is closed on every path once it has been opened, including the
                // return inside try.
                DbConnect.Instance.ClosePostgre(conn);
            }
        }
    }
}
