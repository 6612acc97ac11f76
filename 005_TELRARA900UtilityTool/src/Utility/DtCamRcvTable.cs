/*
 * Holds one in-memory DataTable of camera receive data. Each row has a server IP, camera ID,
 * receive date, camera IP and 24 string columns Time00 to Time23. CamRcvTableRegist must run first
 * to build the columns. Add then creates a row with every hour set to "0", Update and IpaSet
 * change matching rows, and Get or Sort hand out separate tables so callers never touch the shared
 * one. Init empties the rows but keeps the columns.
 */
using System;
using System.Data;

namespace TELRARA900UtilityTool.Utility
{
    class DtCamRcvTable
    {
        /// <summary>
        /// Column names, shared with callers that read the tables returned by Get and Sort.
        /// </summary>
        public const string DT_SERVER_IP 	= "ServerIpa";
        public const string DT_CAMERA_ID 	= "CameraId";
        public const string DT_CAMERA_IP	= "CameraIpa";
        public const string DT_RCV_DATE 	= "RcvDate";
        public const string DT_TERM 		= "Time";
        public const short DEF_TERM_MIN    = 0;
        public const short DEF_TERM_MAX    = 23;
        /// <summary>
        /// Only SORT_DIR_DESC is tested, so any other _sortDir value sorts ascending.
        /// </summary>
        public const int SORT_DIR_ASC = 1;
        public const int SORT_DIR_DESC = 0;
        public const string SORT_STR_ASC = "ASC";
        public const string SORT_STR_DESC = "DESC";

        private static DtCamRcvTable instance;
        public static DtCamRcvTable Instance 
        {
            get
            {
                if (instance == null)
                {
                    instance = new DtCamRcvTable();
                }
                return instance;
            }
        }
        /// <summary>
        /// Null until CamRcvTableRegist runs. Get, Sort and Init check for that, while Add, Update
        /// and IpaSet catch the resulting exception and return false.
        /// </summary>
        private DataTable camRcvTable;

        /// <summary>
        /// Camera Receive DataTable 구조로 생성
        /// </summary>
        public void CamRcvTableRegist()
        {
            camRcvTable = new DataTable();
            camRcvTable.Columns.Add(DT_SERVER_IP, typeof(System.String));
            camRcvTable.Columns.Add(DT_CAMERA_ID, typeof(System.String));
            camRcvTable.Columns.Add(DT_CAMERA_IP, typeof(System.String));
            camRcvTable.Columns.Add(DT_RCV_DATE, typeof(System.String));

            // Builds hour columns 00 to 23, e.g. 5 is padded by D2 to "Time05".
            for (short ntimeterm = 0; ntimeterm <= DEF_TERM_MAX; ntimeterm++)
            {
                string termCol = DT_TERM + string.Format("{0:D2}", ntimeterm);
                camRcvTable.Columns.Add(termCol, typeof(System.String));
            }

            CamRcvTableInit();
        }


        /// <summary>
        /// Camera Receive DataTable을 Init 
        /// </summary>
        public void CamRcvTableInit()
        {
            if (camRcvTable != null)
            {
                DataRow[] allRows;
                try
                {
                    // Select returns an array, so rows can be removed one by one without changing
                    // the collection being looped over. Any failure leaves the table partly
                    // cleared.
                    allRows = camRcvTable.Select();
                    Array.ForEach(allRows, row => camRcvTable.Rows.Remove(row));
                }
                catch (Exception)
                {
                    //do nothing
                }

                allRows = null;
            }
        }


        /// <summary>
        /// Camera Receive DataTable Get 
        /// </summary>
        public bool CamRcvTableGet(ref DataTable tmpTable)
        {
            bool bRet = false;

            if (camRcvTable != null)
            {
                // Copy includes the rows, so later edits to the returned table do not reach
                // camRcvTable.
                tmpTable = camRcvTable.Copy();
                bRet = true;
            }

            return bRet;
        }


