using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TELRARA900UtilityTool.Utility
{
    /// <summary>
    /// ファイル・フォルダ操作クラス
    /// </summary>
    class FileAccess
    {
        #region singleton
        static FileAccess instance;
        /// <summary>
        /// Created on first use. FileAccess keeps no other state, so every caller shares this one
        /// object.
        /// </summary>
        public static FileAccess Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FileAccess();
                }
                return instance;
            }
        }
        #endregion

        #region ディレクトリ
        // カレントディレクトリ
        public string currentDirectoryGet()
        {
            return Directory.GetCurrentDirectory();
        }

        // パスの最後のフォルダ名 (C:/a/b -> b)
        public string childDirectoryGet(string path)
        {
            // Trailing separators are trimmed first; otherwise GetFileName("C:/a/b/") would return
            // an empty string.
            return Path.GetFileName(path.TrimEnd('/', '\\'));
        }

        // 親フォルダ (C:/a/b -> C:/a)
        public string parentDirectoryGet(string path)
        {
            // Trimming first makes "C:/a/b/" give C:/a rather than C:/a/b.
            return Path.GetDirectoryName(path.TrimEnd('/', '\\'));
        }

        // ファイルのあるフォルダ
        public string dirNameGet(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public bool dirCheck(string path)
        {
            return Directory.Exists(path);
        }

        public bool dirMake(string path)
        {
            // Failures are only written to the console; the caller sees just false.
            bool result = false;
            try
            {
                // This also creates missing parent folders and does nothing if the folder already
                // exists.
                Directory.CreateDirectory(path);
                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("dirMake: " + ex.Message);
            }
            return result;
        }

        // ないフォルダは削除済みとする
        public bool dirDelete(string path)
        {
            bool result = true;
            if (Directory.Exists(path))
            {
                try
                {
                    // Recursive: all files and subfolders are deleted too.
                    Directory.Delete(path, true);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("dirDelete: " + ex.Message);
                    result = false;
                }
            }
            return result;
        }

        // フォルダを中身ごとコピー（既存ファイルは上書き）
        public bool dirCopy(string src, string dst)
        {
            bool result = false;
            try
            {
                Directory.CreateDirectory(dst);
                foreach (string f in Directory.GetFiles(src))
                {
                    File.Copy(f, Path.Combine(dst, Path.GetFileName(f)), true);
                }
                // The result turns true once this folder's files are copied. Each subfolder's
                // result is then ANDed in, so one failing subfolder makes the whole call false
                // while the remaining subfolders are still copied.
                result = true;
                foreach (string d in Directory.GetDirectories(src))
                {
                    result &= dirCopy(d, Path.Combine(dst, Path.GetFileName(d)));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("dirCopy: " + ex.Message);
                // A failure in this folder's own files stops the copy here; files already copied
                // stay in place.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// path を path + suffix に名前変更する。
        /// 0:変更した、1:失敗（msgに理由）、-1:フォルダがない
        /// </summary>
        public int dirRename(string path, string suffix, ref string msg)
        {
            // Trailing separators are trimmed so the suffix goes on the folder name: "C:/a/b/"
            // with "_old" becomes "C:/a/b_old".
            string src = path.TrimEnd('/', '\\');
            if (!Directory.Exists(src))
            {
                msg = " -- " + src + " nothing.";
                return -1;
            }
            try
            {
                // Move throws if the target name already exists, which returns 1.
                Directory.Move(src, src + suffix);
            }
            catch (Exception ex)
            {
                msg = " -- " + src + " rename failed: " + ex.Message;
                return 1;
            }
            return 0;
        }
        #endregion

        #region ファイル
        public string fileNameGet(string path)
        {
            return Path.GetFileName(path);
        }

        public string extensionNameGet(string path)
        {
            return Path.GetExtension(path);
        }

        public bool fileExist(string path)
        {
            return File.Exists(path);
        }

        public bool fileRead(string path, ref string buf)
        {
            bool result = false;
            try
            {
                // UTF-8 is used only when the file has no byte-order mark; a mark for another
                // encoding wins.
                buf = File.ReadAllText(path, Encoding.UTF8);
                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("fileRead: " + ex.Message);
            }
            return result;
        }

        public bool fileDelete(string path)
        {
            bool result = false;
            try
            {
                // Deleting a missing file in an existing folder does not throw, so it still
                // returns true.
                File.Delete(path);
                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("fileDelete: " + ex.Message);
            }
            return result;
        }

        // カメラ番号（3桁）付きのファイル名 (7, C:/x/a.jpg -> 007_a.jpg)
        public string fileNameConvert(long camNo, string path)
        {
            // D3 pads to at least three digits: 7 gives 007, 1234 stays 1234, and -7 gives -007.
            return string.Format("{0:D3}", camNo) + "_" + Path.GetFileName(path);
        }

        // カメラ番号付きのファイル名でフォルダへコピー（既存は上書き）
        public bool fileCopy(long camNo, string path, string dstDir)
        {
            bool result = false;
            if (!File.Exists(path))
            {
                // A missing source returns false without writing anything to the console.
                return result;
            }
            try
            {
                // The target path is joined with '/', which Windows accepts alongside '\'. An
                // existing file of the same name is overwritten.
                File.Copy(path, dstDir + "/" + fileNameConvert(camNo, path), true);
                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("fileCopy: " + ex.Message);
            }
            return result;
        }
        #endregion

        #region ダイアログ
        // フォルダ選択（キャンセルは空文字）
        public string openDirectoryNameGet(string iniDir)
        {
            string dirName = string.Empty;
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                // iniDir only preselects a folder in the dialog.
                fbd.SelectedPath = iniDir;
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    dirName = fbd.SelectedPath;
                }
            }
            return dirName;
        }

        // ファイル選択（キャンセルは空文字）
        public string openFileNameGet(string iniDir, string iniName, string filter, short filterSelect, string title)
        {
            string fileName = string.Empty;
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.InitialDirectory = iniDir;
                ofd.FileName = iniName;
                ofd.Filter = filter;
                // FilterIndex is 1-based: 1 selects the first description/pattern pair in filter.
                ofd.FilterIndex = filterSelect;
                ofd.Title = title;
                // The dialog itself refuses a typed name that does not exist, so a non-empty
                // result named an existing file when it was chosen.
                ofd.CheckFileExists = true;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    fileName = ofd.FileName;
                }
            }
            return fileName;
        }
        #endregion
    }
}
