/*
 * Backs up and restores the BRK and OMM PostgreSQL databases by writing a Windows batch file that
 * runs pg_dump or psql, starting it, and waiting for it to exit. PostgreCheck turns the
 * POSTGRE_EXE_PATH setting into a prefix of cd commands and stores it in strPG_dumpPath.
 * PostgreBackup and PostgreRestore put that prefix in front of their own command line.
 * PostgreCheck therefore has to run first: with an empty prefix, neither method writes a command.
 * Backup reports results through LogWrite, while Restore passes its error text back in emsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows;

namespace TELRARA900UtilityTool.Utility
{
    /*
     * @file    UtilityDbManagement.cs
     * @brief   データベース管理クラス
     * @note    ユーティリティツールのみで使用するための簡素化した汎用クラスのため、元ソースが分からない場合は触らないこと
    */

    class DbManagement
    {
        #region 定数定義
        private const string BRK_DB_NAME = "BRK";
        private const string OMM_DB_NAME = "OMM";
        #endregion

        #region インスタンスパターン
        /// <summary>
        /// Created on the first read of Instance, and every later read returns the same object, so
        /// the prefix built by PostgreCheck stays available to later backup and restore calls.
        /// </summary>
        static DbManagement instance;
        public static DbManagement Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DbManagement();
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// The prefix from PostgreCheck as a StringBuilder; the backup and restore methods read the
        /// string copy in strPG_dumpPath instead.
        /// </summary>
        private StringBuilder sbPG_dumpPath;
        /// <summary>
        /// Holds the cd-command prefix built by PostgreCheck, which every backup and restore batch
        /// file starts with; while it is empty, those methods write no command.
        /// </summary>
        private string strPG_dumpPath = string.Empty;
        private string strInstallLocation = string.Empty;

        public bool PostgreCheck()
        {
            strPG_dumpPath = string.Empty;

            bool ret = false;

            ret = true;

            sbPG_dumpPath = new StringBuilder();

            //  Postgre実行環境パス値をセットする
            strPG_dumpPath = (string)TELRARA900UtilityTool.Properties.Settings.Default["POSTGRE_EXE_PATH"];

            // Splits the setting at the first ":\". With D:\pg\bin\, IndexOf returns 1, iIndex
            // becomes 3, dirVal1 is "D" and the remainder is pg\bin\. A setting without ":\" gives
            // IndexOf -1, and Substring(0, -1) then throws; this method does not catch that.
            int iIndex = strPG_dumpPath.IndexOf(":\\", 0);
            iIndex += 2; // increment by 2 inorder to get the next root directory drive name value

            string dirVal1 = strPG_dumpPath.Substring(0, iIndex - 2);
            strPG_dumpPath = strPG_dumpPath.Substring(iIndex, strPG_dumpPath.Length - iIndex);

            StringBuilder pgsqlDirName = new StringBuilder(strPG_dumpPath);
            // Each backslash becomes two line breaks plus "cd ", so pg\bin\ becomes pg, a line "cd
            // bin", and a trailing "cd " left by the final backslash.
            pgsqlDirName.Replace("\\", "\r\n\r\ncd "); // splitting the configured value with the new Line.

            // cd /D changes drive and directory in one step, so the first batch line becomes cd /D
            // D:\pg.
            StringBuilder dirVal = new StringBuilder("cd /D ");
            dirVal.Append(dirVal1);
            dirVal.Append(@":" + "\\");
            pgsqlDirName = dirVal.Append(pgsqlDirName);

            // add the installation path to a global variable in order reuse the value in a different method, if required.
            // REmove the extra "\" from the value and store.
            pgsqlDirName = pgsqlDirName.Remove(pgsqlDirName.Length - 3, 3);

            // The Remove above drops the dangling "cd " left by the trailing backslash, so the
            // prefix ends with line breaks and the appended command starts on its own line. This
            // relies on the setting ending with a backslash; otherwise the last three characters
            // of the final directory name are cut.
            sbPG_dumpPath = pgsqlDirName;

            strPG_dumpPath = pgsqlDirName.ToString();
            // Returns true whenever execution gets this far; a bad setting shows up only as an
            // exception.
            return ret;
        }

        //  簡素化の為、保存データについては固定で引数指定させない
        public bool PostgreBackup(string dbName, string savePath, string opcmdmsg)
        {
            // Returns true only when the batch file ran and exited with 0. Every other outcome is
            // logged through LogWrite, or written to the console for exceptions, and returns
            // false.
            bool ret = false;

            string batCmdData = string.Empty;
            string batFile = string.Empty;

            try
            {
                if (savePath == string.Empty)
                {
                    LogWrite.Instance.LogWriteData(@" -- DB Save file nothing !");
                    return ret;
                }

                // BACKUP_CUSTOM adds -Fc, which makes pg_dump write its custom archive format
                // instead of plain SQL.
                if ((bool)TELRARA900UtilityTool.Properties.Settings.Default["BACKUP_CUSTOM"])
                {
                    batCmdData = @"pg_dump.exe -Fc -U postgres ";
                }
                else
                {
                    batCmdData = @"pg_dump.exe -U postgres ";
                }
                batCmdData = batCmdData + opcmdmsg;

                // With dbName BRK and an empty opcmdmsg, this reads pg_dump.exe -U postgres  BRK>
                // , and the quoted savePath appended below receives the redirected dump.
                batCmdData = batCmdData + " " + dbName + "> ";

                //  引数がBRK（ブローカーDB）の場合
                if (dbName == BRK_DB_NAME)
                {
                    // The batch file goes in the directory that FileAccess.parentDirectoryGet
                    // returns for savePath, under one fixed name per database. StreamWriter opened
                    // with just a path replaces an existing file, so the next backup of the same
                    // database overwrites it.
                    batFile = FileAccess.Instance.parentDirectoryGet(savePath) + @"/BrkDBBackup.bat";
                }
                //  引数がOMM（オペレータDB）の場合
                else if (dbName == OMM_DB_NAME)
                {
                    batFile = FileAccess.Instance.parentDirectoryGet(savePath) + @"/OmmDBBackup.bat";
                }
                else
                {
                    LogWrite.Instance.LogWriteData(@" -- Backup Database name lleagal !");
                    return ret;

                }

                StreamWriter sw = new StreamWriter(batFile);
                StringBuilder backupCmDataPath = new StringBuilder(strPG_dumpPath);
                //  コマンドデータが存在している場合
                //  (bat作成）作成したStringBuilderからファイルを作成  
                if (backupCmDataPath.Length != 0)
                {
                    backupCmDataPath.Append(batCmdData);
                    backupCmDataPath.Append("  ");
                    backupCmDataPath.Append("\"" + savePath + "\"");
                    sw.WriteLine(backupCmDataPath);
                    sw.Dispose();
                    sw.Close();
                    // Starts the written batch file; its cd lines move into the configured
                    // directory before pg_dump runs.
                    Process p = Process.Start(batFile);

                    // Blocks the calling thread until the batch process exits; a pg_dump exit code
                    // other than 0 fails the backup.
                    do
                    {
                    } while (p.HasExited == false);
                    if (p.ExitCode != 0)
                    {
                        LogWrite.Instance.LogWriteData(dbName + "(Backup):pg_dump exit code " + p.ExitCode);
                        return ret;
                    }
                    LogWrite.Instance.LogWriteData(dbName + " Successfully Backed up at " + savePath);
                    ret = true;
                }
                else
                {
                    LogWrite.Instance.LogWriteData(dbName + " Please Provide the Location to take Backup!");
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("PostgreBackup: " + ex.Message);
            }

            return ret;

        }
        public bool PostgreRestore(string dbName, string tmpPath, string loadPath, string preCmdPath, ref string emsg)
        {
            // Unlike PostgreBackup, this method reports failures through emsg for the caller to
            // show, and leaves emsg untouched on success.
            bool ret = false;
            string batFile = string.Empty;

            try
            {
                if (loadPath == string.Empty)
                {
                    emsg = @"Load file nothing !";
                    return ret;
                }

                string preCmd = string.Empty;
                if(preCmdPath != string.Empty)
                {
                    // The optional pre-command feeds a SQL file to psql before the main load; with
                    // an empty preCmdPath, the line after the prefix stays blank.
                    preCmd = @"psql -U postgres " + dbName + " < " + "\"" + preCmdPath + "\"";
                }

                string tBatCmdData = @"psql -U postgres " + dbName + " < ";

                if (dbName == BRK_DB_NAME)
                {
                    // The batch file is written directly into tmpPath under a fixed name per
                    // database, replacing any earlier one.
                    batFile = tmpPath + @"/BrkDBRestore.bat";
                }
                //  引数がOMM（オペレータDB）の場合
                else if (dbName == OMM_DB_NAME)
                {
                    batFile = tmpPath + @"/OmmDBRestore.bat";
                }
                else
                {
                    emsg = @"Restore Database Name illeagal(" + dbName + @")!";
                    return ret;
                }

                if (dbName != "")
                {
                    StreamWriter sw = new StreamWriter(batFile);
                    StringBuilder restoreCmDataPath = new StringBuilder(strPG_dumpPath);

                    if (restoreCmDataPath.Length != 0)
                    {
                        // Batch content in order: the cd prefix, the pre-command line, then psql
                        // -U postgres with the database name, reading from the quoted loadPath.
                        restoreCmDataPath.Append(preCmd);
                        restoreCmDataPath.Append("\r\n");
                        restoreCmDataPath.Append(tBatCmdData);
                        restoreCmDataPath.Append(" ");
                        restoreCmDataPath.Append("\"" + loadPath + "\"");
                        sw.WriteLine(restoreCmDataPath);
                        sw.Dispose();
                        sw.Close();
                        Process p = Process.Start(batFile);

                        // Polls until the batch process ends so that ExitCode can be read.
                        do
                        {
                        } while (p.HasExited == false);

                        if (p.ExitCode != 0)
                        {
                            emsg = dbName + @"(Restore):psql exit code " + p.ExitCode;
                            return ret;
                        }

                        //  At the end of restore Delete copied database file.
                        if (!(bool)TELRARA900UtilityTool.Properties.Settings.Default["RESTORESQL_SAVE"])
                        {
                            // Unless RESTORESQL_SAVE is true, a successful run deletes the loaded
                            // SQL file; after a nonzero exit code the file is kept, because the
                            // method has already returned.
                            FileAccess.Instance.fileDelete(loadPath);
                        }
                        ret = true;
                    }
                    else
                    {
                        emsg = @"Save Directory nothing.";
                    }
                }
                else
                {
                    emsg = @"DB name nothing.";
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as failing to write the batch file, become emsg prefixed with
                // the database name.
                emsg = dbName +  @"(Restore):" + ex.Message;
            }

            return ret;
        }
    }
}
