/*
 * Wraps common directory, file and dialog operations from System.IO and Windows Forms behind one
 * shared instance, turning most failures into a false return with the message printed to the
 * console. Directory helpers check, copy recursively, delete and create folders. File helpers read
 * and write whole UTF-8 text files, copy, delete and rename them, or copy with a zero-padded
 * number prefix. fileCopy builds its target name through fileNameConvert, and FileWrite clears an
 * existing target through FileDelete before writing. Relative paths depend on the process current
 * directory, which openFileNameGet can change.
 */
using System;
using System.IO;
using System.Text;

namespace CydeRio.Utilities.FileUnit
{
    /// <summary>
    /// ユーティリティクラス
    /// </summary> 
    class FileUtility
    {
        static FileUtility instance;
        public static FileUtility Instance
        {
            get
            {
                if (FileUtility.instance == null)
                {
                    FileUtility.instance = new FileUtility();
                }
                return FileUtility.instance;
            }
        }

        //-------------------------------------------------------------------------------------
        // ディレクトリ操作メソッド
        //-------------------------------------------------------------------------------------
        /// <summary>
        /// ディレクトリ確認
        /// </summary> 
        public bool DirectoryCheck(string dirPath)
        {
            bool blRtn = false;
            DirectoryInfo srcDirectory = new DirectoryInfo(dirPath);
            if (srcDirectory.Exists)
            {
                blRtn = true;
            }
            return blRtn;
        }

