/*
 * Runs PostgreSQL backup and restore for the broker (BRK) and face-match (OMM) databases from one
 * WPF settings panel. A button handler first runs a connectivity check on a separate thread while
 * a modal wait window is shown. It then collects file paths and starts one BackgroundWorker per
 * checked database. Each worker drives its progress bar on a 0–10000 scale and records a tri-state
 * result flag. The completion handlers show OK/NG and turn the buttons and checkboxes back on only
 * once every checked database has left the initial state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TELRARA900UtilityTool.SubWindow;

namespace TELRARA900UtilityTool.UserControls
{
	public partial class UCSettingData : UserControl
	{
		private const string BRK_DBNAME = @"BRK";
		private const string OMM_DBNAME = @"OMM";
		private const string POSTGRE_BRKSAVE_FILE = @"Brokerbackup_";
		private const string POSTGRE_OMMSAVE_FILE = @"FaceMatchbackup_";
		private const string POSTGRE_SAVE_FILE = @"Serverbackup_";
		private string _iniDirPath = string.Empty;
		private string _brkFilePath = string.Empty;
		private string _brkOption = string.Empty;
		private string _brkErrMessage = string.Empty;
		private string _fmFilePath = string.Empty;
		private string _fmOption = string.Empty;
		private string _fmErrMessage = string.Empty;
		private const string POSTGRE_OPTION_FILEPATH = @"./DbBackUpOption.txt";
		private const string POSTGRE_RESTORE_OPTION_BRKSQL = @"DbRestorePreCmdBRK.sql";
		private const string POSTGRE_RESTORE_OPTION_OMMSQL = @"DbRestorePreCmdOMM.sql";
		private const string SAVE_DIRPATH = @"C:\TELRARA900";
		/// <summary>
		/// Progress bar range; workers report STT_PROGRESS_BARCNT (1000, 10%), then 5000 (50%)
		/// after the dump or unzip step, then 10000 at the end.
		/// </summary>
		private const int MAX_PROGRESS_BARCNT = 10000;
		private const int STT_PROGRESS_BARCNT = 1000;
		private System.Threading.Thread thread = null;
		private SubWindow.ProcMessageWindow MessageProc = null;
		private delegate void messageDelegate();
		/// <summary>
		/// Result flags hold STS_INIT (-1), STS_OK (0) or STS_NG (1). A worker sets its flag inside
		/// DoWork, so the completion handlers and WorkerEnd can read it.
		/// </summary>
		private short iBrkflag = -1;
		private short iOmmflag = -1;
		private const short STS_INIT = -1;
		private const short STS_OK = 0;
		private const short STS_NG = 1;
		System.ComponentModel.BackgroundWorker WorkerBrkBackUp;
		System.ComponentModel.BackgroundWorker WorkerOmmBackUp;
		System.ComponentModel.BackgroundWorker WorkerBrkRestore;
		System.ComponentModel.BackgroundWorker WorkerOmmRestore;

		/// <summary>
		/// Both database boxes start checked. The log label and text box stay hidden for the life
		/// of the control.
		/// </summary>
		public UCSettingData()
		{
			InitializeComponent();
			this.lblLog.Visibility = Visibility.Hidden;
			this.TxtLogData.Visibility = Visibility.Hidden;
			cbxCheckedInitialize();
			_iniDirPath = string.Empty;

		}

		/// <summary>
		/// The broker checkbox is usable only on the master server. Otherwise it is also unchecked,
		/// so the click handlers and WorkerEnd skip the broker database entirely.
		/// </summary>
		private void OnLoad(object sender, RoutedEventArgs e)
		{
			if(masterServerCheck()){
				CbBrkDb.IsEnabled = true;
			}else{
				CbBrkDb.IsChecked = false;
				CbBrkDb.IsEnabled = false;
			}
		}
		/// <summary>
		/// True only when BROKER_IP is non-empty and equal to FACE_IP, meaning the broker and
		/// face-match services share one host.
		/// </summary>
		private bool masterServerCheck(){
			bool isMaster = false;
			if(Properties.Settings.Default.BROKER_IP != string.Empty && Properties.Settings.Default.BROKER_IP == Properties.Settings.Default.FACE_IP){
				isMaster = true;
			}
			return isMaster;
		}
		#region BackUp関連
		/// <summary>
		/// Order matters here. Controls are disabled and flags reset to STS_INIT before any worker
		/// starts, because WorkerEnd treats STS_INIT as still running.
		/// </summary>
		private void BtnSave_Click(object sender, RoutedEventArgs e)
		{
			BtnSaveSelected();
			controlDisable();
			resultInitialize();
			if(!postgreCheck()){
				controlEnable();
				MessageBox.Show("Don't care!");
				return;
			}
			string saveFileName = string.Empty;
			// Cancelling the folder dialog returns an empty name, which re-enables the controls
			// and aborts before any worker is created.
			if (!saveDirectoryNameGet(ref saveFileName)) {
				controlEnable();
				MessageBox.Show("Cancelled !");
				return;
			}
			string brkOption = string.Empty;
			string fmOption = string.Empty;
			// The options are copied into fields because the worker threads read
			// _brkOption/_fmOption rather than the locals.
			SaveOptionGet(ref brkOption, ref fmOption);
			_brkOption = brkOption;
			_fmOption = fmOption;
			if(CbOmmDb.IsChecked == true){
				postgreBackup(OMM_DBNAME, saveFileName);
			}
			if(CbBrkDb.IsChecked == true){
				postgreBackup(BRK_DBNAME, saveFileName);
			}
			// With neither box checked no worker runs, so no completion handler would re-enable
			// the controls; it is done here instead.
			if(CbOmmDb.IsChecked != true && CbBrkDb.IsChecked != true){
				controlEnable();
			}
		}
		/// <summary>
		/// Opens a folder picker at the last saved folder. A non-empty result is persisted as the
		/// next starting folder and returned through filePath.
		/// </summary>
		private bool saveDirectoryNameGet(ref string filePath){
			bool ret = false;
			string dirName = string.Empty;
			string initDir = Properties.Settings.Default.SAVE_DIALOG_PATH;
			dirName = Utility.FileAccess.Instance.openDirectoryNameGet(initDir);
			if(dirName != string.Empty){
				saveInitialFolder(dirName);
				filePath = dirName;
				ret = true;
			}
			return ret;
		}
		/// <summary>
		/// Builds a timestamped dump name. For example, BRK at second 09 of 14:05 on some day
		/// yields "Brokerbackup_&lt;yyyyMMdd&gt;140509.sql". Any other database name is used as its
		/// own prefix.
		/// </summary>
		private string makeFileName(string dbName)
		{
			string FileName = string.Empty;
			DateTime dt = DateTime.Now;
			string sqlFileName = dt.ToString("yyyyMMddHHmmss") + ".sql";
			if(dbName == BRK_DBNAME){ FileName = POSTGRE_BRKSAVE_FILE + sqlFileName; }
				else if(dbName == OMM_DBNAME){ FileName = POSTGRE_OMMSAVE_FILE + sqlFileName; }
				else{ FileName = dbName + sqlFileName; }
			return FileName;
		}
		#endregion
		#region Restore関連
		/// <summary>
		/// Both file names are picked before either restore starts, so cancelling the second dialog
		/// leaves nothing half-started.
		/// </summary>
		private void BtnLoad_Click(object sender, RoutedEventArgs e)
		{
			BtnLoadSelected();
			controlDisable();
			resultInitialize();
			string brkfileName = string.Empty;
			string fmfilename = string.Empty;
			if(!postgreCheck()){
				controlEnable();
				MessageBox.Show("Don't care!");
				return;
			}
			if(CbOmmDb.IsChecked == true){
				if(!loadFileNameGet(OMM_DBNAME, ref fmfilename)){
					controlEnable();
					MessageBox.Show("File name Illeagal(Face Match) !");
					return;
				}
			}
			if(CbBrkDb.IsChecked == true){
				if(!loadFileNameGet(BRK_DBNAME, ref brkfileName)){
					controlEnable();
					MessageBox.Show("File name Illeagal(Broker) !");
					return;
				}
			}
			if(CbOmmDb.IsChecked == true){
				postgreRestore(OMM_DBNAME, fmfilename);
			}
			if(CbBrkDb.IsChecked == true){
				postgreRestore(BRK_DBNAME, brkfileName);
			}
			if(CbOmmDb.IsChecked != true && CbBrkDb.IsChecked != true){
				controlEnable();
			}
		}
		/// <summary>
		/// Filter index 1 selects the .zip entry first, and the dialog proposes Broker.sql or
		/// FaceMatch.sql as the default name. filePath is set even when the dialog returns empty,
		/// but the method then returns false. On success the chosen file's directory becomes the
		/// saved starting folder.
		/// </summary>
		private bool loadFileNameGet(string dbName, ref string filePath){
			bool ret = false;
			string dirName = string.Empty;
			string fileName = string.Empty;
			string extendFilter = string.Empty;
			short iselFilter = 1;
			string inimessage = string.Empty;
			if(dbName == BRK_DBNAME){
				inimessage = @"Broker Parameter File Select";
				fileName = "Broker.sql";
				extendFilter = @"Data File(*.zip)|Brokerbackup*.zip|Data File(*.sql)|Brokerbackup*.sql";
			}else{
				inimessage = @"FaceMatching Parameter File Select";
				fileName = "FaceMatch.sql";
				extendFilter = @"Data File(*.zip)|FaceMatchbackup*.zip|Data Files(*.sql)|FaceMatchbackup*.sql";
			}
			_iniDirPath = Properties.Settings.Default.SAVE_DIALOG_PATH;
			dirName = Utility.FileAccess.Instance.openFileNameGet(_iniDirPath, fileName, extendFilter, iselFilter, inimessage);
			filePath = dirName;
			if(dirName != string.Empty){
				string aaaa = Utility.FileAccess.Instance.dirNameGet(dirName);
				saveInitialFolder(aaaa);
				ret = true;
			}
			return ret;
		}
		#endregion

		/// <summary>
		/// Writes the folder into the user settings and saves them immediately, so the next dialog
		/// opens there even after a restart.
		/// </summary>
		private void saveInitialFolder(string folderName){
			_iniDirPath = folderName;
			Properties.Settings.Default.SAVE_DIALOG_PATH = folderName;
			Properties.Settings.Default.Save();
		}
		/// <summary>
		/// Highlights the active button in opaque white and dims the other to half-transparent
		/// green; BtnLoadSelected is its mirror.
		/// </summary>
		private void BtnSaveSelected()
		{
			BtnSave.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
			BtnLoad.Foreground = new SolidColorBrush(Color.FromArgb(128, 0, 255, 0));
		}
		private void BtnLoadSelected()
		{
			BtnLoad.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
			BtnSave.Foreground = new SolidColorBrush(Color.FromArgb(128, 0, 255, 0));
		}
		/// <summary>
		/// The result travels back through a one-element object array shared with the check thread.
		/// ShowDialog blocks here until postgreCheckExe closes the wait window through the
		/// Dispatcher, after which param[0] holds the check result.
		/// </summary>
		private bool postgreCheck(){
			bool postgreRet = false;
			object[] param = new object[1];
			param[0] = postgreRet;
			thread = new System.Threading.Thread(postgreCheckExe);
			thread.Start(param);
			waitDispOn("Please wait...");
			postgreRet = (bool)param[0];
			thread = null;
			return postgreRet;
		}
		/// <summary>
		/// Runs off the UI thread. It writes the check result into the shared array before closing
		/// the wait window, so the caller reads the final value once ShowDialog returns.
		/// </summary>
		private void postgreCheckExe(object args)
		{
			object[] param = (object[])args;
			bool postgreRet = (bool)param[0];
			postgreRet = Utility.DbManagement.Instance.PostgreCheck();
			param[0] = postgreRet;
			waitDispOffByThread();
		}
		//Common
		private bool postgreBackup(string dbName, string filePath)
		{
			// The dump path is the chosen folder plus the generated name, e.g.
			// "<folder>\FaceMatchbackup_<timestamp>.sql".
			string FileName = filePath + @"\" + makeFileName(dbName);
			if(dbName == BRK_DBNAME){ return postgreBackupBrk(FileName); }
				else if(dbName == OMM_DBNAME){ return postgreBackupOmm(FileName); }
				else{ MessageBox.Show("No Database! "); return false; }
		}

		/// <summary>
		/// ShowDialog runs a nested message loop, which is what lets the Dispatcher.Invoke from the
		/// check thread be processed while this call blocks.
		/// </summary>
		private void waitDispOn(string msg)
		{
			MessageProc = new SubWindow.ProcMessageWindow(msg);
			MessageProc.ShowDialog();
		}
		/// <summary>
		/// Marshals the close onto the UI thread, since the window belongs to it. Any failure is
		/// only written to the console.
		/// </summary>
		private void waitDispOffByThread()
		{
			try {
				this.Dispatcher.Invoke(new messageDelegate(waitDispOff));
			} catch (Exception e) {
				System.Console.WriteLine("waitDispOffByThread: " + e.Message);
			}
		}
		private void waitDispOff()
		{
			try {
				MessageProc.Close();
			} catch (Exception e) {
				System.Console.WriteLine("waitDispOff: " + e.Message);
			}
		}
		#region ブローカDB
		/// <summary>
		/// Stores the target path in _brkFilePath for the worker and resets the broker bar. The
		/// worker runs asynchronously, so the return value says nothing about the backup's outcome.
		/// </summary>
		private bool postgreBackupBrk(string filePath)
		{
			bool ret = false;
			_brkFilePath = filePath;
			progressBarBrkDb.Minimum = 0;
			progressBarBrkDb.Maximum = MAX_PROGRESS_BARCNT;
			progressBarBrkDb.Value = 0;
			WorkerBrkBackUp = new System.ComponentModel.BackgroundWorker();  
			WorkerBrkBackUp.DoWork += this.WorkerBrkBackUp_doing;
			WorkerBrkBackUp.ProgressChanged += this.WorkerBrkBackUp_changed;
			WorkerBrkBackUp.RunWorkerCompleted += this.WorkerBrkBackUp_end;
			WorkerBrkBackUp.WorkerReportsProgress = true;  
			WorkerBrkBackUp.RunWorkerAsync();
			return ret;
		}

		private void WorkerBrkBackUp_doing(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			bool sts = false;
			string dbName = BRK_DBNAME;
			WorkerBrkBackUp.ReportProgress(STT_PROGRESS_BARCNT);
			_brkErrMessage = string.Empty;
			// The dump is first written under C:\TELRARA900, using what fileNameGet returns for
			// the target path, and only later zipped to the chosen folder.
			string saveFileName = SAVE_DIRPATH + "/" + Utility.FileAccess.Instance.fileNameGet(_brkFilePath);
			bool retPsql = Utility.DbManagement.Instance.PostgreBackup(dbName, saveFileName, _brkOption);
			WorkerBrkBackUp.ReportProgress(5 * STT_PROGRESS_BARCNT);
			// The zip lands at the target path with ".zip" appended, giving names like
			// "Brokerbackup_<timestamp>.sql.zip" that match the restore dialog's Brokerbackup*.zip
			// filter.
			bool retZip = Utility.CompressZip.Instance.CompressToZipFile(saveFileName, string.Empty, _brkFilePath + ".zip", ref _brkErrMessage);
			// The local .sql is deleted only after a successful zip. The result is OK only when
			// both the dump and the zip succeeded; a failed zip leaves the dump in place and marks
			// NG.
			if(retZip){
				Utility.FileAccess.Instance.fileDelete(saveFileName);
				if(retPsql){ sts = true; }
			}
			resultFlagSet(dbName, sts);
			WorkerBrkBackUp.ReportProgress(MAX_PROGRESS_BARCNT);
		}
		private void WorkerBrkBackUp_changed(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			progressBarBrkDb.Value = e.ProgressPercentage;
		}

		/// <summary>
		/// Runs on the UI thread after DoWork, when iBrkflag has already been set. The controls
		/// come back only if the other checked database has also finished.
		/// </summary>
		private void WorkerBrkBackUp_end(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if(iBrkflag == STS_OK){
				LblBrkDbOK.Content = "OK";
			}else{
				LblBrkDbOK.Content = "NG";
			}
			// Example: with both boxes checked and OMM still running, iOmmflag is STS_INIT, so the
			// controls stay disabled until the OMM handler runs.
			if(WorkerBackUpped()){
				controlEnable();
			}
		}
		#endregion
		#region OMM
		/// <summary>
		/// Same sequence as the broker backup, but using the OMM fields, bar and worker.
		/// </summary>
		private bool postgreBackupOmm(string filePath)
		{
			bool ret = false;
			_fmFilePath = filePath;
			progressBarOmmDb.Minimum = 0;
			progressBarOmmDb.Maximum = MAX_PROGRESS_BARCNT;
			progressBarOmmDb.Value = 0;
			WorkerOmmBackUp = new System.ComponentModel.BackgroundWorker();
			WorkerOmmBackUp.DoWork += this.WorkerOmmBackUp_doing;
			WorkerOmmBackUp.ProgressChanged += this.WorkerOmmBackUp_changed;
			WorkerOmmBackUp.RunWorkerCompleted += this.WorkerOmmBackUp_end;
			WorkerOmmBackUp.WorkerReportsProgress = true;
			WorkerOmmBackUp.RunWorkerAsync();
			return ret;
		}

		/// <summary>
		/// Mirrors WorkerBrkBackUp_doing with _fmFilePath, _fmOption and _fmErrMessage.
		/// </summary>
		private void WorkerOmmBackUp_doing(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			bool sts = false;
			string dbName = OMM_DBNAME;
			WorkerOmmBackUp.ReportProgress(STT_PROGRESS_BARCNT);
			_fmErrMessage = string.Empty;
			string saveFileName = SAVE_DIRPATH + "/" + Utility.FileAccess.Instance.fileNameGet(_fmFilePath);
			bool retPsql = Utility.DbManagement.Instance.PostgreBackup(dbName, saveFileName, _fmOption);
			WorkerOmmBackUp.ReportProgress(5 * STT_PROGRESS_BARCNT);
			bool retZip = Utility.CompressZip.Instance.CompressToZipFile(saveFileName, string.Empty, _fmFilePath + ".zip", ref _fmErrMessage);
			if(retZip){
				Utility.FileAccess.Instance.fileDelete(saveFileName);
				if(retPsql){ sts = true; }
			}
			resultFlagSet(dbName, sts);
			WorkerOmmBackUp.ReportProgress(MAX_PROGRESS_BARCNT);

		}
		private void WorkerOmmBackUp_changed(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			progressBarOmmDb.Value = e.ProgressPercentage;
		}

		private void WorkerOmmBackUp_end(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if(iOmmflag == STS_OK){
				LblOmmDbOK.Content = "OK";
			}else{
				LblOmmDbOK.Content = "NG";
			}
			if(WorkerBackUpped()){
				controlEnable();
			}
		}
		#endregion
		private bool WorkerBackUpped(){
			bool ret = WorkerEnd();
			return ret;
		}

		//概要：Psql用オプションファイル取得
		//pram :ref string brkOption ref用Broker用
		//pram :ref string fmOption ref用FM用
		//
		private bool SaveOptionGet(ref string brkOption, ref string fmOption)
		{
			// Reads DbBackUpOption.txt line by line as "DBNAME:options". For example, "OMM:-T t1"
			// appends " -T t1 " to fmOption, and repeated lines for one database accumulate. Lines
			// whose prefix is neither name are ignored. The return value stays false whatever
			// happens.
			bool ret = false;
			string sqlFile = string.Empty;
			if(Utility.FileAccess.Instance.fileRead(POSTGRE_OPTION_FILEPATH, ref sqlFile)){
				System.IO.StringReader reader = null;
				try{
					reader = new System.IO.StringReader(sqlFile);
					while( reader.Peek() >= 0 ){
						string line = reader.ReadLine();
						if(line != null){
							// Only the text before the second colon is kept as the option. A
							// matching name with no colon makes index 1 throw, which ends parsing
							// with the error dialog and keeps what was collected so far.
							string[] dbOption = line.Split(':');
							if(dbOption[0] == BRK_DBNAME){
								brkOption += " " + dbOption[1] + " ";
							}else if(dbOption[0] == OMM_DBNAME){
								fmOption += " " + dbOption[1] + " ";
							}
						}
					}
				}catch(Exception x){
					MessageBox.Show(x.Message, "Error", MessageBoxButton.OK);
				}finally{
					reader.Close();
				}
			}else{
				// Used only when the file cannot be read: broker gets blank options, while OMM
				// gets two -T entries naming the tmp_receive_info tables.
				brkOption = @"  ";
				fmOption = @" -T tmp_receive_info -T tmp_receive_info_process_history ";
			}
			return ret;
		}
		//Common
		private bool postgreRestore(string dbName, string filePath)
		{
			if(dbName == BRK_DBNAME){ return postgreRestoreBrk(filePath); }
				else if(dbName == OMM_DBNAME){ return postgreRestoreOmm(filePath); }
				else{ MessageBox.Show("No Database! "); return false; }
		}
		/// <summary>
		/// Restore counterpart of postgreBackupBrk. filePath is the file picked in the dialog,
		/// either a .zip or a .sql.
		/// </summary>
		private bool postgreRestoreBrk(string filePath)
		{
			bool ret = false;
			_brkFilePath = filePath;
			progressBarBrkDb.Minimum = 0;
			progressBarBrkDb.Maximum = MAX_PROGRESS_BARCNT;
			progressBarBrkDb.Value = 0;
			WorkerBrkRestore = new System.ComponentModel.BackgroundWorker();
			WorkerBrkRestore.DoWork += this.WorkerBrkRestore_doing;
			WorkerBrkRestore.ProgressChanged += this.WorkerBrkRestore_changed;
			WorkerBrkRestore.RunWorkerCompleted += this.WorkerBrkRestore_end;
			WorkerBrkRestore.WorkerReportsProgress = true;
			WorkerBrkRestore.RunWorkerAsync();
			return ret;
		}
		private void WorkerBrkRestore_doing(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			bool sts = false;
			string dbName = BRK_DBNAME;
			WorkerBrkRestore.ReportProgress(STT_PROGRESS_BARCNT);
			_brkErrMessage = string.Empty;
			string saveFileName = _brkFilePath;
			string savedirPath = SAVE_DIRPATH;
			string restoreDirPath = SAVE_DIRPATH;
			// The pre-restore SQL file is resolved against the process's current directory, not
			// the folder of the backup file.
			string cmdFile = preCmdPathGet(POSTGRE_RESTORE_OPTION_BRKSQL);
			// A .zip is extracted into C:\TELRARA900 and the extracted file name replaces the
			// picked path. A .sql is restored directly from where it was picked.
			if(Utility.FileAccess.Instance.extensionNameGet(_brkFilePath) == ".zip"){
				savedirPath = SAVE_DIRPATH;
				var unZipBrkFileName = string.Empty;
				bool resultUnZip = Utility.CompressZip.Instance.UnCompressFromZipFile(_brkFilePath, savedirPath, ref unZipBrkFileName, ref _brkErrMessage);
				if(resultUnZip){
					saveFileName = unZipBrkFileName;
					WorkerBrkRestore.ReportProgress(5 * STT_PROGRESS_BARCNT);
				}else{
					// If unzipping fails, NG is recorded and the bar jumps to 10000 so the
					// completion handler still runs; no restore is attempted.
					resultFlagSet(dbName, sts);
					WorkerBrkRestore.ReportProgress(MAX_PROGRESS_BARCNT);
					return;
				}
			}
			// Errors from the restore are appended through the shared _brkErrMessage field, which
			// was cleared at the start of this run.
			bool retPsql = Utility.DbManagement.Instance.PostgreRestore(dbName, restoreDirPath, saveFileName, cmdFile, ref _brkErrMessage);
			if(retPsql){ sts = true; }
			resultFlagSet(dbName, sts);
			WorkerBrkRestore.ReportProgress(MAX_PROGRESS_BARCNT);
		}
		private void WorkerBrkRestore_changed(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			progressBarBrkDb.Value = e.ProgressPercentage;
		}

		/// <summary>
		/// Same completion rule as the backup: the label reflects iBrkflag, and WorkerEnd decides
		/// whether the controls come back.
		/// </summary>
		private void WorkerBrkRestore_end(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if(iBrkflag == STS_OK){
				LblBrkDbOK.Content = "OK";
			}else{
				LblBrkDbOK.Content = "NG";
			}
			if(WorkerRestored()){
				controlEnable();
			}
		}
		private bool postgreRestoreOmm(string filePath)
		{
			bool ret = false;
			_fmFilePath = filePath;
			progressBarOmmDb.Minimum = 0;
			progressBarOmmDb.Maximum = MAX_PROGRESS_BARCNT;
			progressBarOmmDb.Value = 0;
			WorkerOmmRestore = new System.ComponentModel.BackgroundWorker();
			WorkerOmmRestore.DoWork += this.WorkerOmmRestore_doing;
			WorkerOmmRestore.ProgressChanged += this.WorkerOmmRestore_changed ;
			WorkerOmmRestore.RunWorkerCompleted += this.WorkerOmmRestore_end ;
			WorkerOmmRestore.WorkerReportsProgress = true;
			WorkerOmmRestore.RunWorkerAsync();
			return ret;
		}
		/// <summary>
		/// Mirrors WorkerBrkRestore_doing, using the OMM pre-command SQL and the _fm fields.
		/// </summary>
		private void WorkerOmmRestore_doing(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			bool sts = false;
			string dbName = OMM_DBNAME;
			WorkerOmmRestore.ReportProgress(STT_PROGRESS_BARCNT);
			_fmErrMessage = string.Empty;
			string saveFileName = _fmFilePath;
			string savedirPath = SAVE_DIRPATH;
			string restoreDirPath = SAVE_DIRPATH;
			string cmdFile = preCmdPathGet(POSTGRE_RESTORE_OPTION_OMMSQL);
			if(Utility.FileAccess.Instance.extensionNameGet(_fmFilePath) == ".zip"){
				savedirPath = SAVE_DIRPATH;
				var unZipFmFileName = string.Empty;
				bool resultUnZip = Utility.CompressZip.Instance.UnCompressFromZipFile(_fmFilePath, savedirPath, ref unZipFmFileName, ref _fmErrMessage);
				if(resultUnZip){
					saveFileName = unZipFmFileName;
					WorkerOmmRestore.ReportProgress(5 * STT_PROGRESS_BARCNT);
				}else{
					resultFlagSet(dbName, sts);
					WorkerOmmRestore.ReportProgress(MAX_PROGRESS_BARCNT);
					return;
				}
			}
			bool retPsql = Utility.DbManagement.Instance.PostgreRestore(dbName, restoreDirPath, saveFileName, cmdFile, ref _fmErrMessage);
			if(retPsql){ sts = true; }
			resultFlagSet(dbName, sts);
			WorkerOmmRestore.ReportProgress(MAX_PROGRESS_BARCNT);
		}
		private void WorkerOmmRestore_changed(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			progressBarOmmDb.Value = e.ProgressPercentage;
		}
		private void WorkerOmmRestore_end(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if(iOmmflag == STS_OK){
				LblOmmDbOK.Content = "OK";
			}else{
				LblOmmDbOK.Content = "NG";
			}
			if(WorkerRestored()){
				controlEnable();
			}
		}
		private bool WorkerRestored(){
			bool ret = WorkerEnd();
			return ret;
		}
		/// <summary>
		/// Returns false while any checked database still has STS_INIT, so whichever worker
		/// finishes last re-enables the controls. Unchecked databases are ignored. For example,
		/// with only OMM checked, the OMM handler alone decides.
		/// </summary>
		private bool WorkerEnd(){
			bool ret = false;
			if(CbBrkDb.IsChecked == true && iBrkflag == STS_INIT){
				return ret;
			}
			if(CbOmmDb.IsChecked == true && iOmmflag == STS_INIT){
				return ret;
			}
			return true;
		}
		// 相対パスのカレントディレクトリの絶対パスを取得する
		private string preCmdPathGet(string relativePath)
		{
			// Joins the current directory, a "/", and what fileNameGet returns for "./" plus the
			// relative name, e.g. "<cwd>/DbRestorePreCmdBRK.sql".
			string cmdName = string.Empty;
			cmdName = Utility.FileAccess.Instance.currentDirectoryGet() + "/" + Utility.FileAccess.Instance.fileNameGet("./" + relativePath);
			return cmdName;
		}
		private void controlDisable(){
			btnDisable();
			cbxDisable();
		}
		private void controlEnable(){
			btnEnable();
			cbxEnable();
		}
		private void btnDisable(){
			BtnSave.IsEnabled = false;
			BtnLoad.IsEnabled = false;
		}
		private void btnEnable(){
			BtnSave.IsEnabled = true;
			BtnLoad.IsEnabled = true;
		}
		private void cbxDisable(){
			CbOmmDb.IsEnabled = false;
			CbBrkDb.IsEnabled = false;
		}
		/// <summary>
		/// The broker box is re-enabled only on the master server, keeping the rule applied in
		/// OnLoad.
		/// </summary>
		private void cbxEnable(){
			CbOmmDb.IsEnabled = true;
			CbBrkDb.IsEnabled = masterServerCheck();
		}
		private void cbxCheckedInitialize(){
			CbOmmDb.IsChecked = true;
			CbBrkDb.IsChecked = true;
		}

		/// <summary>
		/// Resets flags, bars and labels. The flag reset must happen before workers start, because
		/// WorkerEnd waits on STS_INIT.
		/// </summary>
		private void resultInitialize(){
			resultFlagInitialize();
			progressBarInitialize();
			LblBrkDbOK.Content = string.Empty;
			LblOmmDbOK.Content = string.Empty;
		}
		private void resultFlagInitialize(){
			iBrkflag = STS_INIT;
			iOmmflag = STS_INIT;
		}
		private void progressBarInitialize()
		{
			progressBarBrkDb.Value = 0;
			progressBarOmmDb.Value = 0;
		}
		/// <summary>
		/// Maps a database name and success to STS_OK or STS_NG. Names other than BRK and OMM leave
		/// both flags unchanged.
		/// </summary>
		private void resultFlagSet(string dbName, bool sts){
			if(dbName == BRK_DBNAME){
				if(sts){
					iBrkflag = STS_OK;
				}else{
					iBrkflag = STS_NG;
				}
			}else
			if(dbName == OMM_DBNAME){
				if(sts){
					iOmmflag = STS_OK;
				}else{
					iOmmflag = STS_NG;
				}
			}

		}
	}
}
