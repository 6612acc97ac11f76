/*
 * Writes a DataTable to a CSV file with an optional header row of column captions. Each field is
 * quoted only when its content needs it, with embedded quotes doubled, and every record ends in
 * CRLF. Errors are printed to the console and not rethrown, so the method returns normally even
 * when no file was written.
 */
using System;
using System.Data;
using System.IO;
using System.Text;

namespace TELRARA900UtilityTool.Utility
{
    class CsvConvert
    {
        private static CsvConvert instance;

        public static CsvConvert Instance
        {
            get
            {
                if (instance == null)
                    instance = new CsvConvert();
                return instance;
            }
        }

        /// <summary>
        /// DataTableの内容をCSVファイルに出力
        /// </summary>
        /// <param name="dt">CSVファイルに出力するDataTable</param>
        /// <param name="csvPath">出力するファイル名</param>
        /// <param name="writeHeader">ヘッダを書くときtrue、書かないときfalse</param>
        public void ConvertDataTableToCsv(DataTable dt, string csvPath, bool writeHeader)
        {
            //StreamWriterを作成
            StreamWriter sr = null;

            // Any exception, such as an unwritable path or a null table, lands in the catch below
            // and is only printed.
            try
            {
                // Passing false for append overwrites an existing file; UTF8Encoding(false) writes
                // UTF-8 with no byte order mark.
                sr = new StreamWriter(csvPath, false, new UTF8Encoding(false));

                //DataTableのカラム数
                int colCount = dt.Columns.Count;
                //最後の列のインデックス
                int lastColIndex = colCount - 1;

                //ヘッダを書き込む
                if (writeHeader)
                {
                    // Header and data rows share one layout: commas only between fields, no
                    // trailing comma, CRLF at the end. Example: columns A,B and a row ("x,y", 5)
                    // give A,B then "x,y",5. Caption returns the column name when no caption was
                    // set.
                    for (int i = 0; i < colCount; i++)
                    {
                        //ヘッダの取得
                        string field = dt.Columns[i].Caption;
                        //"で囲む必要があれば"で囲む
                        field = EncloseDoubleQuotesIfNeed(field);
                        //フィールドを書き込む
                        sr.Write(field);
                        //最後の列でなかったら、カンマを書き込む
                        if (lastColIndex > i)
                            sr.Write(',');
                    }
                    //改行する
                    sr.Write("\r\n");
                }

                //各行について
                foreach (DataRow row in dt.Rows)
                {
                    //各列について
                    for (int i = 0; i < colCount; i++)
                    {
                        //フィールドの取得
                        string field = row[i].ToString();
                        //"で囲む必要があれば"で囲む
                        field = EncloseDoubleQuotesIfNeed(field);
                        //フィールドを書き込む
                        sr.Write(field);
                        //最後の列でなかったら、カンマを書き込む
                        if (lastColIndex > i)
                            sr.Write(',');
                    }
                    //改行する
                    sr.Write("\r\n");
                }

                //リソースを解放する
                sr.Close();
            }
            catch (Exception ex)
            {
                // A failure partway leaves whatever was already flushed in the file, with no sign
                // to the caller.
                Console.WriteLine("ConvertDataTableToCsv: " + ex.Message);
            }
        }

        /// <summary>
        /// ListViewの内容をCSVファイルに出力
        /// </summary>
        /// <param name="dt">CSVファイルに出力するDataTable</param>
        /// <param name="csvPath">出力するファイル名</param>
        /// <param name="writeHeader">ヘッダを書くときtrue、書かないときfalse</param>
        public void ConvertListViewToCsv(DataTable dt, string csvPath, bool writeHeader)
        {
        }


        /// <summary>
        /// 値を"で囲む必要があるとき、囲んだかたちで返す
        /// </summary>
        /// <param name="field">CSVの1つのフィールドの値</param>
        /// <returns>エスケープされた結果</returns>
        private string EncloseDoubleQuotesIfNeed(string field)
        {
            // Example: abc is returned as is, while a,b becomes "a,b" wrapped in quotes.
            if (NeedEncloseDoubleQuotes(field))
                return EncloseDoubleQuotes(field);
            else
                return field;
        }
        /// <summary>
        ///値を"で囲む
        /// </summary>
        /// <param name="field">CSVの1つのフィールドの値</param>
        /// <returns>エスケープされた結果</returns>
        private string EncloseDoubleQuotes(string field)
        {
            // Quotes are doubled before wrapping, so He said "hi" becomes "He said ""hi""" in the
            // file.
            if (field.IndexOf('"') > -1)
                //"は""にエスケープする
                field = field.Replace("\"", "\"\"");

            return "\"" + field + "\"";
        }

        /// <summary>
        /// 引数の文字列を"で囲む必要があるかどうか調べる
        /// </summary>
        /// <param name="field">CSVのフィールドの値</param>
        /// <returns>必要があるときはtrue</returns>
        private bool NeedEncloseDoubleQuotes(string field)
        {
            // Quoting is needed for a quote, comma, CR or LF anywhere, or for a space or tab at
            // either end, so leading or trailing whitespace survives readers that trim unquoted
            // fields. An empty string needs no quotes.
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
