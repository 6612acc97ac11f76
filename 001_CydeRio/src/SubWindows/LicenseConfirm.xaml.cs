using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;

using CydeRio.Utilities.KMSUnit;

namespace CydeRio.SubWindows
{
	/// <summary>
	/// Interaction logic for LicenseConfirm.xaml
	/// </summary>
	public partial class LicenseConfirm : Window
	{
        DataTable licListTable;
        public int _ConfirmStatus = -1;

        public LicenseConfirm(List<string> licList)
		{
			this.InitializeComponent();
            // 初期化表示
            this.ListView(licList);
		}

        private void ListView(List<string> licData)
        {
            // テーブルの初期化
            this.licenseTableRegist();
            // DataTableをListViewに割り当てする
            this.gridLic.DataContext = licListTable;

            // licListの初範化
            this.licenseTableInit();

            string strOutRandom = string.Empty;  // 下位アドレス
            string tmpSourceKey = string.Empty;  // XX
            string tmpHostID = string.Empty;     // YYYYYY
            string tmpFunction = string.Empty;   // ZZ
            string tmpModelName = string.Empty;  // Model換算値

            bool firstCheck = true;

            foreach (string regKey in licData)
            {
                if(firstCheck)
                {
                    // ヘッダー行をパスする
                    firstCheck = false;
                    continue;
                }

                string strKey = regKey.Substring(0, 4) + regKey.Substring(5, 4) + regKey.Substring(10, 4) + regKey.Substring(15, 4);

                // 登録キーより正常チェック
                if (LicenseKeyManage.Instance.GetCheckRegistKeyInfo(strKey, ref strOutRandom, ref tmpHostID, ref tmpFunction, ref tmpSourceKey))
                {
                    bool modelCodeResult = false;
                    int stsCode = 0;
                    string stsMsg = string.Empty;
                    LicenseKeyManage.Instance.CheckRegistKeyIntegrity(tmpHostID, tmpSourceKey, ref modelCodeResult, ref stsCode, ref stsMsg);

                    DataRow setLicRow = licListTable.NewRow();
                    setLicRow["RegKey"] = regKey;
                    LicenseKeyManage.Instance.GetProductNoFromModelCode(tmpHostID, ref tmpModelName);
                    setLicRow["ModelName"] = stsMsg;

                    licListTable.Rows.Add(setLicRow);
                }
            }
        }

        private void licenseTableRegist()
        {
            //DataTable の定義
            licListTable = new DataTable();
            //カラムの設定
            licListTable.Columns.Add("RegKey", typeof(string));
            licListTable.Columns.Add("ModelName", typeof(string));
        }

        private void licenseTableInit()
        {
            if (licListTable != null)
            {
                try
                {
                    DataRow[] rows = licListTable.Select();
                    Array.ForEach(rows, row => licListTable.Rows.Remove(row));
                }
                catch (Exception e1)
                {
#if DEBUG
                    Console.WriteLine(e1.Message);
#endif
                }
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            _ConfirmStatus = 1;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
