/*
 * Lists face thumbnail records from PostgreSQL in a list view, in pages of up to 256 entries. A
 * load reads the tmp_receive_info rows for the chosen send-time range into faceDataTable and
 * counts them into totalFacePtr. mapFaceView then copies one page of rows into the observable
 * collection that the list view shows. Paging relies on shared 1-based pointers: startFacePtr is
 * the first shown entry and endFacePtr is one past the last. viewFacePointerGet recomputes
 * endFacePtr, so it must run after the start changes and before mapFaceView. The Prev/Next buttons
 * are disabled while the pointers change and are re-enabled afterwards.
 */
using TELRARA900UtilityTool.Mapping;
using TELRARA900UtilityTool.Utility;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TELRARA900UtilityTool.Page
{
    /// <summary>
    /// TempRcvPage.xaml の相互作用ロジック
    /// </summary>
    public partial class TempRcvPage : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Page size: a page shows at most this many entries, and Prev/Next move by this amount.
        /// </summary>
        private const int FACE_PAGE_LIMIT_DATA = 256;
        private const int FACE_TTL_MAX_DATA = 99999999;
        /// <summary>
        /// Holds every loaded row (CameraId, Date, DetFace); the page pointers index into it
        /// 1-based.
        /// </summary>
        private DataTable faceDataTable;

        /// <summary>
        /// pageFaceViewInit resets all four pointers to 0; endFacePtr is exclusive, and after a
        /// load totalFacePtr equals the number of loaded rows.
        /// </summary>
        private int readFacePtr = 0;
        private int startFacePtr = 0;
        private int endFacePtr = 0;
        private int totalFacePtr = 0;

        public TempRcvPage()
        {
            // Wraps m_face_mapping, so adding to or clearing that collection updates the list view
            // bound to FaceMapping.
            FaceMapping = new ReadOnlyObservableCollection<faceMappingItem>(m_face_mapping);

            InitializeComponent();

            faceDataTableRegist();       //Face Data Table

            pageFaceViewInit();         //Face page View

            // Paging stays disabled until a load succeeds.
            skipThumbButton(false);     //Thumb Button

            faceDateRangeInit();
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // Only a range with both boxes empty gets a From value; a range the user entered is
            // kept.
            if (ucTmpDateRange.TxtFrom.Text == string.Empty && ucTmpDateRange.TxtTo.Text == string.Empty)
            {
                ucTmpDateRange.TxtFrom.Text = DateTimeUtil.GetRangeDateTimeNow();
            }
        }

        private void ucBtnLoad_click(object sender, RoutedEventArgs e)
        {
            btnLoadFace_Click(sender, e);
        }

        //*********************************
        //Face thumbnail Load from PostgreSQL
        //-------------------------------------
        private void btnLoadFace_Click(object sender, RoutedEventArgs e)
        {
            // The visible list is emptied first, so a failed load leaves nothing shown.
            faceMappingClear();

            // On failure, paging is not enabled and no completion message appears.
            if (!LoadFaceThumbData()) return;


            skipThumbButton(true);

            System.Windows.Forms.MessageBox.Show("Load Completed !!", "Load"
                , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

        }

        private void ucBtnClear_click(object sender, RoutedEventArgs e)
        {
            btnClearFace_Click(sender, e);
        }

        /// <summary>
        /// Clear resets the view, the entered face number and the date range, but faceDataTable and
        /// the pointers stay as they are until the next load.
        /// </summary>
        private void btnClearFace_Click(object sender, RoutedEventArgs e)
        {
            faceMappingClear();

            skipThumbButton(false);

            TFaceNo.Content = "";
            FaceNo.Text = "";
            faceDateRangeInit();
        }

        //*********************************
        //Face Thumbnail page turning
        //-------------------------------------

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            skipThumbButton(false);

            // Nothing happens on the first page. Otherwise the start moves back one page, with a
            // floor of 1: start 300 gives 44, and start 200 gives 1.
            if (startFacePtr > 1)
            {
                if (startFacePtr <= FACE_PAGE_LIMIT_DATA)
                {
                    startFacePtr = 1;
                }
                else
                {
                    startFacePtr -= FACE_PAGE_LIMIT_DATA;
                }

                if (viewFacePointerGet(startFacePtr))
                {
                    readFacePtr = startFacePtr;
                    mapFaceView(faceDataTable, startFacePtr, endFacePtr);
                }
            }

            skipThumbButton(true);

        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            skipThumbButton(false);

            // endFacePtr is totalFacePtr + 1 on the last page, so the move is refused there; it is
            // 0 before any successful load.
            if (endFacePtr > 0 && endFacePtr <= totalFacePtr)
            {
                // The new start is the old end (with 1-256 shown, 257 becomes the start);
                // viewFacePointerGet then sets endFacePtr again from that start.
                startFacePtr = endFacePtr++;

                if (viewFacePointerGet(startFacePtr))
                {
                    readFacePtr = startFacePtr;
                    mapFaceView(faceDataTable, startFacePtr, endFacePtr);
                }
            }

            skipThumbButton(true);


        }

        private void FaceNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (FaceNo.Text == "")
                {
                    return;
                }
                skipThumbButton(false);

                int ptr;
                if (!int.TryParse(FaceNo.Text, out ptr))
                {
                    System.Windows.Forms.MessageBox.Show("Face no. Illegal !!", "Warning"
                        , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    skipThumbButton(true);
                    return;
                }
                // Entry numbers are 1-based, so 0 is treated as the first entry.
                if (ptr == 0)
                {
                    ptr++;
                }

                // A negative number, or one above totalFacePtr, leaves the current page as it is.
                if (ptr > 0 && viewFacePointerGet(ptr))
                {
                    startFacePtr = ptr;
                    readFacePtr = ptr;

                    mapFaceView(faceDataTable, startFacePtr, endFacePtr);
                }

                skipThumbButton(true);
            }

        }

        private void faceDateRangeInit()
        {
            ucTmpDateRange.TxtFrom.Text = "";
            ucTmpDateRange.TxtTo.Text = "";
        }

        /// <summary>
        /// Both buttons switch together; the paging handlers turn them off while the pointers
        /// change and back on afterwards.
        /// </summary>
        private void skipThumbButton(bool status)
        {
            btnNext.IsEnabled = status;
            btnPrev.IsEnabled = status;
        }

        private void nextThumbButton(bool status)
        {
            btnNext.IsEnabled = status;
        }

        private void prevThumbButton(bool status)
        {
            btnPrev.IsEnabled = status;
        }

        private void pageFaceViewInit()
        {
            readFacePtr = 0;
            startFacePtr = 0;
            endFacePtr = 0;
            totalFacePtr = 0;
            TFaceNo.Content = "";
        }

        /// <summary>
        /// Sets endFacePtr to one past the last entry of the page that starts at ptr, and returns
        /// whether ptr is within the loaded count. With 300 rows, ptr 1 gives end 257 (entries
        /// 1-256), and ptr 257 gives 513, capped to 301. A ptr above the total, which includes any
        /// positive ptr when nothing is loaded, returns false and leaves endFacePtr unchanged.
        /// </summary>
        private bool viewFacePointerGet(int ptr)
        {
            bool retval = false;
            if (ptr <= totalFacePtr)
            {
                endFacePtr = ptr + FACE_PAGE_LIMIT_DATA;
                if (endFacePtr > totalFacePtr)
                {

                    endFacePtr = totalFacePtr + 1;
                }
                retval = true;
            }
            return retval;
        }

        /// <summary>
        /// Called once per loaded row, so the count label ends up showing the row total.
        /// </summary>
        private void totalFaceAdd()
        {
            totalFacePtr++;
            TFaceNo.Content = totalFacePtr.ToString();
        }

        //*********************************************
        // ListView MAP VIEW 
        //---------------------------------------------
        #region ListView MAP VIEW

        private ReadOnlyObservableCollection<faceMappingItem> FaceMapping { get; set; }
        private readonly ObservableCollection<faceMappingItem> m_face_mapping = new ObservableCollection<faceMappingItem>();

        /// <summary>
        /// Empties the bound collection and rebinds the list view to FaceMapping.
        /// </summary>
        private void faceMappingClear()
        {
            Console.WriteLine(" ----- Load Data View -----");

            m_face_mapping.Clear();
            GC.Collect();
            m_face_listView.ItemsSource = FaceMapping;

        }

        private void mapFaceView(DataTable dt, int readStart, int readEnd)
        {
            // Converts the 1-based start and exclusive end into 0-based row indexes. Start 257 and
            // end 301 copy rows 256-299, numbered 257-300; with end 0 the loop does not run.
            int rst = readStart - 1;
            int ren = readEnd - 1;


            long camId;
            string ymdh;
            string detFace;

            m_face_mapping.Clear();
            GC.Collect();

            for (int i = rst; i < ren; i++)
            {
                DataRow dr = dt.Rows[i];
                // The casts depend on the column types set in faceDataTableRegist, and on the
                // loader storing empty strings rather than nulls.
                camId = (long)dr["CameraId"];
                ymdh = (string)dr["Date"];
                detFace = (string)dr["DetFace"];

                faceMappingItem ix = new faceMappingItem(i + 1, detFace, camId, ymdh);

                m_face_mapping.Add(ix);
            }
            m_face_listView.ItemsSource = FaceMapping;
        }
        #endregion

        //*********************************************
        // Data Table
        // Face
        //---------------------------------------------
        #region Data Table

        private void faceDataTableRegist()
        {
            // The column names and types must match the casts in mapFaceView.
            faceDataTable = new DataTable();

            faceDataTable.Columns.Add("CameraId", typeof(long));
            faceDataTable.Columns.Add("Date", typeof(string));
            faceDataTable.Columns.Add("DetFace", typeof(string));

        }

        /// <summary>
        /// Removes every row but keeps the columns, so a reload starts from an empty table; any
        /// error during removal is ignored.
        /// </summary>
        private void faceDataTableInit()
        {
            if (faceDataTable != null)
            {
                try
                {
                    DataRow[] drs = faceDataTable.Select();
                    Array.ForEach(drs, row => faceDataTable.Rows.Remove(row));
                }
                catch (Exception) { }
                finally { }
            }

        }
        #endregion

        //*********************************************
        // DB Connection , Make, View
        //  Face
        //---------------------------------------------
        #region Read Face thumbnail data From PostgreSQL

        /// <summary>
        /// Read Face thumbnail data From PostgreSQL
        /// </summary>
        private bool LoadFaceThumbData()
        {
            // Returns true only when rows were read and the start entry lies within them.
            // Connection, query-building and query failures return false.
            bool retval = false;
            string dbName = string.Empty;
            string svrName = string.Empty;

            //// Data set
            faceDataTableInit();

            // Pointers restart at 0, so without an entered face number the page below starts at
            // entry 1.
            pageFaceViewInit();     //Face page View

            NpgsqlConnection conn = null;
            // If DbConnect cannot provide the connection, the method returns false with nothing
            // loaded.
            if (!DbConnect.Instance.ConnectPostgre("OMM", ref conn)) return retval;

            string sql = "SELECT camera_id, send_time, bs_score_1, bs_score_2, thumbnail_file_path FROM tmp_receive_info";

            // The query, the send_time column and both date box texts go to CheckInputData; a null
            // result ends the load with false.
            sql = npgsqlcmd.Instance.CheckInputData(sql, "send_time", ucTmpDateRange.TxtFrom.Text, ucTmpDateRange.TxtTo.Text);
            if (sql == null)
            {
                return retval;
            }

            // The same date texts are passed again to build the command on this connection.
            NpgsqlCommand cmd = npgsqlcmd.Instance.SetParameter(conn, sql, ucTmpDateRange.TxtFrom.Text, ucTmpDateRange.TxtTo.Text);

            try
            {
                NpgsqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // camera_id is read with no null check, so a null there throws and ends in the
                    // catch below.
                    long camId = dr.GetInt64(0);
                    string date = string.Empty;
                    string scr1 = string.Empty;
                    string scr2 = string.Empty;
                    string faceFile = string.Empty;
                    // Null columns leave empty strings, so the Date and DetFace cells are never
                    // DBNull.
                    if (!dr.IsDBNull(1))
                    {
                        // send_time is converted from UTC to local time and stored as text.
                        date = DateTimeUtil.ConvUTCToLocalDateTime(dr.GetDateTime(1)).ToString();
                    }
                    if (!dr.IsDBNull(2))
                    {
                        scr1 = Convert.ToString(dr.GetInt16(2));
                    }
                    if (!dr.IsDBNull(3))
                    {
                        scr2 = Convert.ToString(dr.GetInt16(3));
                    }
                    if (!dr.IsDBNull(4))
                    {
                        faceFile = dr.GetString(4);
                    }

                    DataRow dmyDr = faceDataTable.NewRow();
                    dmyDr["CameraId"] = camId;
                    dmyDr["Date"] = date;
                    dmyDr["DetFace"] = faceFile;
                    faceDataTable.Rows.Add(dmyDr);

                }

                // Counting row by row updates totalFacePtr and the count label together.
                foreach (DataRow row in faceDataTable.Rows)
                {
                    totalFaceAdd();
                }

                // A face number entered before loading selects the first entry shown; a
                // non-numeric one stops the load with false.
                if (FaceNo.Text != "")
                {
                    try
                    {
                        readFacePtr = Convert.ToInt32(FaceNo.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show("Face no. Illegal !!", "Warning"
                            , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return retval;
                    }
                }
                else
                {
                    // readFacePtr is 0 after pageFaceViewInit, so this starts at entry 1.
                    readFacePtr++;
                }
                startFacePtr = readFacePtr;

                // With no rows, or an entered number above the row count, this fails and a warning
                // is shown.
                if (!viewFacePointerGet(startFacePtr))
                {
                    System.Windows.Forms.MessageBox.Show("Face data Nothing !!", ""
                       , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
                else
                {
                    retval = true;
                }
                // Runs even when the check above failed; endFacePtr is then still 0, so the list
                // is cleared and stays empty.
                mapFaceView(faceDataTable, startFacePtr, endFacePtr);

                conn.Close();
            }
            catch (Exception e)
            {
                // An exception from the query or from reading rows shows its message, and the
                // method returns false.
                System.Windows.Forms.MessageBox.Show(e.Message, "Warning"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                conn.Close();
            }

            m_face_listView.ItemsSource = FaceMapping;

            return retval;
        }
        #endregion

    }
}