        /// <summary>
        /// ディレクトリ複製  
        /// </summary> 
        public void DirectoryCopy(string sourcePath, string destinationPath)
        {
            // Walks the tree depth first: files in this folder are copied with overwrite, then
            // each subfolder is copied by a recursive call into a same-named subfolder. Attributes
            // are copied only when the target folder is created, so an existing target keeps its
            // own. Exceptions, such as one from a missing source, are not caught and reach the
            // caller.
            DirectoryInfo sourceDirectory = new DirectoryInfo(sourcePath);
            DirectoryInfo destinationDirectory = new DirectoryInfo(destinationPath);

            // コピー先のディレクトリがなければ作成する
            if (destinationDirectory.Exists == false)
            {
                destinationDirectory.Create();
                destinationDirectory.Attributes = sourceDirectory.Attributes;
            }

            // ファイルのコピー
            foreach (FileInfo fileInfo in sourceDirectory.GetFiles())
            {
                fileInfo.CopyTo(destinationDirectory.FullName + @"\" + fileInfo.Name, true);
            }

            // ディレクトリのコピー（再帰を使用）
            foreach (DirectoryInfo directoryInfo in sourceDirectory.GetDirectories())
            {
                DirectoryCopy(directoryInfo.FullName, destinationDirectory.FullName + @"\" + directoryInfo.Name);
            }
        }

        /// <summary>
        /// ディレクトリ削除 
        /// </summary> 
        public bool DirectoryDelete(string deletePath)
        {
            // Starts as true, so a path that does not exist also returns true; only a failed
            // recursive delete of an existing folder gives false.
            bool blRtn = true;
            DirectoryInfo targetDirectory = new DirectoryInfo(deletePath);

            if (Directory.Exists(deletePath))
            {
                try{
                    targetDirectory.Delete(true);
                }catch(Exception e){
                    Console.WriteLine(e.Message);
                    blRtn=false;
                }
            }
            return blRtn;
        }

        /// <summary>
        /// ディレクトリ作成 
        /// </summary> 
        public bool DirectoryMake(string makePath)
        {
            bool blRtn = true;
            DirectoryInfo targetDirectory = new DirectoryInfo(makePath);
            // DirectoryInfo.Create also creates missing parent folders and does nothing when the
            // folder already exists, so an existing folder returns true.
            try
            {
                targetDirectory.Create();
                return blRtn;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                blRtn = false;
                return blRtn;
            }
        }

        //-------------------------------------------------------------------------------------
        // ファイル操作メソッド
        //-------------------------------------------------------------------------------------
        /// <summary>
        /// カレント取得 
        /// </summary> 
        public string CurrentDirectoryGet()
        {
            string strRtn = System.IO.Directory.GetCurrentDirectory();
            return strRtn;
        }

        /// <summary>
        /// カレントの親ディレクトリ取得
        /// </summary> 
        public string ParentDirectoryGet()
        {
            string strRtn = System.IO.Directory.GetParent(System.IO.Directory.GetCurrentDirectory()).ToString();
            return strRtn;
        }
        
        /// <summary>
        /// パスからファイル名取得
        /// </summary> 
        public string fileNameGet(string passName)
        {
            string strRtn = System.IO.Path.GetFileName(passName);
            return strRtn;
        }
        public string fileNameGetWithoutExtension(string passName)
        {
            string strRtn = System.IO.Path.GetFileNameWithoutExtension(passName);
            return strRtn;
        }
        /// <summary>
        /// ファイル名にカメラ番号付与 
        /// </summary> 
        public string fileNameConvert(Int64 camNo, string passName)
        {
            string strRtn = System.IO.Path.GetFileName(passName);
            // D3 pads to at least three digits: camNo 7 with "C:\img\a.jpg" gives "007_a.jpg",
            // 1234 gives "1234_a.jpg" and -5 gives "-005_a.jpg".
            string strCameraNo = string.Format("{0:D3}", camNo);
            strRtn = strCameraNo + "_" + System.IO.Path.GetFileName(passName);

            return strRtn;
        }

        /// <summary>
        /// ファイルコピー 
        /// </summary> 
        public bool fileCopy(Int64 camNo, string passName, string dstDirName)
        {
            bool blRtn = false;

            if (!File.Exists(passName))
            {
                return blRtn;
            }

            FileInfo fi = new FileInfo(passName);
            string fileName = fileNameConvert(camNo, passName);
            string rename = dstDirName + @"/" + fileName;

            try
            {
                // CopyTo here does not overwrite, so an existing file with the target name makes
                // it throw and the method return false; the target is the folder, "/" and the
                // prefixed name, for example "out/007_a.jpg".
                fi.CopyTo(rename);
                blRtn = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return blRtn;
        }

        ///-------------------------------------------------------------------------------------
        // オープンファイルダイアログ操作
        //-------------------------------------------------------------------------------------
        public string openFileNameGet(string ininame, string filter, Int16 filterSelect)
        {
            // Returns the chosen path only when the user confirms with OK; cancelling leaves the
            // empty string. FilterIndex counts from 1, and ShowDialog must run on an STA thread,
            // as Windows Forms dialogs require.
            string strRtn = string.Empty;

            // ファイルを開くダイアログの設定
            System.Windows.Forms.OpenFileDialog ofdlg = new System.Windows.Forms.OpenFileDialog();

            // はじめのファイル名を指定しておく
            ofdlg.FileName = ininame;

            // はじめに表示されるフォルダを指定する
            // 指定しない（空の文字列）の場合は、現在のディレクトリが表示される
            ofdlg.InitialDirectory = @"./";

            // [ファイルの種類] ボックスの文字列を指定する
            ofdlg.Filter = filter;

            // [ファイルの種類] ボックスで選択されている文字列を取得または設定する
            ofdlg.FilterIndex = filterSelect;

            // ダイアログのタイトルを指定する
            ofdlg.Title = "Select Open File";

            // [開く]ダイアログボックスを閉じる前に現在のディレクトリを復元しない.
            ofdlg.RestoreDirectory = false;

            // 存在しないファイルの名前が指定されたとき警告を表示するのを実施.
            ofdlg.CheckFileExists = true;

            // 存在しないパスが指定されたとき警告を表示するのを実施.
            ofdlg.CheckPathExists = true;

            // ダイアログを表示する
            if (ofdlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Because RestoreDirectory is false, the process current directory can be left at
                // the chosen folder, which changes what CurrentDirectoryGet, ParentDirectoryGet
                // and the "./" start folder resolve to on later calls.
                strRtn = ofdlg.FileName;
            }
            return strRtn;
        }


        //-------------------------------------------------------------------------------------
        // ファイル読み書き操作
        //-------------------------------------------------------------------------------------
        public bool FileExist(string filepath)
        {
            bool blRtn = false;
            // ファイルの存在確認
            if (File.Exists(filepath))
            {
                blRtn = true;
            }
            
            return blRtn;
        }

        public bool FileRead(string filepath, ref string buf)
        {
            bool blRtn = false;
            // ファイルの存在確認
            if (File.Exists(filepath))
            {
                StreamReader sr = null;

                try
                {
                    // This StreamReader constructor also honours a byte order mark, so a file with
                    // a UTF-16 BOM is decoded by that mark; buf keeps its old value when the file
                    // is missing or reading fails.
                    sr = new StreamReader(filepath, Encoding.UTF8);
                    buf = sr.ReadToEnd();

                    blRtn = true;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
            }
            return blRtn;
        }

        public bool FileWrite(string filepath, string buf)
        {
            bool blRtn = false;
            // ファイルの存在確認
            if (File.Exists(filepath))
            {
                // The old file is removed before the new one is opened, so if writing then fails
                // the previous content is already gone.
                FileDelete(filepath);
            }

            StreamWriter sw = null;
            try
            {
                // With Encoding.UTF8, StreamWriter writes a byte order mark at the start of the
                // file; append is false, so an existing file would be truncated in any case.
                sw = new StreamWriter(filepath, false, Encoding.UTF8);

                sw.Write(buf);

                blRtn = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
            return blRtn;
        }

        // ファイルの削除
        public void FileDelete(string filepath)
        {
            // Exceptions from File.Delete, for example on a locked file, are not caught here and
            // reach the caller; in FileWrite this call sits before its try, so they escape there
            // too.
            if (File.Exists(filepath)){
                File.Delete(filepath);
            }
        }
        // ファイルの複製
        public bool FileCopy(string srcname, string dstname)
        {
            bool blRtn = false;
            try
            {
                // ファイルの重複を確認
                if (File.Exists(dstname))
                {
                    // The target is deleted before copying, so a failed copy leaves no file at
                    // dstname; a missing srcname throws in File.Copy after that delete.
                    File.Delete(dstname);
                }
                File.Copy(srcname, dstname);
                blRtn = true;
            }
            catch (Exception e){
                Console.WriteLine(e.Message);
            }
            return blRtn;
        }
        // ファイルのリネーム
        public bool FileRename(string srcname, string dstname)
        {
            bool blRtn = false;
            string backupname = null;
            try
            {
                // ファイルの重複を確認
                if (File.Exists(dstname))
                {
                    // File.Move cannot overwrite, hence the old target is set aside first. If Move
                    // then fails, it is put back.
                    backupname = dstname + "." + Guid.NewGuid().ToString("N");
                    File.Move(dstname, backupname);
                }

                File.Move(srcname, dstname);                
                blRtn = true;

                // The set-aside file is dropped only once the move has succeeded; if this delete
                // throws, blRtn is already true, so the catch leaves the files as they are and the
                // result is still true.
                if (backupname != null)
                {
                    File.Delete(backupname);
                }
            }
            catch (Exception e){
                Console.WriteLine(e.Message);
                // blRtn false means the second Move never finished, so dstname is free to take the
                // backup back. A backup name is the target plus a dot and the 32 hex digits of the
                // GUID in N format, such as "a.txt." followed by those digits. A failed restore is
                // swallowed, leaving the backup file beside the target.
                if (!blRtn && backupname != null && File.Exists(backupname))
                {
                    try
                    {
                        File.Move(backupname, dstname);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return blRtn;
        }
    }
}
