/*
 * Drives an alarm history screen that loads alarm records for a date range from PostgreSQL, shows
 * them 256 at a time in a list view, exports them with their images to a local folder, and imports
 * such an export for viewing. A database load fills rtDataTable from rt_alarm_history. It also
 * fills almDataTable from rt_alarm_matching_info, whose image paths replace the default registered
 * face wherever the DetectId matches. An import instead fills impDataTable from the exported
 * rtinfo.csv. The flags bLoadMap and bInportMap record which table is on screen, and paging uses
 * 1-based pointers: viewPointerGet computes an exclusive end from a start, and mapView turns that
 * range into list items.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Forms;

using Npgsql;

using TELRARA900UtilityTool.Utility;
using TELRARA900UtilityTool.Mapping;
using TELRARA900UtilityTool.UserControls;

using MessageBox = System.Windows.Forms.MessageBox;
using FileAccess = TELRARA900UtilityTool.Utility.FileAccess;

namespace TELRARA900UtilityTool.Page
{
    /// <summary>
    /// AlarmHistoryPage.xaml の相互作用ロジック
    /// </summary>
    public partial class AlarmHistoryPage : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Read-only wrapper over m_mapping that the list view is bound to; items are added and
        /// cleared through m_mapping, and the view follows through the collection's change
        /// notifications.
        /// </summary>
        private ReadOnlyObservableCollection<alarmHistoryMappingItem> Mapping { get; set; }
        private readonly ObservableCollection<alarmHistoryMappingItem> m_mapping = new ObservableCollection<alarmHistoryMappingItem>();

        /// <summary>
        /// Rows read from rt_alarm_history by the last database load; export writes these to
        /// rtinfo.csv and copies their alarm images.
        /// </summary>
        private System.Data.DataTable rtDataTable;
        /// <summary>
        /// Every row of rt_alarm_matching_info as DetectId and registered face path, used to fill
        /// RegFace in rtDataTable and to copy registered images on export.
        /// </summary>
        private System.Data.DataTable almDataTable;
        /// <summary>
        /// Rows read back from an exported rtinfo.csv, created anew on each import with the same
        /// columns as rtDataTable.
        /// </summary>
        private System.Data.DataTable impDataTable;

        /// <summary>
        /// Rows shown per page; Prev, Next and viewPointerGet all step by this amount.
        /// </summary>
        private const int PAGE_LIMIT_DATA = 256;
        private const int TTL_MAX_DATA     = 99999999;
        /// <summary>
        /// Root of the export tree; import requires it, the thumbnail and alarm folders inside it,
        /// and rtinfo.csv.
        /// </summary>
        private const string EXP_FILE_PATH     = "./export";
        private const string EXP_FILE_NAME     = "rtinfo.csv";
        private const string EXP_INFO_FILE_PATH  = (EXP_FILE_PATH + "/" + EXP_FILE_NAME);
        private const string ALM_FILE_PATH     = "./export/thumbnail";
        private const string REG_FILE_PATH     = "./export/alarm";
        private const string TMPRCV_FILE_PATH  = "./export/tmprcv";
        /// <summary>
        /// Same folders as ALM_FILE_PATH and REG_FILE_PATH with a trailing slash, so mapView can
        /// append a file name directly.
        /// </summary>
        private const string SJ_ALM_FILE_PATH  = "./export/thumbnail/";
        private const string SJ_REG_FILE_PATH  = "./export/alarm/";
        /// <summary>
        /// Shown as the registered face of any loaded alarm whose DetectId has no row in
        /// rt_alarm_matching_info.
        /// </summary>
        private const string UNKNOWN_FACE_PATH = "./gender_unknown.png";

        /// <summary>
        /// Set after a database load; Prev, Next and the alarm number box page through rtDataTable
        /// while it is set and bInportMap is not.
        /// </summary>
        private bool   bLoadMap = false;
        /// <summary>
        /// Set after an import; it wins over bLoadMap when choosing the table to page, and makes
        /// mapView rebuild image paths under the export folders.
        /// </summary>
        private bool   bInportMap = false;
        /// <summary>
        /// Page pointers are 1-based: startPtr is the first row shown, endPtr is one past the last,
        /// totalPtr is the row count and readPtr the start last requested; pageViewInit resets all
        /// four to 0.
        /// </summary>
        private int    readPtr     = 0;
        private int    startPtr    = 0;
        private int    endPtr      = 0;
        private int    totalPtr    = 0;



        /// <summary>
        /// InitializeComponent must run before pageViewInit writes TAlarmNo and before the buttons
        /// are touched; export and paging stay disabled until a load or import enables them.
        /// </summary>
        public AlarmHistoryPage()
        {
            this.Mapping = new ReadOnlyObservableCollection<alarmHistoryMappingItem>(this.m_mapping);
            InitializeComponent();
            dataTableRegist();
            pageViewInit();
            ucAlarmFileLoad.ExportButton.IsEnabled = false;
            skipButton(false);
            faceAlarmDateRangeInit();
        }

        /// <summary>
        /// control loaded event
        /// </summary>
        private void OnLoad(object sender, System.Windows.RoutedEventArgs e)
        {
            // Fills the From date only when both fields are empty, so dates the user already typed
            // survive the control being loaded again.
            if ((ucAlarmDateRange.TxtFrom.Text == String.Empty) && (ucAlarmDateRange.TxtTo.Text == String.Empty))
            {
                ucAlarmDateRange.TxtFrom.Text = Utility.DateTimeUtil.GetRangeDateTimeNow();
            }
        }

        /// <summary>
        /// clickEventCall
        /// </summary>
        private void ucBtnLoad_click(object sender, RoutedEventArgs e)
        {
            LoadButton_Click(sender, e);
        }

        /// <summary>
        /// Load Button Event
        /// </summary>
        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            // mappingClear runs before the flags change, so its console line names the view being
            // cleared rather than the one being loaded.
            mappingClear();
            bLoadMap = true;
            bInportMap = false;
            pageViewInit();
            // On failure LoadFaceData has already shown its own message, so this returns without
            // enabling export or paging.
            if(LoadFaceData() == false)
            {
                return;
            }
            ucAlarmFileLoad.ExportButton.IsEnabled = true;
            skipButton(true);
            MessageBox.Show("Load Completed !!", "Load", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// clickEventCall
        /// </summary>
        private void ucBtnClear_click(object sender, RoutedEventArgs e)
        {
            ClearButton_Click(sender, e);
        }

        /// <summary>
        /// Clear Button Event
        /// </summary>
        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            // Returns the page to its constructed state: buttons disabled, pointers and total
            // reset, alarm number and dates blank, list emptied and both mode flags cleared.
            ucAlarmFileLoad.ExportButton.IsEnabled = false;
            skipButton(false);
            pageViewInit();
            AlarmNo.Text = "";
            mappingClear();
            bLoadMap = false;
            bInportMap = false;
            faceAlarmDateRangeInit();
        }

        /// <summary>
        /// Prev Button Event
        /// </summary>
        private void PrevButton_Click(object sender, RoutedEventArgs e)
        {
            // Paging buttons are disabled while the page is rebuilt and enabled again at the end,
            // whether or not the page moved.
            skipButton(false);
            if (startPtr > 1)
            {
                // Steps back one page but never below row 1: a start of 513 becomes 257, and a
                // start of 257 or of 100 becomes 1.
                if (startPtr <= PAGE_LIMIT_DATA)
                {
                    startPtr = 1;
                }
                else
                {
                    startPtr -= PAGE_LIMIT_DATA;
                }
                // viewPointerGet recomputes endPtr for the new start before mapView draws the
                // page.
                if (viewPointerGet(startPtr))
                {
                    readPtr = startPtr;
                    if (bInportMap)
                    {
                        mapView(impDataTable, startPtr, endPtr);
                    }
                    else if (bLoadMap)
                    {
                        mapView(rtDataTable, startPtr, endPtr);
                    }
                }
            }
            skipButton(true);
        }

        /// <summary>
        /// Next Button Event
        /// </summary>
        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            skipButton(false);
            // On the last page endPtr equals totalPtr + 1, so this test stops Next there; before
            // anything is loaded endPtr is 0.
            if (endPtr > 0 && endPtr <= totalPtr)
            {
                // The old end becomes the new start, and the increment of endPtr is overwritten by
                // viewPointerGet. With 300 rows, page 1..256 has endPtr 257, so the next page
                // starts at 257 and its end is capped at 301.
                startPtr = endPtr++;
                if(viewPointerGet(startPtr))
                {
                    readPtr = startPtr;
                    if (bInportMap)
                    {
                        mapView(impDataTable, startPtr, endPtr);
                    }
                    else if (bLoadMap)
                    {
                        mapView(rtDataTable, startPtr, endPtr);
                    }
                }
            }
            skipButton(true);
        }

        /// <summary>
        /// clickEventCall
        /// </summary>
        private void ucBtnImport_click(object sender, RoutedEventArgs e)
        {
            ImportButton_Click(sender, e);
        }

        /// <summary>
        /// Import Button Event
        /// </summary>
        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            short exportResult = 0;
            string wkString = "Data Nothing !!\n";
            string wkAddString = "";

            // The list is cleared and the mode switched to import before any file is checked, so a
            // failed import leaves an empty list.
            mappingClear();
            bLoadMap = false;
            bInportMap = true;
            pageViewInit();
            // If the root folder is missing only that is reported; otherwise every missing folder
            // or file is listed in one warning after the Data Nothing line.
            if (!(Directory.Exists(EXP_FILE_PATH)))
            {
                exportResult++;
                wkAddString = ("[export/...]" + "\n");
            }
            if (exportResult == 0)
            {
                try
                {
                    if (!(Directory.Exists(ALM_FILE_PATH)))
                    {
                        exportResult++;
                        wkAddString = wkAddString + ("[export/thumbnail/...]" + "\n");
                    }
                    if (!(Directory.Exists(REG_FILE_PATH)))
                    {
                        exportResult++;
                        wkAddString = (wkAddString + "[export/alarm/...]" + "\n");
                    }
                    if (!(File.Exists(EXP_INFO_FILE_PATH)))
                    {
                        exportResult++;
                        wkAddString = wkAddString + ("[export/rtinfo.csv]" + "\n");
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Import", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            if (exportResult != 0)
            {
                wkString += wkAddString;
                MessageBox.Show(wkString, "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            
            // Export stays disabled after an import because export writes rtDataTable and
            // almDataTable, which an import does not fill.
            ucAlarmFileLoad.ExportButton.IsEnabled = false;
            skipButton(true);
            String fpath = (EXP_FILE_PATH + "/");
            String fname = EXP_FILE_NAME;
            try
            {
                // ファイルのオープン
                StreamReader sr = new StreamReader(fpath + fname, Encoding.GetEncoding("Shift_JIS"));
                // impDataTableのStringに読み取った一列を入れる変数
                impDataTable = new System.Data.DataTable();
                // Column order must match what ConvertDataTableToCsv writes from rtDataTable,
                // since each CSV line is read by field position.
                impDataTable.Columns.Add("CameraNo", typeof(Int64));
                impDataTable.Columns.Add("ShotDate", typeof(String));
                impDataTable.Columns.Add("DetectId", typeof(Int64));
                impDataTable.Columns.Add("RegFace", typeof(String));
                impDataTable.Columns.Add("AlmFace", typeof(String));
                impDataTable.Columns.Add("Score", typeof(Decimal));

                // ヘッダとして一行読み込んで捨てる
                String line = sr.ReadLine();

                // 1行ずつ読み込んで、文字列を, で分割して、 impDataTableにRowとして入れる
                while ((line = sr.ReadLine()) != null)
                {
                    // Fields are split on every comma and read by index; a line with fewer than
                    // six fields or a non-numeric id throws and ends the import in the catch
                    // below.
                    string[] cols = line.Split(',');

                    DataRow dr = impDataTable.NewRow();
                    dr["CameraNo"] = Convert.ToInt64(cols[0]);
                    dr["ShotDate"] = cols[1];
                    dr["DetectId"] = Convert.ToInt64(cols[2]);
                    dr["RegFace"] = cols[3];
                    dr["AlmFace"] = cols[4];
                    dr["Score"] = cols[5];
                    impDataTable.Rows.Add(dr);
                }
                // ファイルのクローズ
                sr.Close();
            }
            catch (Exception ex)
            {
                // Any open, read or conversion error ends the import here, before rows are
                // counted, so totalPtr and the total label stay at their reset values.
                System.Windows.Forms.MessageBox.Show(ex.Message, "Import", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // Counts rows one at a time so totalPtr and the TAlarmNo label both end at the row
            // count.
            foreach (System.Data.DataRow dr in impDataTable.Rows)
            {
                totalAlarmAdd();
            }
            // 最終
            // 全件表示
            // テキストボックスに文字
            if (AlarmNo.Text != "")
            {
                try
                {
                    // A typed number picks the first row shown; 0 becomes 1, and a negative or
                    // non-numeric value stops with a warning. An empty box starts at row 1 because
                    // pageViewInit left readPtr at 0.
                    readPtr = Convert.ToInt32(AlarmNo.Text);
                    if (readPtr == 0)
                    {
                        readPtr++;
                    }
                    if (readPtr < 0)
                    {
                        MessageBox.Show("Alarm no. Illegal !!", "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show("Alarm no. Illegal !!", "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            else
            {
                readPtr++;
            }
            startPtr = readPtr;
            // viewPointerGet fails only when the start is past totalPtr, which includes an empty
            // file where totalPtr is 0.
            if (!viewPointerGet(startPtr))
            {
                MessageBox.Show("Alarm data Nothing !!", "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            mapView(impDataTable, startPtr, endPtr);
            MessageBox.Show("Import Completed !!", "Import", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// clickEventCall
        /// </summary>
        private void ucBtnExport_click(object sender, RoutedEventArgs e)
        {
            ExportButton_Click(sender, e);
        }

        /// <summary>
        /// Export Button Event
        /// </summary>
        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            long kid;
            string wkPath;
            Boolean ext = true;

            // An existing export is removed in order, thumbnails then alarm images then
            // rtinfo.csv, and the first failure stops the export with a warning before anything is
            // written.
            if (Directory.Exists(EXP_FILE_PATH))
            {
                ext = FileAccess.Instance.dirDelete(ALM_FILE_PATH);
                if (ext == false)
                {
                    MessageBox.Show("Export Incompleted(thumbnail delete) !!", "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ext = FileAccess.Instance.dirDelete(REG_FILE_PATH);
                if (ext == false)
                {
                    MessageBox.Show("Export Incompleted(Alarm delete) !!", "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (File.Exists(EXP_INFO_FILE_PATH))
                {
                    try
                    {
                        File.Delete(EXP_INFO_FILE_PATH);
                    }
                    catch
                    {
                        MessageBox.Show("Export Incompleted(rtinfo delete) !!", "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            // Both image folders are created again before the CSV and any image are written.
            ext = FileAccess.Instance.dirMake(ALM_FILE_PATH);
            if (ext == false)
            {
                MessageBox.Show("Export Incompleted(thumbnail make) !!", "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ext = FileAccess.Instance.dirMake(REG_FILE_PATH);
            if (ext == false)
            {
                MessageBox.Show("Export Incompleted(alarm make) !!", "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Export Infomationファイルの作成
            exportInfoSave(EXP_INFO_FILE_PATH);
            // Alarm images are copied keyed by CameraNo and registered images keyed by DetectId.
            // Every matching-info row is copied, whether or not a loaded alarm refers to it.
            foreach (System.Data.DataRow dr in rtDataTable.Rows)
            {
                kid = (long)dr["CameraNo"];
                wkPath = (string)dr["AlmFace"];
                FileAccess.Instance.fileCopy(kid, wkPath, ALM_FILE_PATH);
            }
            foreach (System.Data.DataRow dr in almDataTable.Rows)
            {
                kid = (long)dr["DetectId"];
                wkPath = (string)dr["RegFace"];
                FileAccess.Instance.fileCopy(kid, wkPath, REG_FILE_PATH);
            }
            MessageBox.Show("Export Completed !!", "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// cordList PageNumber KeyDown Event Function
        /// </summary>
        private void AlarmNo_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Return acts; an empty box is ignored so clearing the number does not move the
            // page.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                if (AlarmNo.Text == "")
                {
                    return;
                }
                skipButton(false);
                // Non-numeric text is refused; 0 is moved to 1.
                int value;
                if (!int.TryParse(AlarmNo.Text, out value))
                {
                    MessageBox.Show("Alarm no. Illegal !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    skipButton(true);
                    return;
                }
                if (value == 0)
                {
                    value++;
                }
                // A negative number, or one past the row count, leaves the page unchanged without
                // a message.
                if (value > 0 && viewPointerGet(value))
                {
                    startPtr = value;
                    readPtr = value;
                    if (bInportMap)
                    {
                        mapView(impDataTable, startPtr, endPtr);
                    }
                    else if (bLoadMap)
                    {
                        mapView(rtDataTable, startPtr, endPtr);
                    }
                }
                skipButton(true);
            }
        }

        /// <summary>
        /// Alarm Date Range Init Function
        /// </summary>
        private void faceAlarmDateRangeInit()
        {
            ucAlarmDateRange.TxtFrom.Text = "";
            ucAlarmDateRange.TxtTo.Text = "";
        }

        /// <summary>
        /// Skip Button Status Event
        /// </summary>
        private void skipButton(bool status)
        {
            NextButton.IsEnabled = status;
            PrevButton.IsEnabled = status;
        }

        /// <summary>
        /// Next Button Status Event
        /// </summary>
        private void nextButton(bool status)
        {
            NextButton.IsEnabled = status;
        }

        /// <summary>
        /// Prev Button Status Event
        /// </summary>
        private void prevButton(bool status)
        {
            PrevButton.IsEnabled = status;
        }

        /// <summary>
        /// pageView Init Event
        /// </summary>
        private void pageViewInit()
        {
            // Also clears the total label; callers depend on readPtr being 0 so an empty alarm
            // number box starts at row 1.
            readPtr = 0;
            startPtr = 0;
            endPtr = 0;
            totalPtr = 0;
            TAlarmNo.Content = "";
        }

        /// <summary>
        /// Total Alarm Add Event
        /// </summary>
        private void totalAlarmAdd()
        {
            // Called once per row after a load or import, so totalPtr ends equal to the row count.
            totalPtr++;
            TAlarmNo.Content = (totalPtr.ToString());
        }

        /// <summary>
        /// show View Get Event
        /// </summary>
        private Boolean viewPointerGet(int ptr)
        {
            Boolean rst = false;

            // Sets endPtr to one past the last row of the page starting at ptr, capped at totalPtr
            // + 1. With 600 rows, ptr 1 gives 257 and ptr 513 gives 601; ptr 601 returns false and
            // leaves endPtr unchanged.
            if (ptr <= totalPtr)
            {
                endPtr = ptr + PAGE_LIMIT_DATA;
                if (endPtr > totalPtr)
                {
                    endPtr = totalPtr + 1;
                }
                rst = true;
            }
            return (rst);
        }

        /// <summary>
        /// mappingClear Event
        /// </summary>
        private void mappingClear()
        {
            // Logs which view is about to be cleared, using the flags as they stand before the
            // caller changes them.
            if (bLoadMap == true)
            {
                Console.WriteLine(" ----- Load Data View -----");
            }
            if (bInportMap == true)
            {
                Console.WriteLine("----- Import Data View -----");
            }

            // 1. リストビュー用のコレクションクラスのクリア
            m_mapping.Clear();
            //メモリの解放
            GC.Collect();
            // 2. リストビューにデータをセットし直します
            m_listView.ItemsSource = this.Mapping;
        }

        /// <summary>
        /// mapView Event
        /// </summary>
        private void mapView(System.Data.DataTable dt, int readStart, int readEnd)
        {
            long kid;
            string shotDate;
            long detectId;

            // Converts the 1-based start and exclusive end to 0-based row indexes; readStart 257
            // and readEnd 301 show rows 256 to 299, numbered 257 to 300 through i + 1.
            int start = readStart - 1;
            int end = readEnd - 1;

            // 1. リストビュー用のコレクションクラスのクリア
            m_mapping.Clear();
            //メモリの解放
            GC.Collect();
            for (int i = start; i < end; i++)
            {
                DataRow row = dt.Rows[i];
                kid = (long)row["CameraNo"];
                shotDate = (string)row["ShotDate"];
                detectId = (long)row["DetectId"];
                string almView, regView;
                // Imported rows carry the paths stored at export time, so their images are looked
                // up in the export folders instead. fileNameConvert gets CameraNo with the alarm
                // image and DetectId with the registered image, the same pairs the export loops
                // pass to fileCopy. Loaded rows use their stored paths as they are.
                if (bInportMap)
                {
                    string imgPath = SJ_ALM_FILE_PATH + FileAccess.Instance.fileNameConvert(kid, (string)row["AlmFace"]);
                    almView = Path.GetFullPath(imgPath);
                    imgPath = SJ_REG_FILE_PATH + FileAccess.Instance.fileNameConvert(detectId, (string)row["RegFace"]);
                    regView = Path.GetFullPath(imgPath);
                }
                else
                {
                    almView = (string)row["AlmFace"];
                    regView = (string)row["RegFace"];
                }
                Decimal wkScore = (Decimal)row["Score"];
                // The score and detect id are passed as text; the first argument is the 1-based
                // row number shown in the list.
                alarmHistoryMappingItem mp = new alarmHistoryMappingItem((i + 1), almView, kid, shotDate, detectId.ToString(), (wkScore.ToString()), regView);
                m_mapping.Add(mp);
            }
            // 2. リストビューにデータをセットし直します
            m_listView.ItemsSource = this.Mapping;
        }

        /// <summary>
        /// dataTable cordList DataBase RegistFunction
        /// </summary>
        private void dataTableRegist()
        {
            // Same six columns, in the same order, as the import table; ConvertDataTableToCsv
            // writes them in this order.
            rtDataTable = new System.Data.DataTable();
            rtDataTable.Columns.Add("CameraNo", typeof(Int64));
            rtDataTable.Columns.Add("ShotDate", typeof(String));
            rtDataTable.Columns.Add("DetectId", typeof(Int64));
            rtDataTable.Columns.Add("RegFace", typeof(String));
            rtDataTable.Columns.Add("AlmFace", typeof(String));
            rtDataTable.Columns.Add("Score", typeof(Decimal));

            // Holds only the id and path needed to fill RegFace and to copy registered images.
            almDataTable = new System.Data.DataTable();
            almDataTable.Columns.Add("DetectId", typeof(Int64));
            almDataTable.Columns.Add("RegFace", typeof(String));
        }

        /// <summary>
        /// dataTable cordList Init Function
        /// </summary>
        private void dataTableInit()
        {
            // 配列に格納する
            if (rtDataTable != null)
            {
                // Rows are removed from a Select snapshot rather than while enumerating Rows, so
                // the collection is not changed under its own enumerator; an exception leaves the
                // table as it is.
                System.Data.DataRow[] rowList = null;
                try
                {
                    rowList = rtDataTable.Select();
                    Array.ForEach(rowList, row => rtDataTable.Rows.Remove(row));
                }
                catch (Exception)
                {
                    //何もしない（）は空DataTableの意味。
                }
                rowList = null;
            }
            if (almDataTable != null)
            {
                System.Data.DataRow[] rowList = null;
                try
                {
                    rowList = almDataTable.Select();
                    Array.ForEach(rowList, row => almDataTable.Rows.Remove(row));
                }
                catch (Exception)
                {
                    //何もしない（）は空DataTableの意味。
                }
                rowList = null;
            }
        }

        /// <summary>
        /// load Face Data Event
        /// </summary>
        private Boolean LoadFaceData()
        {
            Boolean rtCode = false;

            // Both tables are emptied first so a repeated load does not add to earlier rows.
            dataTableInit();
            pageViewInit();

            // データベース接続用
            Npgsql.NpgsqlConnection connect = null;
            // The helper fills connect by reference; a failed connection returns false before any
            // query.
            if (Utility.DbConnect.Instance.ConnectPostgre("OMM", ref connect) == false)
            {
                return (rtCode);
            }
            // 確認
            string exeQuery = "SELECT * FROM rt_alarm_history";
            // A null result from CheckInputData ends the load before any query runs.
            exeQuery = Utility.npgsqlcmd.Instance.CheckInputData(exeQuery, "event_timestamp", ucAlarmDateRange.TxtFrom.Text, ucAlarmDateRange.TxtTo.Text);
            if (exeQuery == null)
            {
                return (rtCode);
            }
            // 確認（マッチング情報）
            string exeQuery2 = "SELECT * FROM rt_alarm_matching_info";
            // クエリーの整形
            NpgsqlCommand readCmd = Utility.npgsqlcmd.Instance.SetParameter(connect, exeQuery, ucAlarmDateRange.TxtFrom.Text,ucAlarmDateRange.TxtTo.Text);
            NpgsqlCommand readCmd2 = new NpgsqlCommand(exeQuery2, connect);

            try
            {
                // 登録情報の読み込み
                NpgsqlDataReader reader = readCmd.ExecuteReader();
                while (reader.Read())
                {
                    // Columns are read by position: 1 is stored as DetectId, 2 as CameraNo, 4 is
                    // the alarm image path, 5 goes through ConvUTCToLocalDateTime and is stored as
                    // text, and 6 is the score.
                    Int64 kaoId = (Int64)reader.GetInt64(1);
                    Int64 dtcId = (Int64)reader.GetInt64(2);
                    string almPath = (string)reader.GetString(4);
                    string shotDate = Utility.DateTimeUtil.ConvUTCToLocalDateTime(reader.GetDateTime(5)).ToString();
                    Decimal wkScore = (Decimal)reader.GetDecimal(6);
                    DataRow dr = rtDataTable.NewRow();
                    dr["CameraNo"] = (Int64)dtcId;
                    dr["ShotDate"] = (string)shotDate;
                    dr["DetectId"] = (Int64)kaoId;
                    // Every row starts with the unknown-face image and is updated below when a
                    // matching-info row has the same DetectId.
                    dr["RegFace"] = Path.GetFullPath(UNKNOWN_FACE_PATH);
                    dr["AlmFace"] = (string)(almPath);
                    dr["Score"] = (Decimal)wkScore;
                    rtDataTable.Rows.Add(dr);
                }
                reader.Close();
                // マッチング情報の「登録情報」を読み込み、登録顔画像を取り出す
                NpgsqlDataReader reader2 = readCmd2.ExecuteReader();
                while (reader2.Read())
                {
                    // Matching info is read in full without the date filter: column 0 is the id
                    // and column 2 the registered image path.
                    Int64 tbcKaoId = (Int64)reader2.GetInt64(0);
                    string wkPath  = (string)reader2.GetString(2);
                    // 顔画像パスを取り出す
                    DataRow dr = almDataTable.NewRow();
                    dr["DetectId"] = (Int64)tbcKaoId;
                    dr["RegFace"] = (string)wkPath;
                    almDataTable.Rows.Add(dr);
                }

                Int64 vKid;
                Int64 vKid2;
                // Each alarm row scans almDataTable and takes the path of the first row with the
                // same DetectId, so duplicate ids resolve to the earliest one read; the cost grows
                // with the product of both row counts.
                foreach (System.Data.DataRow dr in rtDataTable.Rows)
                {
                    vKid = (Int64)dr["DetectId"];
                    foreach (System.Data.DataRow dr2 in almDataTable.Rows)
                    {
                        vKid2 = (Int64)dr2["DetectId"];
                        if (vKid == vKid2)
                        {
                            dr["RegFace"] = (string)dr2["RegFace"];
                            break;
                        }
                    }
                }
                foreach (System.Data.DataRow dr in rtDataTable.Rows)
                {
                    totalAlarmAdd();
                }
                // 最終
                // 全件表示
                // テキストボックスに文字
                if (AlarmNo.Text != "")
                {
                    try
                    {
                        // Unlike import, the typed number is used as given, without turning 0 into
                        // 1; an empty box starts at row 1.
                        readPtr = Convert.ToInt32(AlarmNo.Text);
                    }
                    catch
                    {
                        MessageBox.Show("Alarm no. Illegal !!", "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return (rtCode);
                    }
                }
                else
                {
                    readPtr++;
                }
                startPtr = readPtr;
                // rtCode becomes true only after a page is drawn, which is what lets
                // LoadButton_Click enable export and paging.
                if (!viewPointerGet(startPtr))
                {
                    MessageBox.Show("Alarm data Nothing !!", "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    mapView(rtDataTable, startPtr, endPtr);
                    rtCode = true;
                }
                // データベースの切断
                connect.Close();
            }
            catch (Exception ex)
            {
                // Any query or read error is reported and the connection closed, and rtCode stays
                // false.
                MessageBox.Show(ex.Message, "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // データベースの切断
                connect.Close();
            }
            // Rebinds the list to the wrapper whatever the outcome, so the view reflects
            // m_mapping.
            m_listView.ItemsSource = this.Mapping;
            return (rtCode);
        }

/// <summary>
/// exportInfo Save Event
/// </summary>
private void exportInfoSave(string filePass)
{
    // Writes every row of rtDataTable under a header line; this is the file ImportButton_Click
    // later reads back, skipping that header.
    ConvertDataTableToCsv(rtDataTable, filePass, true);
}

/// <summary>
/// csv file DataTable To Convert Function
/// </summary>
public void ConvertDataTableToCsv(DataTable dt, string csvPath, bool writeHeader)
{
    // Shift_JIS matches the encoding the import reads with, and the file is overwritten rather
    // than appended because append is false.
    Encoding enc = Encoding.GetEncoding("Shift_JIS");
    // ストリーム
    StreamWriter sw = new StreamWriter(csvPath, false, enc);
    // CSV取出用
    string field;
    int colCount = dt.Columns.Count;
    // Used to put a comma after every field but the last, so each line holds colCount fields with
    // no trailing comma; lines end with CRLF.
    int lastColIndex = colCount - 1; // 最後の列が何処で判定
    // ヘッダー出力
    if (writeHeader)
    {
        for (int i = 0; i < colCount; i++)
        {
            // データテーブル列を取得
            field = dt.Columns[i].Caption;
            // ダブルクォートで囲うか否か判定
            field = EncloseDoubleQuotesIfNeed(field);
            // 出力
            sw.Write(field);
            if (lastColIndex > i)
            {
                sw.Write(',');
            }
        }
        sw.Write("\r\n");
    }
    // ヘッダ以下出力
    foreach (DataRow row in dt.Rows)
    {
        for (int i = 0; i < colCount; i++)
        {
            // Each value is written through ToString, so ShotDate keeps the text stored at load
            // and Score its decimal text.
            field = row[i].ToString();
            field = EncloseDoubleQuotesIfNeed(field);
            sw.Write(field);
            if (lastColIndex > i)
            {
                sw.Write(',');
            }
        }
        sw.Write("\r\n");
    }
    // ストリーム破棄
    sw.Close();
}

/// <summary>
/// check For DoubleQuotes If Need
/// </summary>
private string EncloseDoubleQuotesIfNeed(string field)
{
    // ダブルクォートの必要判定
    if (NeedEncloseDoubleQuotes(field))
    {
        // Fields holding a quote, comma, CR or LF, or starting or ending with a space or tab, are
        // wrapped; for example a,b is written as a,b inside double quotes.
        return EncloseDoubleQuotes(field);
    }
    return field;
}

/// <summary>
/// Enclose Double Quotes
/// </summary>
private string EncloseDoubleQuotes(string field)
{
    // 既存フィールド内にダブルクォートがあれば置換
    if (field.IndexOf('"') > -1)
    {
        // Each inner quote is doubled, so ab"c becomes "ab""c" once wrapped.
        field = field.Replace("\"", "\"\"");
    }
    // 前後にダブルクォートを追加
    return "\"" + field + "\"";
}

/// <summary>
/// need Enclose Double Quotes
/// </summary>
private bool NeedEncloseDoubleQuotes(string field)
{
    // 必要かどうかを判定
    return field.IndexOf('"') > -1 || 
            field.IndexOf(',') > -1 || 
            field.IndexOf('\r') > -1 || 
            field.IndexOf('\n') > -1 || 
            field.StartsWith(" ") || 
            field.StartsWith("\t") || 
            field.EndsWith(" ") || 
            field.EndsWith("\t");
}
    }
}