        /// <summary>
        /// Camera Receive DataTable ADD
        /// </summary>
        public bool CamRcvTableAdd(string svIpa, string camId, string rcvDate)
        {
            bool bRet = false;

            try
            {
                // No existing row with the same server IP and camera ID is looked for, so calling
                // Add twice gives two rows, which Update and IpaSet then both change.
                DataRow newRow = camRcvTable.NewRow();
                newRow[DT_SERVER_IP] = svIpa;
                newRow[DT_CAMERA_ID] = camId;
                newRow[DT_CAMERA_IP] = string.Empty;
                newRow[DT_RCV_DATE] = rcvDate;

                for (short ntimeterm = 0; ntimeterm <= DEF_TERM_MAX; ntimeterm++)
                {
                    string termCol = DT_TERM + string.Format("{0:D2}", ntimeterm);
                    newRow[termCol] = "0";
                }

                camRcvTable.Rows.Add(newRow);
                bRet = true;
            }
            catch(Exception e)
            {
                LogWrite.Instance.LogWriteData(" -- " + e.Message);
            }

            return bRet;
        }


        /// <summary>
        /// Camera Receive DataTable Update
        /// </summary>
        public bool CamRcvTableUpdate(string svIpa, string camId, string term, string data)
        {
            bool bRet = false;

            try
            {
                // Changes every row with this server IP and camera ID, and returns false when none
                // matches.
                foreach (DataRow chRow in camRcvTable.Rows)
                {
                    if (((string)(chRow[DT_SERVER_IP]) == svIpa) && ((string)(chRow[DT_CAMERA_ID]) == camId))
                    {
                        // term must be the two-digit hour, e.g. "07" selects Time07. A value that
                        // names no column throws, which is logged and returns false.
                        string termCol = DT_TERM + string.Format("{0:D2}", term);
                        chRow[termCol] = data;
                        bRet = true;
                    }
                }
            }
            catch (Exception e)
            {
                LogWrite.Instance.LogWriteData(" -- " + e.Message);
            }
            return bRet;
        }


        /// <summary>
        /// CameraIP Update
        /// </summary>
        public bool CamRcvTableIpaSet(string svIpa, string camId, string camIpa)
        {
            bool bRet = false;

            try
            {
                foreach (DataRow chRow in camRcvTable.Rows)
                {
                    if (((string)(chRow[DT_SERVER_IP]) == svIpa) && ((string)(chRow[DT_CAMERA_ID]) == camId))
                    {
                        // The camera IP starts empty from CamRcvTableAdd and is filled here for
                        // every matching row.
                        chRow[DT_CAMERA_IP] = camIpa;
                        bRet = true;
                    }
                }
            }
            catch (Exception e)
            {
                LogWrite.Instance.LogWriteData(" -- " + e.Message);
            }
            return bRet;
        }


        /// <summary>
        /// Camera Receive DataTable Sort Call, data query result DataTable return
        /// _sortDir => 1:ASC / 0:DESC
        /// </summary>
        public bool CamRcvTableSort(string _sortStr, int _sortDir, ref DataTable tmpTable)
        {
            bool bRet = false;

            if (camRcvTable != null)
            {
                // Clone copies only the columns, so the result is filled below in the view's
                // order.
                tmpTable = camRcvTable.Clone();

                var view = new DataView(camRcvTable);
                string ascStr = SORT_STR_ASC;

                if (_sortDir == SORT_DIR_DESC)
                {
                    ascStr = SORT_STR_DESC;
                }

                // _sortStr is a column name, or empty to keep the order. For example, "Time05"
                // with 0 gives "Time05 DESC". Hour columns are strings, so values sort as text,
                // which puts "10" before "9".
                if (_sortStr != string.Empty)
                {
                    view.Sort = _sortStr + " " + ascStr;
                }


                // ImportRow copies each row into tmpTable, leaving camRcvTable and its row order
                // unchanged.
                foreach (DataRowView dr in view)
                {
                    tmpTable.ImportRow(dr.Row);
                }
                // Returns false only when the table was never registered.
                bRet = true;
            }

            return bRet;
        }
    }
}
