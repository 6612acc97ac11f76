/*
 * Scans a fixed image tree and appends "rd /S /Q" commands to a batch file rather than deleting
 * anything itself. Main reads a day offset into DEL_TERM, then searchTargetDir recurses down from
 * level 0 to level 6. At level 6, each directory whose path-encoded hour is older than the cutoff
 * is listed. A directory at level 4 or deeper whose call returns a zero count is listed as empty.
 * Each listed path is also echoed to the console.
 */
using System;
using System.IO;

namespace telrara900ImgGC
{
    // ファイル GC プログラム
    //
    // 用法
    //   telrara900ImgGC.exe 日数
    //
    // telrara900ImgGC.exe -30
    //
    //   日数は実行日時(UTC)からの相対日数で、過去を指すときは負の数字で指定する。
    //   入力フォルダから 6 階層下にある yyyymmddHH のディレクトリ名の日時が
    //   その日時より過去のディレクトリと、中身の無いディレクトリを
    //   削除するバッチを出力する
    class Program
    {
        /// <summary>
        /// Main overwrites this default with the parsed argument before any search runs.
        /// </summary>
        static int DEL_TERM = -365; // 365日過去のデータを削除
        static string IMG_TOP_DIR = @"C:\TELRARA900\img\thumbnail";
        /// <summary>
        /// The name is relative, so the batch file is written to the current working directory. It
        /// is opened in append mode, so lines from earlier runs stay.
        /// </summary>
        static string IMG_FILE_GC_BAT = "img_filegc.bat"; // 出力バッチファイル

        static void Main(string[] args)
        {
            // 削除する日数の入力チェック
            if (args.Length < 1)
            {
                Console.WriteLine("arg error.");
                return;
            }

            DirectoryInfo targetTopDirInfoToRM = new DirectoryInfo(IMG_TOP_DIR);
            if (!targetTopDirInfoToRM.Exists)
            {
                Console.WriteLine(IMG_TOP_DIR + " is not found.");
                return;
            }

            if (Int32.TryParse(args[0], out DEL_TERM) == false )
            {
                Console.WriteLine("arg error.");
                return;
            }

            // 引数が有効な数値なら処理を継続
            searchTargetDir(targetTopDirInfoToRM, 0);
        }

        /// <summary>
        /// Returns the number of direct subdirectories only for levels 4 to 6. Levels 0 to 3,
        /// depths past 6 and any exception return -1, which a caller never treats as empty.
        /// </summary>
        static private long searchTargetDir(DirectoryInfo targetDir, int level)
        {
            const int LAST_HIERARCHY = 6;
            long CurrentEntryNum = 0;

            if (level > LAST_HIERARCHY)
            {
                return (-1);
            }
            
            try
            {
                // 目標から設定した深さ以下のディレクトリ情報を収集
                DirectoryInfo[] dirs;
                dirs = targetDir.GetDirectories();

                CurrentEntryNum = 0;

                if (level != LAST_HIERARCHY)
                {
                    // 次の階層も検索
                    foreach (DirectoryInfo d in dirs)
                    {
                        CurrentEntryNum++;
                        long dcnt = 0;
                        dcnt = searchTargetDir(d, level + 1);
                        // Zero means the child is at level 4 or deeper and has no subdirectories.
                        if (dcnt == 0)
                        {
                            StreamWriter ng_bat_file = new StreamWriter(IMG_FILE_GC_BAT, true);
                            Console.WriteLine(d.FullName);
                            ng_bat_file.WriteLine("rd /S /Q " + d.FullName);
                            ng_bat_file.Flush();
                            ng_bat_file.Close();
                        }
                    }
                }
                else
                { // level == LAST_HIERARCHY
                    DateTime delTermDateTimeTU;
                    // DEL_TERM is negative for the past, so -30 puts the cutoff 30 days before the
                    // current UTC hour.
                    delTermDateTimeTU = DateTime.UtcNow.AddDays(DEL_TERM);
                    String strTerm = delTermDateTimeTU.ToString("yyyyMMddHH");
                    int numTerm = Convert.ToInt32(strTerm);

                    StreamWriter out_bat_file = new StreamWriter(IMG_FILE_GC_BAT, true);

                    // 対象のフォルダ名に対する処理
                    foreach (DirectoryInfo dirPath in dirs)
                    {
                        CurrentEntryNum++;
                        // Characters at offsets 39, 44, 47 and 50 of the full path are joined into
                        // a ten-digit yyyyMMddHH key, skipping one character between the pieces. A
                        // shorter path throws, and the catch returns -1.
                        if (level == LAST_HIERARCHY)
                        {
                            // フルパスの決まった位置から年月日時を取り出す
                            String strHour = dirPath.FullName.Substring(39, 4) +
                                             dirPath.FullName.Substring(44, 2) +
                                             dirPath.FullName.Substring(47, 2) +
                                             dirPath.FullName.Substring(50, 2);
                            int numHour = 0;
                            if (Int32.TryParse(strHour, out numHour))
                            {
                                // Both values use the yyyyMMddHH digit order, so a plain integer
                                // comparison orders them by time. A directory at exactly the
                                // cutoff hour is kept.
                                if (numTerm > numHour)
                                {
                                    Console.WriteLine(dirPath.FullName);
                                    out_bat_file.WriteLine("rd /S /Q " + dirPath.FullName);
                                    out_bat_file.Flush();
                                }
                            }
                        }
                    }
                    out_bat_file.Close();
                }
                // A child listed for removal above is still counted, so its parent is not reported
                // as empty in the same run.
                if( level > 3 )  {
                    return CurrentEntryNum;
                }
            }
            catch (Exception)
            {

            }
            return (-1);
        }
    }
}
