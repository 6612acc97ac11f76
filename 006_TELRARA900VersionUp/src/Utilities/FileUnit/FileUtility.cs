///
/// @file FileUtility.cs
/// @brief ファイル操作ライブラリ
///
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;


namespace TELRARA900VersionUp.Utilities.FileUnit
{
    /// <summary>
    /// ファイルを操作する機能を提供するクラス
    /// </summary>
    class FileUtility
    {
        #region 制御変数(Private Value)

        /// <summary> インスタンス </summary>
        private static FileUtility instance;

        #endregion


        #region パブリックメソッド
        /// <summary>
        /// ファイルユーティリティクラスのインスタンスを生成する
        /// </summary>
        public static FileUtility Instance
        {
            // The first access creates the shared instance, and later accesses return the same
            // object. No lock is taken.
            get
            {
                if (instance == null)
                {
                    instance = new FileUtility();
                }
                return instance;
            }
        }
        /// <summary>
        /// ディレクトリの存在確認を行う
        /// </summary>
        /// <param name="dirpath">ディレクトリパス</param>
        /// <returns>true:存在する／false:存在しない</returns>
        public bool DirectoryExist(string dirpath)
        {
            // Directory.Exists returns false, instead of throwing, for a null, empty or invalid
            // path and when access is denied. So false does not tell these cases apart from a
            // missing directory.
            bool result = false;

            // ディレクトリ有無確認

            if (Directory.Exists(dirpath))
            {
                // ディレクトリが存在する
                result = true;
            }
            
            return result;
        }
        /// <summary>
        /// ディレクトリのコピーを行う
        /// </summary>
        /// <param name="sourcePath">コピー元ディレクトリパス</param>
        /// <param name="destinationPath">コピー先ディレクトリパス</param>
        /// <returns>なし</returns>
        public void DirectoryCopy(string sourcePath, string destinationPath)
        {
            // Nothing here is caught. A missing source makes GetFiles throw, and any copy error
            // reaches the caller. Files already copied before the error stay in the destination.
            DirectoryInfo sourceDirectory = new DirectoryInfo(sourcePath);
            DirectoryInfo destinationDirectory = new DirectoryInfo(destinationPath);

            //コピー先のディレクトリがなければ作成する
            if (destinationDirectory.Exists == false)
            {
                destinationDirectory.Create();
                // Attributes are copied only when the destination is newly created. An existing
                // destination keeps its own attributes.
                destinationDirectory.Attributes = sourceDirectory.Attributes;
            }

            //ファイルのコピー
            foreach (FileInfo fileInfo in sourceDirectory.GetFiles())
            {
                // The final argument true overwrites a same-named file in the destination. Paths
                // are joined with a backslash, the Windows separator.
                fileInfo.CopyTo(destinationDirectory.FullName + @"\" + fileInfo.Name, true);
            }

            //ディレクトリのコピー（再帰を使用）
            foreach (DirectoryInfo directoryInfo in sourceDirectory.GetDirectories())
            {
                // Each subdirectory is handled by a recursive call, which creates its own
                // destination folder first. For example, source\B\c.txt is copied to
                // destination\B\c.txt.
                DirectoryCopy(directoryInfo.FullName, destinationDirectory.FullName + @"\" + directoryInfo.Name);
            }
        }
        /// <summary>
        /// ディレクトリの移動を行う
        /// </summary>
        /// <param name="srcPath">変化前ディレクトリパス</param>
        /// <param name="dstPath">変化後ディレクトリパス</param>
        /// <returns>true:正常終了／false:例外発生</returns>
        public bool DirectoryRename(string srcPath, string dstPath)
        {
            // The result starts as true, so a missing source directory returns true without doing
            // anything. Only an exception from MoveTo, such as one for an already existing
            // destination, gives false.
            bool result = true;

            DirectoryInfo activeDirectory = new DirectoryInfo(srcPath);

            if (activeDirectory.Exists)
            {
                try
                {
                    //フォルダの名前を変更する
                    activeDirectory.MoveTo(dstPath);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    result = false;
                }

            }

            return result;
        }
        /// <summary>
        /// ディレクトリの削除を行う
        /// </summary>
        /// <param name="deletePath">削除するディレクトリパス</param>
        /// <returns>true:正常終了／false:例外発生</returns>
        public bool DirectoryDelete(string deletePath)
        {
            // A directory that does not exist counts as success and returns true. Delete(true)
            // removes every file and subdirectory inside the directory as well.
            bool result = true;

            DirectoryInfo deleteInfo = new DirectoryInfo(deletePath);

            if (deleteInfo.Exists)
            {
                try
                {
                    //削除する
                    deleteInfo.Delete(true);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    result = false;
                }

            }

            return result;
        }

        /// <summary>
        /// ディレクトリの作成を行う
        /// </summary>
        /// <param name="makePath">作成するディレクトリパス</param>
        /// <returns>true:正常終了／false:例外発生</returns>
        public bool DirectoryMake(string makePath)
        {
            bool result = true;

            // DirectoryInfo.Create creates any missing parent directories. It does nothing when
            // the directory already exists, so that case also returns true.
            DirectoryInfo makeInfo = new DirectoryInfo(makePath);

            try
            {
                //作成する
                makeInfo.Create();
                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// フルパス付きのファイル名から、パス部分を除いたファイル名部分を取得
        /// </summary>
        /// <param name="passName">フルパス付きのファイル名</param>
        /// <returns>ファイル名(ex. tax.mpg)</returns>
        public string fileNameGet(string passName)
        {
            //ファイル名を取得する
            string fileName = Path.GetFileName(passName);
            // GetFileName returns the text after the last directory separator. For example,
            // "C:\a\tax.mpg" gives "tax.mpg", and a path ending in a separator gives an empty
            // string.
            return fileName;
        }

        /// <summary>
        /// フルパス付きのファイル名から、拡張子およびパス部分を除いたファイル名部分を取得
        /// </summary>
        /// <param name="passName">フルパス付きのファイル名</param>
        /// <returns>ファイル名(拡張子なし)(ex. tax)</returns>
        public string fileNameGetWithoutExtension(string passName)
        {
            //拡張子を除くファイル名を取得する
            string fileName = Path.GetFileNameWithoutExtension(passName);
            // Only the last extension is removed. For example, "C:\a\tax.mpg" gives "tax" and
            // "a.tar.gz" gives "a.tar".
            return fileName;
        }

        /// <summary>
        /// オーブンファイルダイアログボックスを表示する
        /// </summary>
        /// <param name="ininame">初期設定ファイル名</param>
        /// <param name="filter">ファイルのフィルタリング</param>
        /// <param name="filterSelect">初期選択するフィルターのインデックス</param>
        /// <returns>オープンファイル名</returns>
        public string openFileNameGet(string ininame, string filter, short filterSelect)
        {
            //ファイル名を取得する
            string openFileName = string.Empty;

            // ShowDialog is modal and blocks until the user closes the dialog. WinForms dialogs
            // need the calling thread to be an STA thread.
            OpenFileDialog ofd = new OpenFileDialog();

            //ファイル名の指定
            ofd.FileName = ininame;
            //表示するフォルダの指定
            ofd.InitialDirectory = @"./";
            //[ファイルの種類]
            ofd.Filter = filter;
            // FilterIndex is one-based. With the filter "Text|*.txt|All|*.*", a value of 2 selects
            // the All entry.
            ofd.FilterIndex = filterSelect;
            //[ダイアログのタイトル]
            ofd.Title = "Select Open File";
            //ダイアログボックスを閉じる前に現在のディレクトリを復元しない
            ofd.RestoreDirectory = false;
            //存在しないファイルの名前が指定されたとき警告する
            ofd.CheckFileExists = true;
            //存在しないパスが指定されたとき警告する
            ofd.CheckPathExists = true;

            //ダイアログを表示する
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                //OKボタンがクリックされたとき選択されたファイルを表示する
                openFileName = ofd.FileName;
            }

            // When the user cancels, the empty string set at the start is returned. Callers use it
            // to see that no file was chosen.
            return openFileName;
        }

        /// <summary>
        /// ファイルの存在確認を行う
        /// </summary>
        /// <param name="filepath">ファイルパス</param>
        /// <returns>true:存在する／false:存在しない</returns>
        public bool FileExist(string filepath)
        {
            // File.Exists returns false for a directory path as well as for a missing file or a
            // null path.
            bool result = false;

            // ファイル有無確認

            if (File.Exists(filepath))
            {
                // ファイルが存在する
                result = true;
            }
            return result;
        }

        /// <summary>
        /// ファイルの読み込みを行う
        /// </summary>
        /// <param name="filepath">ファイルパス</param>
        /// <param name="buf">読み込み変数 参照</param>
        /// <returns>true:正常終了／false:例外発生</returns>
        public bool FileRead(string filepath, ref string buf)
        {
            // A missing file returns false and leaves buf unchanged. Read errors are written to
            // the console and also give false.
            bool result = false;

            // ファイル有無確認

            if (File.Exists(filepath))
            {
                // ファイルが存在する

                // ファイル読み込み
                StreamReader reader = null;
                try
                {
                    reader = new StreamReader(filepath, Encoding.UTF8);
                    // The whole file is read into memory as a single string.
                    buf = reader.ReadToEnd();            
                    result = true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    // リソースを開放する
                    if (reader != null)
                    {
                        // Closing the reader in finally releases the file handle even when
                        // ReadToEnd throws.
                        reader.Close();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// ファイルの書き込みを行う
        /// </summary>
        /// <param name="filepath">ファイルパス</param>
        /// <param name="buf">書き込み文字列</param>
        /// <returns>true:正常終了／false:例外発生</returns>
        public bool FileWrite(string filepath, string buf)
        {
            // An existing file is deleted before it is rewritten. FileDelete runs outside the try
            // below, so an exception from it, such as one for a locked file, reaches the caller
            // instead of returning false.
            bool result = false;

            // ファイル有無確認

            if (File.Exists(filepath))
            {
                // ファイルが存在する
                FileDelete(filepath);
            }

            // ファイル書き込み

            StreamWriter writer = null;
            try
            {
                // Encoding.UTF8 writes a byte-order mark at the start of the file. The append
                // argument false replaces any existing content.
                writer = new StreamWriter(filepath, false, Encoding.UTF8);
                writer.Write(buf);

                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // リソースを開放する
                if (writer != null)
                {
                    // Close flushes the buffered text to disk and releases the handle, whether or
                    // not Write succeeded.
                    writer.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// ファイルの削除を行う
        /// </summary>
        /// <param name="filepath">ファイルパス</param>
        /// <returns>なし</returns>
        public void FileDelete(string filepath)
        {
            // Exceptions from File.Delete, for example for a read-only or locked file, are not
            // caught here.
            if (File.Exists(filepath))
            {
                // ファイルが存在する
                File.Delete(filepath);
            }
        }

        /// <summary>
        /// ファイル名を移動する
        /// </summary>
        /// <param name="srcname">変更前ファイル名</param>
        /// <param name="dstname">変更後ファイル名</param>
        /// <returns>true:正常終了／false:例外発生</returns>
        public bool FileRename(string srcname, string dstname)
        {
            bool result = false;
            string backupname = null;

            try
            {
                if (File.Exists(dstname))
                {
                    // The destination is set aside first because File.Move throws when the
                    // destination already exists. If the move then fails, the old destination is
                    // put back.
                    backupname = dstname + "." + Guid.NewGuid().ToString("N");
                    // The backup name adds a dot and 32 hex digits from a new Guid ("N" format) to
                    // the destination name, so it does not collide with an existing file.
                    File.Move(dstname, backupname);
                }

                File.Move(srcname, dstname);
                result = true;

                if (backupname != null)
                {
                    // The backup is deleted only after the move has succeeded. If this delete
                    // throws, result is already true, so the method returns true and the backup
                    // file stays on disk.
                    File.Delete(backupname);
                }
            }
            catch (Exception)
            {
                // The !result test restores the backup only when the move itself failed. This
                // keeps the backup from being moved over the file that was just placed at dstname.
                if (!result && backupname != null && File.Exists(backupname))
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

            return result;
        }

        /// <summary>
        /// ファイルをコピーする
        /// </summary>
        /// <param name="srcname">コピー元ファイル名</param>
        /// <param name="dstname">コピー先ファイル名</param>
        /// <returns>true:正常終了／false:例外発生</returns>
        public bool FileCopy(string srcname, string dstname)
        {
            bool result = false;

            try
            {
                // Passing true overwrites an existing destination. A missing source, missing
                // target folder or denied access is caught and gives false.
                File.Copy(srcname, dstname, true);
                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return result;
        }


        /// <summary>
        /// ファイルをコピーする
        /// </summary>
        /// <param name="camNo">カメラ番号</param>
        /// <param name="passName">ファイルフルパスファイル名</param>
        /// <param name="dstDirName">ファイルコピー先ディレクトリ名</param>
        /// <returns>false</returns>
        public bool fileCopy(long camNo, string passName, string dstDirName)
        {
            // Result is never set to true, so this method returns false in every case, including
            // after a successful copy.
            bool result = false;
            //ファイルが指定したパスに存在しているか確認する
            if (!File.Exists(passName))
            {
                return result;
            }

            //FileInfoオブジェクトを作成する
            FileInfo fileInfo = new FileInfo(passName);
            //カメラ番号付きファイル名に変換する
            string renameFileName = fileNameConvert(camNo, passName);
            //ファイルをコピーする

            //コピー先のファイル名
            string cpyName;

            //コピー先のファイル名
            cpyName = dstDirName + "/" + renameFileName;

            try
            {
                // CopyTo without an overwrite flag throws when the target already exists, and the
                // error goes only to the console. For example, camNo 7, "C:\x\a.jpg" and "D:\out"
                // give the target "D:\out/007_a.jpg".
                FileInfo newFileInfo = fileInfo.CopyTo(cpyName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// カメラ番号付きファイル名に変換
        /// </summary>
        /// <param name="camNo">カメラ番号</param>
        /// <param name="passName">ファイルフルパスファイル名</param>
        /// <returns>カメラ番号付きファイル名</returns>
        public string fileNameConvert(long camNo, string passName)
        {
            //ニーモニック用ファイル名を取得する
            string fileName = Path.GetFileName(passName);

            // The format D3 pads with zeros to at least three digits. For example, 7 gives "007",
            // 1234 gives "1234" and -5 gives "-005".
            string renumber = string.Format("{0:D3}", camNo);

            // ファイル名にカメラ番号（３桁を付加する）
            fileName = renumber + "_" + Path.GetFileName(passName);
            return fileName;
        }

        /// <summary>
        /// カレントディレクトリの取得を行う
        /// </summary>
        /// <returns>カレントディレクトリ</returns>
        public string CurrentDirectoryGet()
        {
            // The current directory is process-wide. Calls to currentDirectorySet change it, and
            // relative paths such as the dialog's "./" are resolved against it.
            string currentDirectry = Directory.GetCurrentDirectory();

            return currentDirectry;
        }

        /// <summary>
        /// カレントディレクトリの親ディレクトリの取得を行う
        /// </summary>
        /// <returns>カレントディレクトリの親ディレクトリ</returns>
        public string ParentDirectoryGet()
        {
            string curDir = Directory.GetCurrentDirectory();
            string parentDir = ParentDirectoryGet(curDir);
            return parentDir;
        }

        /// <summary>
        /// 対象ディレクトリの親ディレクトリの取得を行う
        /// </summary>
        /// <returns>対象ディレクトリの親ディレクトリ</returns>
        public string ParentDirectoryGet(string targetDir)
        {
            // Directory.GetParent returns null for a root such as "C:\", and calling ToString on
            // that null throws NullReferenceException.
            string parentDirectry = Directory.GetParent(targetDir).ToString();

            return parentDirectry;
        }

        /// <summary>
        /// カレントディレクトリの設定を行う
        /// </summary>
        /// <param name="dirName">設定するディレクトリパス</param>
        /// <returns>true:正常終了／false:例外発生</returns>
        public bool currentDirectorySet(string dirName)
        {
            bool result = false;

            try
            {
                // This changes the working directory for the whole process, so every relative path
                // used afterwards resolves from dirName.
                Directory.SetCurrentDirectory(dirName);
                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return result;
        }
        #endregion
    }
}
