using System;
using System.Collections.Generic;
using System.Text;
using TELRARA900UtilityTool.Utility;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using System.IO;
using CydeRio.Properties;

namespace CydeRio.Utilities.KMSUnit
{
    /// <summary>
    /// レジストキー管理クラス(Singletonパターン)
    /// </summary>
    public class LicenseKeyManage
    {
        private static LicenseKeyManage instance;

        #region 定数

        //32bit系/64bit系切り替え対応
        private const string SOFTWARE_PASS_32BIT = "SOFTWARE";
        private const string SOFTWARE_PASS_64BIT = @"SOFTWARE\Wow6432Node";

        private const string START_DATE_USE_PASS = @"\fssk\diskmng\.4";

        private const string SETUP_KEY_USE_PASS = @"\fssk\diskmng\.4";
        private const string START_DATE_USE_NAME = "num";

        private const string SETUP_KEY_USE_NAME = "num1";
        private const string START_DATE_DECODE_KEY = "4";

        private const string SETUP_KEY_DECODE_KEY = "44";
        private const string INSTALL_INFO_KEY = "ASM200_Constant";
        private const string INSTALL_INFO_MODELCODE = "ProductCode";
        private const string INSTALL_INFO_DESTINATIONSCODE = "RegionType";
        private const string INSTALL_INFO_ENCRYPTEDVERSION_KEY_NAME = "EncryptedVersion";

        private const string INSTALL_INFO_PRODUCTCATEGORY_KEY_NAME = "ProductCategory";

        private const string MPRD_INFO_USE_PASS = @"\Lorvolin\ASM200";

        private const string MPRD_INFO_USE_NAME = "CREATEID";

        private const string PRODUCT_TYPE_PASS_NO = @"\Dradelin";

        private const string PRODUCT_TYPE_PASS_DAY = @"\Lorvolin\ClientsInfo";
        private const string MAIN_TYPE_NAME = "MAIN";
        private const string OPTION_TYPE_NAME = "OPTION";
        private const string OPTION_NUM_NAME = "NUM";
        private const string PRODUCT_VALUE = "product";
        private const string DEMO_VALUE = "demo";
        private const string SETUP_PASS = "Identities";
        private const string SETUP_NAME = "Default User ID";

        private const string SETUP_DEFAULT_KEY = "as65";
        private const string LICENCE_KEY = "LicenceUserID";
        private const int SAMPLE_DAYS = 90;
        private const string DEMO_REGISTKEY_ASM970 = "0000001000000001";//用途未定義の為、Japan
        private const string DEMO_REGISTKEY_ASE901 = "0000003000000001";//用途未定義の為、China
        private const string DEMO_REGISTRATIONNO_ASM970 = "001000001000";//用途未定義の為、Japan
        private const string DEMO_REGISTRATIONNO_ASE902 = "001000003000";//用途未定義の為、China
        #endregion

        #region　変数
        private string _SoftwarePass = string.Empty;

        /// <summary>
        /// インストール情報
        /// </summary>
        private InstallationInfo _instrallationInfo;

        /// <summary>
        /// 使用開始日
        /// </summary>
        private DateTime _startDate;

        /// <summary>
        /// MPRDinfo取得のためのmacアドレス情報
        /// </summary>
        private string _strMACaddressInfo;

        /// <summary>
        /// MPRD Info
        /// </summary>
        private string _strMPRIDInfo;

        /// <summary>
        /// MAIN登録情報リスト
        /// </summary>
        private List<RegistKeyInfoMain> _lRegistKeyInfoMain = new List<RegistKeyInfoMain>();

        /// <summary>
        /// OPTION登録情報リスト
        /// </summary>
        private List<RegistKeyInfoOption> _lRegistKeyInfoOption = new List<RegistKeyInfoOption>();

        /// <summary>
        /// レジストリアクセス可
        /// </summary>
        private bool _registryAccessReady;
        private string destCode = string.Empty;
        private string modelCodeTelrara900 = string.Empty;
        private string modelCodeAsfe901 = string.Empty;
        private string modelCodeAsfe904 = string.Empty;
        private string modelCodeAsmf900 = string.Empty;
        private string modelCodeTelrara900W = string.Empty;
        private string modelCodeAsfe901W = string.Empty;
        private string modelCodeAsfe904W = string.Empty;
        private string modelCodeAsfe9000 = string.Empty;
        private string modelCodeAsfe9001 = string.Empty;
        private string modelCodeAsfe9005 = string.Empty;
        private string modelCodeAsfe9010 = string.Empty;
        private string modelCodeAsfe9150 = string.Empty;
        private string modelCodeAsfe9000W = string.Empty;
        private string modelCodeAsfe9001W = string.Empty;
        private string modelCodeAsfe9005W = string.Empty;
        private string modelCodeAsfe9010W = string.Empty;
        private string modelCodeAsfe9150W = string.Empty;
        #endregion

        #region 列挙型
        /// <summary>
        /// アプリ情報格納(カテゴリ)
        /// </summary>
        public enum Category
        {
            None,
            Retail,
            Demo
        }

        /// <summary>
        /// アプリ情報格納(仕向け地)
        /// </summary>
        public enum Destinations
        {
            None = -1,
            Japan = 0,
            America = 1,
            Europe = 2,
            China = 3,
            Lack = 4,
            Particular = 5,
            Global = 6
        }

        /// <summary>
        /// アプリ情報格納(対象ソフト)
        /// </summary>
        public enum SoftCategory
        {
            None,
            Asm970,
            Asc970,
            Telrara900
        }

        /// <summary>
        /// セットアップ情報に記載している項目
        /// </summary>
        public enum RegistSetting
        {
            MainRetail,
            MainDemo,
            OptionRetail,
            OptionDemo,
            OptionNum,
            StartDate,
            SetupKey
        }

        /// <summary>
        /// オプション機能
        /// </summary>
        public enum OptionFunction
        {
            None,
            FireAlarm,
            CameraCh,
            YearMainte
        }

        /// <summary>
        /// 登録存在フラグ
        /// </summary>
        public enum RegistrationExistence
        {
            None = 0,
            Registed
        }

        /// <summary>
        /// 再度読み込み方法
        /// 0:Add
        /// 1:ReLoad
        /// </summary>
        public enum ReloadMethod
        {
            Add = 0,
            Reload
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// インストール情報
        /// </summary>
        public InstallationInfo InstallationInfo
        {
            get { return _instrallationInfo; }
            set { _instrallationInfo = value; }
        }

        /// <summary>
        /// 使用開始日
        /// </summary>
        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        /// <summary>
        /// MPRDinfo取得のためのmacアドレス情報
        /// </summary>
        public string MACaddressInfo
        {
            get { return _strMACaddressInfo; }
            set { _strMACaddressInfo = value; }
        }

        /// <summary>
        /// MPRDinfo情報
        /// </summary>
        public string MPRIDInfo
        {
            get { return _strMPRIDInfo; }
            set { _strMPRIDInfo = value; }
        }

        /// <summary>
        /// MAIN登録情報リスト
        /// </summary>
        public List<RegistKeyInfoMain> RegistKeyInfoMain
        {
            get { return _lRegistKeyInfoMain; }
            set { _lRegistKeyInfoMain = value; }
        }

        /// <summary>
        /// MAIN登録済レジストキー情報リスト
        /// </summary>
        public RegistKeyInfoMain RegistKeyInfoMainRegisted
        {
            get
            {
                foreach (RegistKeyInfoMain item in _lRegistKeyInfoMain)
                {
                    if (item.RegistrationExistence == (int)RegistrationExistence.Registed)
                    {
                        return item;
                    }
                }
                return new RegistKeyInfoMain();
            }
        }

        /// <summary>
        /// OPTION登録情報リスト
        /// </summary>
        public List<RegistKeyInfoOption> RegistKeyInfoOption
        {
            get { return _lRegistKeyInfoOption; }
            set { _lRegistKeyInfoOption = value; }
        }

        /// <summary>
        /// レジストリアクセス可
        /// </summary>
        public bool RegistryAccessReady
        {
            get { return _registryAccessReady; }
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// レジストキー管理クラスのインスタンスへのアクセサ
        /// </summary>
        public static LicenseKeyManage Instance
        {
            get
            {
                if (instance == null) instance = new LicenseKeyManage();
                return instance;
            }
        }


        #region 暗号
        /// <summary>
        /// 暗号化
        /// </summary>
        /// <param name="str">暗号化する文字列</param>
        /// <param name="Key">暗号キー</param>
        /// <returns>暗号化された文字列</returns>
        public string EncryptText(string str, byte[] Key)
        {
            try
            {
                // DES暗号サービスプロバイダ
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                // 共通鍵の指定 
                des.Key = Key;
                // 初期化ベクトルの指定 
                des.IV = Key;

                //暗号化するバイト配列を取得
                byte[] byteText = Encoding.UTF8.GetBytes(str);

                //暗号化する
                ICryptoTransform encryptor = des.CreateEncryptor();
                byte[] encBytes = encryptor.TransformFinalBlock(byteText, 0, byteText.Length);
                encryptor.Dispose();

                //バイナリデータを Base64 方式にエンコードされた等価な文字列に変換して返す
                return System.Convert.ToBase64String(encBytes);

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return String.Empty;
            }
        }

        /// <summary>
        /// 復号化
        /// </summary>
        /// <param name="bcrypt">復号化する文字列</param>
        /// <param name="Key">暗号キー</param>
        /// <returns></returns>
        public string DecryptText(byte[] bcrypt, byte[] Key)
        {
            try
            {
                // DES暗号サービスプロバイダ
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                // 共通鍵の指定 
                des.Key = Key;
                // 初期化ベクトルの指定 
                des.IV = Key;

                //復号化する
                ICryptoTransform decryptor = des.CreateDecryptor();
                byte[] plainBytes = decryptor.TransformFinalBlock(bcrypt, 0, bcrypt.Length);
                decryptor.Dispose();

                return Encoding.UTF8.GetString(plainBytes);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return String.Empty;
            }
        }
        #endregion

        /// <summary>
        /// 登録キー情報チェック+情報取得
        /// </summary>
        /// <param name="strRegistKey">レジストキー情報</param>
        /// <param name="strModelCode">モデルコード情報(out)</param>
        /// <param name="strSeqCode">シーケンス情報(out)</param>
        /// <param name="strMacAddress">MACアドレス情報(out)</param>
        /// <returns>かローン、ダビング問題時はfalseを返す</returns>
        public bool GetCheckRegistKeyInfo(string strRegistKey, ref string RegistrationNo, ref string strModelCode,
                                          ref string strSeqCode, ref string strMacAddress)
        {
            try
            {
                if (strRegistKey.Length != 16)
                {
                    return false;
                }

                #region 整合性チェック
                //10~15桁目取得
                string name0 = strRegistKey.Substring(10, 1);
                string name1 = strRegistKey.Substring(11, 1);
                string name2 = strRegistKey.Substring(12, 1);
                string name3 = strRegistKey.Substring(13, 1);
                string name4 = strRegistKey.Substring(14, 1);
                string name5 = strRegistKey.Substring(15, 1);
                //int型にキャスト
                int num0 = 0;
                int num1 = 0;
                int num2 = 0;
                int num3 = 0;
                int num4 = 0;
                int num5 = 0;
                int addNum = 0; //累積値

                //キャスト成功時、累積値設定
                if (int.TryParse(name0, out num0) && int.TryParse(name1, out num1) &&
                    int.TryParse(name2, out num2) && int.TryParse(name3, out num3) && int.TryParse(name4, out num4) &&
                    int.TryParse(name5, out num5))
                {
                    addNum = num0 + num1 + num2 + num3 + num4 + num5;
                }
                //累積値が0~54の範囲外の場合、処理中断
                if (addNum < 0 || addNum > 54)
                {
                    return false; //かローン疑義
                }

                //8、9桁目取得
                string name6 = strRegistKey.Substring(8, 2);
                int num6 = 0;
                int decNum = 0;

                //キャスト成功時、累積値を引く
                if (int.TryParse(name6, out num6))
                {
                    decNum = num6 - addNum;
                }

                //減算値が0~99の範囲外の場合、処理中断
                if (decNum < 0 || decNum > 99)
                {
                    return false; //かローン疑義
                }

                //減算値を2桁0埋めを行い、8、9桁目に挿入
                string newStrRegistKey = strRegistKey.Substring(0, 8) + decNum.ToString("00") + strRegistKey.Substring(10, 6);
                #endregion

                #region 変換前処理
                string up = newStrRegistKey.Substring(0, 8);
                string down = newStrRegistKey.Substring(8, 8);

                int int1 = Convert.ToInt32(up, 10);
                int int2 = Convert.ToInt32(down, 10);

                if (int1 < 0 || int1 > 99999999 || int2 < 0 || int2 > 99999999)
                {
                    return false; //かローン疑義
                }

                string strInt1 = Convert.ToString(int1, 2).PadLeft(24, '0');
                string strInt2 = Convert.ToString(int2, 2).PadLeft(24, '0');

                #endregion

                #region　変換
                string tmpStr1 = string.Empty;
                int Int = 0;
                for (int i = 0; i < 3; i++)
                {
                    string tmpStr3 = strInt1.Substring(Int, 8);
                    string tmpStr4 = tmpStr3.Substring(1, 7) + tmpStr3.Substring(0, 1);
                    int tmpInt1 = 0;
                    int tmpInt2 = 0;
                    string strV2 = tmpStr4.Substring(0, 4);
                    string strV3 = tmpStr4.Substring(4, 4);
                    tmpInt1 = Convert.ToInt32(strV2, 2);
                    string tmpAdd1 = Convert.ToString(tmpInt1, 16);
                    tmpInt2 = Convert.ToInt32(strV3, 2);
                    string tmpAdd2 = Convert.ToString(tmpInt2, 16);
                    tmpStr1 += (tmpAdd1 + tmpAdd2);
                    Int += 8;
                }

                Int = 0;
                for (int i = 0; i < 3; i++)
                {
                    string tmpStr3 = strInt2.Substring(Int, 8);
                    string tmpStr4 = tmpStr3.Substring(1, 7) + tmpStr3.Substring(0, 1);
                    int tmpInt1 = 0;
                    int tmpInt2 = 0;
                    string strV2 = tmpStr4.Substring(0, 4);
                    string strV3 = tmpStr4.Substring(4, 4);
                    tmpInt1 = Convert.ToInt32(strV2, 2);
                    string tmpAdd1 = Convert.ToString(tmpInt1, 16);
                    tmpInt2 = Convert.ToInt32(strV3, 2);
                    string tmpAdd2 = Convert.ToString(tmpInt2, 16);
                    tmpStr1 += (tmpAdd1 + tmpAdd2);
                    Int += 8;
                }
                RegistrationNo = tmpStr1.ToUpper();

                string m = string.Empty;
                if (GetModelCodeFromRegistrationNo(RegistrationNo, ref m))
                {
                    strModelCode = m;
                }
                string se = string.Empty;
                if (GetSeqCodeFromRegistrationNo(RegistrationNo, ref se))
                {
                    strSeqCode = se;
                }
                string ma = string.Empty;
                if (GetMacAddressFromRegistrationNo(RegistrationNo, ref ma))
                {
                    strMacAddress = ma;
                }
                return true;
                #endregion
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 登録キー情報整合性チェック+情報取得
        /// </summary>
        /// <param name="strMacAddress">ライセンスキー内のMACADDRESS取得</param>
        /// <param name="strModelCode">モデルコード情報</param>
        /// <param name="CheckLicence">ライセンスキー:trueを返す</param>
        /// <param name="category">カテゴリ情報:Category.Retail OR Category.Demo(Out)</param>
        /// <param name="strModelName">製品名称(out)</param>
        /// <returns>かローン、ダビング問題時はfalseを返す</returns>
        public bool CheckRegistKeyIntegrity(string strModelCode, string strMacAddress, ref bool CheckLicence,
                                            ref int category, ref string strModelName)
        {
            try
            {
                //PC固有のMACADDRESS取得
                string PCmac;
                if (!string.IsNullOrEmpty(_strMPRIDInfo))
                {
                    if (_strMPRIDInfo.Length == 16)
                    {
                        //MPRDinfoからMACADDRESS取得
                        PCmac = _strMPRIDInfo.Substring(12, 4);
                        //引数のMACADDRESSとチェック
                        if (strMacAddress != PCmac)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                #region Main
                int mainCategory = 0;
                int softCategory = 0;
                int destinations = 0;
                bool chkreg = false;

                string sProName = string.Empty;
                chkreg = GetMainInfoFromModelCode(strModelCode, ref sProName, ref mainCategory, ref softCategory, ref destinations);
                if (chkreg == true)
                {
                    CheckLicence = true;
                    category = mainCategory;
                    strModelName = sProName;
                    return true;
                }
                #endregion

                #region Option
                bool chkOpt = false;
                string sOptProName = string.Empty;
                int optCategory = 0;
                int optFunc = 0;
                int optDest = 0;
                chkOpt = GetOptionInfoFromModelCode(strModelCode, ref sOptProName, ref optCategory, ref optFunc, ref optDest);
                if (chkOpt == true)
                {
                    CheckLicence = false;
                    category = optCategory;
                    strModelName = sOptProName;
                    return true;
                }
                #endregion

                //登録不可
                return false;
            }
            catch
            {
                return false;
            }
        }
        #region 擬似登録キー作成メソッド

        /// <summary>
        /// MPRD情報取得メソッド
        /// </summary>
        /// <returns>成功時はtrue.それ以外はfalse</returns>
        public bool CreateMPRIDInfo(string strASCMacAddress, string destCode)
        {
            string masterKey = string.Empty;
            string shipmentYear = string.Empty;
            string shipmentMonth = string.Empty;
            string destinations = string.Empty;
            string macAddressSuffix = string.Empty;
            try
            {
                macAddressSuffix = strASCMacAddress.Substring(4, 8);
                shipmentYear = "00";
                shipmentMonth = "00";
                destinations = destCode;

                string ary = (shipmentYear + shipmentMonth + destinations + macAddressSuffix);

                int chkSum = Convert.ToInt32((ary).Substring(0, 2), 16) + Convert.ToInt32((ary).Substring(2, 2), 16) +
                                   Convert.ToInt32((ary).Substring(4, 2), 16) + Convert.ToInt32((ary).Substring(6, 2), 16) +
                                   Convert.ToInt32((ary).Substring(8, 2), 16) + Convert.ToInt32((ary).Substring(10, 2), 16) +
                                   Convert.ToInt32((ary).Substring(12, 2), 16);


                string strHex = Convert.ToString(chkSum, 16);
                masterKey = strHex.Substring(strHex.Length - 2, 2).ToUpper();

                string MPRIDInfo = masterKey
                                     + shipmentYear
                                     + shipmentMonth
                                     + destinations
                                     + macAddressSuffix;
                _strMPRIDInfo = MPRIDInfo;
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// キー解析によりライセンス名称取得
        /// </summary>
        /// <param name="strRegistrationKey">16桁のレジストキー番号</param>
        /// <returns>ライセンス名称</returns>
        public bool GetLicenseNameFromRegsirationKey(string strRegistrationKey, ref string strLicenseName, ref short chNum)
        {
            bool bResult = false;
            string strModelCode = string.Empty;
            string strRegistrationNo = string.Empty;
            string strSeqCode = string.Empty;
            string strMacAddress = string.Empty;
            if (GetCheckRegistKeyInfo(strRegistrationKey, ref strRegistrationNo, ref strModelCode, ref strSeqCode, ref strMacAddress))
            {
                if (strModelCode == modelCodeTelrara900 || strModelCode == modelCodeTelrara900W)
                {
                    strLicenseName = "Base license";
                    chNum = 4;
                }
                else if (strModelCode == modelCodeAsfe901 || strModelCode == modelCodeAsfe901W)
                {
                    strLicenseName = "CH license";
                    chNum = 1;
                }
                else if (strModelCode == modelCodeAsfe904 || strModelCode == modelCodeAsfe904W)
                {
                    strLicenseName = "CH license";
                    chNum = 4;
                }
                else if (strModelCode == modelCodeAsmf900)
                {
                    strLicenseName = "Maintenance license";
                    chNum = 0;
                }
                //オプションライセンス8種
                else if (strModelCode == modelCodeAsfe9000 || strModelCode == modelCodeAsfe9000W)
                {
                    strLicenseName = Properties.Settings.Default.ASFE9000_LIC_NAME;
                }
                else if (strModelCode == modelCodeAsfe9001 || strModelCode == modelCodeAsfe9001W)
                {
                    strLicenseName = Properties.Settings.Default.ASFE9001_LIC_NAME;
                }
                else if (strModelCode == modelCodeAsfe9005 || strModelCode == modelCodeAsfe9005W)
                {
                    strLicenseName = Properties.Settings.Default.ASFE9005_LIC_NAME;
                }
                else if (strModelCode == modelCodeAsfe9010 || strModelCode == modelCodeAsfe9010W)
                {
                    strLicenseName = Properties.Settings.Default.ASFE9010_LIC_NAME;
                }
                else if (strModelCode == modelCodeAsfe9150 || strModelCode == modelCodeAsfe9150W)
                {
                    strLicenseName = Properties.Settings.Default.ASFE9150_LIC_NAME;
                }
                bResult = true;
            }
            return bResult;
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// 登録番号からモデルコード取得
        /// </summary>
        /// <param name="strModelCode">モデルコード情報(out)</param>
        /// <returns>成功時はtrue、それ以外はfalse</returns>
        private bool GetModelCodeFromRegistrationNo(string strRegistrationNo, ref string strModelCode)
        {
            bool bResult = false;
            string strModelCode1 = string.Empty;
            string strModelCode2 = string.Empty;
            string strModelCode3 = string.Empty;
            string strModelCode4 = string.Empty;
            try
            {
                //登録番号桁数チェック
                if (strRegistrationNo.Length != 12)
                {
                    return false;
                }

                strModelCode1 = strRegistrationNo.Substring(8, 1);
                strModelCode2 = strRegistrationNo.Substring(3, 1);
                strModelCode3 = strRegistrationNo.Substring(9, 1);
                strModelCode4 = strRegistrationNo.Substring(2, 1);

                strModelCode = strModelCode1 + strModelCode2 + strModelCode3 + strModelCode4;
                bResult = true;
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// 登録番号からシーケンス情報取得
        /// </summary>
        /// <param name="strSeqCode">シーケンス情報(out)</param>
        /// <returns>成功時はtrue、それ以外はfalse</returns>
        private bool GetSeqCodeFromRegistrationNo(string strRegistrationNo, ref string strSeqCode)
        {
            bool bResult = false;
            string strSeqCode1 = string.Empty;
            string strSeqCode2 = string.Empty;
            string strSeqCode3 = string.Empty;
            string strSeqCode4 = string.Empty;
            try
            {
                //登録番号桁数チェック
                if (strRegistrationNo.Length != 12)
                {
                    return false;
                }
                strSeqCode1 = strRegistrationNo.Substring(11, 1);
                strSeqCode2 = strRegistrationNo.Substring(10, 1);
                strSeqCode3 = strRegistrationNo.Substring(1, 1);
                strSeqCode4 = strRegistrationNo.Substring(6, 1);

                strSeqCode = strSeqCode1 + strSeqCode2 + strSeqCode3 + strSeqCode4;
                bResult = true;
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// 登録番号からマックアドレスサフィックス取得
        /// </summary>
        /// <param name="strMacAddress">マックアドレスサフィックス(out)</param>
        /// <returns>成功時はtrue、それ以外はfalse</returns>
        private bool GetMacAddressFromRegistrationNo(string strRegistrationNo, ref string strMacAddress)
        {
            bool bResult = false;
            string strAddress1 = string.Empty;
            string strAddress2 = string.Empty;
            string strAddress3 = string.Empty;
            string strAddress4 = string.Empty;
            try
            {
                //登録番号桁数チェック
                if (strRegistrationNo.Length != 12)
                {
                    return false;
                }

                strAddress1 = strRegistrationNo.Substring(5, 1);
                strAddress2 = strRegistrationNo.Substring(4, 1);
                strAddress3 = strRegistrationNo.Substring(7, 1);
                strAddress4 = strRegistrationNo.Substring(0, 1);

                strMacAddress = strAddress1 + strAddress2 + strAddress3 + strAddress4;
                bResult = true;
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// モデルコードからメイン情報取得
        /// </summary>
        /// <param name="strModelCode">モデルコード</param>
        /// <param name="strProductNo">製品番号(out)</param>
        /// <param name="intCategory">Category(out)</param>
        /// <param name="intSoftCategory">ソフトカテゴリ(out)</param>
        /// <param name="intDestinations">仕向け地(out)</param>
        private bool GetMainInfoFromModelCode(string strModelCode, ref string strProductNo,
                                              ref int intCategory, ref int intSoftCategory, ref int intDestinations)
        {
            bool basf900 = true;
            int destcode = -1;
            if (strModelCode == modelCodeTelrara900 || strModelCode == modelCodeTelrara900W)
            {
                try
                {
                    //「Global」の空欄から、仕向け地(初期値)を計算
                    destcode = System.Convert.ToInt32(destCode, 16);
                    switch (destcode)
                    {
                        case (int)LicenseKeyManage.Destinations.Japan://0
                            strProductNo = "WV-TELRARA900";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.America://1
                            strProductNo = "WV-TELRARA900P";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Europe://2
                            strProductNo = "WV-TELRARA900E";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.China://3
                            strProductNo = "WV-TELRARA900/CH";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
                            intDestinations = destcode;
                            break;

                        case (int)LicenseKeyManage.Destinations.Particular://5
                            strProductNo = "WV-TELRARA900R";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Global://6
                            strProductNo = "WV-TELRARA900";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
                            intDestinations = destcode;
                            break;
                        default:
                            basf900 = false;
                            break;
                    }
                    if (basf900 && strModelCode == modelCodeTelrara900W)
                    {
                        strProductNo = strProductNo + "W";
                    }

                }
                catch
                {
                    basf900 = false;
                }
            }
            else
            {
                basf900 = false;
            }
            return basf900;
        }

        /// <summary>
        /// モデルコードから製品番号情報取得
        /// </summary>
        /// <param name="strModelCode">モデルコード</param>
        /// <param name="strProductNo">製品番号(out)</param>
        public bool GetProductNoFromModelCode(string strModelCode, ref string strProductNo)
        {
            int intCategory = -1;
            int intSoftCategory = -1;
            int intDestinations = -1;
            if (GetMainInfoFromModelCode(strModelCode, ref strProductNo, ref intCategory, ref intSoftCategory, ref intDestinations))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// モデルコードからオプション情報取得
        /// </summary>
        /// <param name="strModelCode">モデルコード</param>
        /// <param name="strProductNo">製品番号(out)</param>
        /// <param name="intCategory">Category(out)</param>
        /// <param name="intFunction">機能情報(out)</param>
        /// <param name="intDestinations">仕向け地(out)</param>
        private bool GetOptionInfoFromModelCode(string strModelCode, ref string strProductNo,
                                                ref int intCategory, ref int intFunction, ref int intDestinations)
        {
            bool basf900 = true;
            try
            {
                //「Global」の空欄から、仕向け地(初期値)を計算
                int destcode = -1;
                destcode = System.Convert.ToInt32(destCode, 16);

                if (strModelCode == modelCodeAsfe901 || strModelCode == modelCodeAsfe901W)
                {
                    switch (destcode)
                    {
                        case (int)LicenseKeyManage.Destinations.Japan:
                            strProductNo = "WV-ASFE901";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.America:
                            strProductNo = "WV-ASFE901P";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Europe:
                            strProductNo = "WV-ASFE901E";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.China:
                            strProductNo = "WV-ASFE901/CH";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Particular:
                            strProductNo = "WV-ASFE901R";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Global:
                            strProductNo = "WV-ASFE901";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        default:
                            basf900 = false;
                            break;
                    }
                    if (basf900 && strModelCode == modelCodeAsfe901W)
                    {
                        strProductNo = strProductNo + "W";
                    }
                }
                else if (strModelCode == modelCodeAsfe904 || strModelCode == modelCodeAsfe904W)
                {
                    switch (destcode)
                    {
                        case (int)LicenseKeyManage.Destinations.Japan:
                            strProductNo = "WV-ASFE904";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.America:
                            strProductNo = "WV-ASFE904P";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Europe:
                            strProductNo = "WV-ASFE904E";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.China:
                            strProductNo = "WV-ASFE904/CH";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Particular:
                            strProductNo = "WV-ASFE904R";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Global:
                            strProductNo = "WV-ASFE904";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
                            intDestinations = destcode;
                            break;
                        default:
                            basf900 = false;
                            break;
                    }
                    if (basf900 && strModelCode == modelCodeAsfe904W)
                    {
                        strProductNo = strProductNo + "W";
                    }
                }
                else if (strModelCode == modelCodeAsmf900)
                {
                    switch (destcode)
                    {
                        case (int)LicenseKeyManage.Destinations.Japan:
                            strProductNo = "WV-ASMF900";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.America:
                            strProductNo = "WV-ASMF900P";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Europe:
                            strProductNo = "WV-ASMF900E";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.China:
                            strProductNo = "WV-ASMF900/CH";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Particular:
                            strProductNo = "WV-ASMF900R";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Global:
                            strProductNo = "WV-ASMF900";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        default:
                            basf900 = false;
                            break;
                    }
                }
                //オプションライセンス
                else if (strModelCode == modelCodeAsfe9000 || strModelCode == modelCodeAsfe9000W)
                {
                    switch (destcode)
                    {
                        case (int)LicenseKeyManage.Destinations.Japan:
                            strProductNo = "WV-ASFE9000";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.America:
                            strProductNo = "WV-ASFE9000P";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Europe:
                            strProductNo = "WV-ASFE9000E";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.China:
                            strProductNo = "WV-ASFE9000/CH";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Particular:
                            strProductNo = "WV-ASFE9000R";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Global:
                            strProductNo = "WV-ASFE9000";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        default:
                            basf900 = false;
                            break;
                    }
                    if (basf900 && strModelCode == modelCodeAsfe9000W)
                    {
                        strProductNo = strProductNo + "W";
                    }
                }
                else if (strModelCode == modelCodeAsfe9001 || strModelCode == modelCodeAsfe9001W)
                {
                    switch (destcode)
                    {
                        case (int)LicenseKeyManage.Destinations.Japan:
                            strProductNo = "WV-ASFE9001";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.America:
                            strProductNo = "WV-ASFE9001P";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Europe:
                            strProductNo = "WV-ASFE9001E";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.China:
                            strProductNo = "WV-ASFE9001/CH";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Particular:
                            strProductNo = "WV-ASFE9001R";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Global:
                            strProductNo = "WV-ASFE9001";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        default:
                            basf900 = false;
                            break;
                    }
                    if (basf900 && strModelCode == modelCodeAsfe9001W)
                    {
                        strProductNo = strProductNo + "W";
                    }
                }
                else if (strModelCode == modelCodeAsfe9005 || strModelCode == modelCodeAsfe9005W)
                {
                    switch (destcode)
                    {
                        case (int)LicenseKeyManage.Destinations.Japan:
                            strProductNo = "WV-ASFE9005";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.America:
                            strProductNo = "WV-ASFE9005P";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Europe:
                            strProductNo = "WV-ASFE9005E";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.China:
                            strProductNo = "WV-ASFE9005/CH";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Particular:
                            strProductNo = "WV-ASFE9005R";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Global:
                            strProductNo = "WV-ASFE9005";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        default:
                            basf900 = false;
                            break;
                    }
                    if (basf900 && strModelCode == modelCodeAsfe9005W)
                    {
                        strProductNo = strProductNo + "W";
                    }
                }
                else if (strModelCode == modelCodeAsfe9010 || strModelCode == modelCodeAsfe9010W)
                {
                    switch (destcode)
                    {
                        case (int)LicenseKeyManage.Destinations.Japan:
                            strProductNo = "WV-ASFE9010";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.America:
                            strProductNo = "WV-ASFE9010P";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Europe:
                            strProductNo = "WV-ASFE9010E";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.China:
                            strProductNo = "WV-ASFE9010/CH";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Particular:
                            strProductNo = "WV-ASFE9010R";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Global:
                            strProductNo = "WV-ASFE9010";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        default:
                            basf900 = false;
                            break;
                    }
                    if (basf900 && strModelCode == modelCodeAsfe9010W)
                    {
                        strProductNo = strProductNo + "W";
                    }
                }
                else if (strModelCode == modelCodeAsfe9150 || strModelCode == modelCodeAsfe9150W)
                {
                    switch (destcode)
                    {
                        case (int)LicenseKeyManage.Destinations.Japan:
                            strProductNo = "WV-ASFE9150";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.America:
                            strProductNo = "WV-ASFE9150P";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Europe:
                            strProductNo = "WV-ASFE9150E";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.China:
                            strProductNo = "WV-ASFE9150/CH";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Particular:
                            strProductNo = "WV-ASFE9150R";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        case (int)LicenseKeyManage.Destinations.Global:
                            strProductNo = "WV-ASFE9150";
                            intCategory = (int)LicenseKeyManage.Category.Retail;
                            intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
                            intDestinations = destcode;
                            break;
                        default:
                            basf900 = false;
                            break;
                    }
                    if (basf900 && strModelCode == modelCodeAsfe9150W)
                    {
                        strProductNo = strProductNo + "W";
                    }
                }
                else
                {
                    basf900 = false;
                }
            }
            catch
            {
                basf900 = false;
            }
            return basf900;
        }

        /// <summary>
        /// 登録番号からレジストキー情報取得
        /// </summary>
        /// <param name="strRegistrationNo">登録番号情報</param>
        /// <returns>成功時はtrue、それ以外はfalse</returns>
        public bool GetRegistKeyFromRegistrationNo(string strRegistrationNo, ref string strRegistKey)
        {
            bool bResult = false;
            try
            {
                //登録番号バイト数チェック
                if (strRegistrationNo.Length != 12)
                {
                    return false;
                }
                //登録番号を上と下に分割し、2進数に変換する
                int int1 = Convert.ToInt32(strRegistrationNo.Substring(0, 6), 16);
                int int2 = Convert.ToInt32(strRegistrationNo.Substring(6, 6), 16);
                //指定の桁になるように0で埋める
                string strInt1 = Convert.ToString(int1, 2).PadLeft(24, '0');
                string strInt2 = Convert.ToString(int2, 2).PadLeft(24, '0');
                string tmpStr1 = string.Empty;
                int Int = 0;
                #region　2進数合計24桁から、10進数6桁を取る処理

                //変換前の上3桁 → 変換後はtmpStr1
                for (int i = 0; i < 3; i++)//2進数で変換した数値を、8桁づつ切り取る
                {
                    string tmpStr3 = strInt1.Substring(Int, 8);//8桁抜き出して、tmpStr3に代入する
                    string tmpStr4 = tmpStr3.Substring(7, 1) + tmpStr3.Substring(0, 7);//末尾1桁を先頭に移動
                    int tmpInt1 = 0;
                    int tmpInt2 = 0;
                    string strV2 = tmpStr4.Substring(0, 4);//最初の4桁を抜き出して、strV2に代入
                    string strV3 = tmpStr4.Substring(4, 4);//5桁目~8桁を抜き出し、strV3に代入
                    tmpInt1 = Convert.ToInt32(strV2, 2);//2進数→10進数
                    string tmpAdd1 = Convert.ToString(tmpInt1, 16);//10進数→16進数
                    tmpInt2 = Convert.ToInt32(strV3, 2);//2進数→10進数
                    string tmpAdd2 = Convert.ToString(tmpInt2, 16);//10進数→16進数
                    tmpStr1 = tmpStr1 + tmpAdd1 + tmpAdd2;
                    Int = Int + 8;
                }

                Int = 0;
                string tmpStr2 = string.Empty;
                //変換前の下3桁 → 変換後はtmpStr2
                for (int i = 0; i < 3; i++)//2進数で変換した数値を、8桁づつ切り取る
                {
                    string tmpStr3 = strInt2.Substring(Int, 8);//8桁抜き出して、tmpStr3に代入する
                    string tmpStr4 = tmpStr3.Substring(7, 1) + tmpStr3.Substring(0, 7);//末尾1桁を先頭に移動
                    int tmpInt1 = 0;
                    int tmpInt2 = 0;
                    string strV2 = tmpStr4.Substring(0, 4);//最初の4桁を抜き出して、strV2に代入
                    string strV3 = tmpStr4.Substring(4, 4);//5桁目~8桁を抜き出し、strV3に代入
                    tmpInt1 = Convert.ToInt32(strV2, 2);//2進数→10進数
                    string tmpAdd1 = Convert.ToString(tmpInt1, 16);//10進数→16進数
                    tmpInt2 = Convert.ToInt32(strV3, 2);//2進数→10進数
                    string tmpAdd2 = Convert.ToString(tmpInt2, 16);//10進数→16進数
                    tmpStr2 = tmpStr2 + tmpAdd1 + tmpAdd2;
                    Int = Int + 8;
                }

                #endregion

                #region　キー取り出し処理
                int up = Convert.ToInt32(tmpStr1, 16);
                int down = Convert.ToInt32(tmpStr2, 16);

                string Str1 = Convert.ToString(up, 10).PadLeft(8, '0');//10進数に変換し、指定の桁で0で埋める
                string Str2 = Convert.ToString(down, 10).PadLeft(8, '0');

                string cSum = Str2.Substring(2, 1);
                string cSum1 = Str2.Substring(3, 1);
                string cSum2 = Str2.Substring(4, 1);
                string cSum3 = Str2.Substring(5, 1);
                string cSum4 = Str2.Substring(6, 1);
                string cSum5 = Str2.Substring(7, 1);
                //int型にキャスト
                int num0 = 0;
                int num1 = 0;
                int num2 = 0;
                int num3 = 0;
                int num4 = 0;
                int num5 = 0;
                int addNum = 0; //累積値

                //歯科ックサム確認、不一致→false
                if (Int32.TryParse(cSum, out num0) && Int32.TryParse(cSum1, out num1) &&
                    Int32.TryParse(cSum2, out num2) && Int32.TryParse(cSum3, out num3) && Int32.TryParse(cSum4, out num4) &&
                    Int32.TryParse(cSum5, out num5))
                {
                    addNum = num0 + num1 + num2 + num3 + num4 + num5;
                }
                //累積値が0~54の範囲外の場合、処理中断
                if (addNum < 0 || addNum > 54)
                {
                    return false;
                }
                string calc1 = Str2.Substring(0, 2);
                int num6 = 0;
                int plusNum = 0;

                //キャスト成功時、累積値を足す
                if (int.TryParse(calc1, out num6))
                {
                    plusNum = num6 + addNum;
                }
                //計算値が0~99の範囲外の場合、処理中断
                if (plusNum < 0 || plusNum > 99)
                {
                    return false;
                }
                //加算値を2桁0埋めを行い、8、9桁目に挿入
                string newStrRegistKey = Str1 + plusNum.ToString("00") + Str2.Substring(2, 6);
                //16桁の文字列より抜き出し
                if (newStrRegistKey.Length == 16)
                {
                    strRegistKey = newStrRegistKey.ToUpper();
                    bResult = true;
                }
                else
                {
                    bResult = false;
                }
                #endregion
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// iniファイルにて、モデルコード取得
        /// </summary>
        public void getModelCodeCopy(string dst, string telrara900, string asfe901, string asfe904, string asmf900, string telrara900w, string asfe901w, string asfe904w, string asfe9000, string asfe9001, string asfe9005, string asfe9010, string asfe9150, string asfe9000W, string asfe9001W, string asfe9005W, string asfe9010W, string asfe9150W)
        {
            destCode = dst;
            modelCodeTelrara900 = telrara900;
            modelCodeAsfe901 = asfe901;
            modelCodeAsfe904 = asfe904;
            modelCodeAsmf900 = asmf900;
            modelCodeTelrara900W = telrara900w;
            modelCodeAsfe901W = asfe901w;
            modelCodeAsfe904W = asfe904w;
            modelCodeAsfe9000 = asfe9000;
            modelCodeAsfe9001 = asfe9001;
            modelCodeAsfe9005 = asfe9005;
            modelCodeAsfe9010 = asfe9010;
            modelCodeAsfe9150 = asfe9150;
            modelCodeAsfe9000W = asfe9000W;
            modelCodeAsfe9001W = asfe9001W;
            modelCodeAsfe9005W = asfe9005W;
            modelCodeAsfe9010W = asfe9010W;
            modelCodeAsfe9150W = asfe9150W;
        }
        /// <summary>
        /// Mac取得
        /// </summary>
        /// <returns>成功時true、それ以外はfalse</returns>
        public bool getMACaddressByPc()
        {
            bool bResult = false;

            MACaddressInfo = "";
            NetworkInterface[] networkInterface = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkinterface in networkInterface)
            {
                if (networkinterface.OperationalStatus == OperationalStatus.Up)
                {
                    PhysicalAddress add = networkinterface.GetPhysicalAddress();
                    MACaddressInfo = add.ToString();
                    bResult = true;
                    break;//とりあえずMACをとれたら終わる。
                }
            }

            return bResult;
        }

        /// <summary>
        /// 出力フォルダ取得
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="outputPath">保存ファイルパス</param>
        /// <returns>成功時true、それ以外はfalse</returns>
        public bool getOutputFolder(string key, out string outputPath)
        {
            bool bResult = true;
            outputPath = string.Empty;
            bool chkErr = false;
            bResult = checkDefaultPath(key, out outputPath);
            if (!bResult)
            {
                return bResult;
            }
            bResult = checkRightOrMakeDir(outputPath);
            if (!bResult)
            {
                if (chkErr)
                {
                    bResult = checkDefaultPath(key, out outputPath);
                    if (!bResult)
                    {
                        return bResult;
                    }
                    bResult = checkRightOrMakeDir(outputPath);
                }
            }

            return bResult;
        }

        /// <summary>
        /// パス取得
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="outpath">出力パス</param>
        /// <returns>成功時true、それ以外はfalse</returns>
        private bool checkDefaultPath(string key, out string outpath)
        {
            bool bResult = true;
            outpath = string.Empty;
            outpath = getAppOutDefaultPath();
            if (String.IsNullOrEmpty(outpath))
            {
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// パスが指定フォルダか確認
        /// </summary>
        /// <param name="outputPath">出力パス</param>
        /// <returns>成功時true、それ以外はfalse</returns>
        private bool checkRightOrMakeDir(string outputPath)
        {
            bool bResult = true;
            if (!Directory.Exists(outputPath))
            {
                try
                {
                    Directory.CreateDirectory(outputPath);
                }
                catch
                {
                    outputPath = string.Empty;
                    bResult = false;
                }
            }
            else
            {
                try
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(outputPath);
                    if (!checkFolderRight(dirInfo))
                    {
                        bResult = false;
                    }
                }
                catch
                {
                    outputPath = string.Empty;
                    bResult = false;
                }
            }
            return bResult;
        }

        /// <summary>
        /// フォルダアクセス権限マーク
        /// </summary>
        /// <param name="di"></param>
        /// <returns></returns>
        private bool checkFolderRight(DirectoryInfo di)
        {
            bool bRight = true;
            DirectorySecurity securityInfo = di.GetAccessControl();
            NTAccount account = (NTAccount)securityInfo.GetOwner(typeof(NTAccount));
            AuthorizationRuleCollection rules = securityInfo
                .GetAccessRules(true, true, typeof(NTAccount));

            foreach (FileSystemAccessRule rule in rules)
            {
                if (account.Equals(rule.IdentityReference))
                {
                    if (rule.AccessControlType == AccessControlType.Deny &&
                        (rule.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData)
                    {
                        bRight = false;
                        return bRight;
                    }
                    break;
                }
            }
            return bRight;
        }

        /// <summary>
        /// ユーザーが情報を貯めるパス
        /// </summary>
        /// <returns>パス</returns>
        private string getAppOutDefaultPath()
        {
            string curLostPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            curLostPath = System.IO.Path.Combine(curLostPath, Application.ProductName);
            curLostPath = System.IO.Path.Combine(curLostPath, Properties.Settings.Default.LICENSE_DATA_PATH_NAME);
            return curLostPath;
        }

        /// <summary>
        /// 設定取得
        /// </summary>
        /// <returns></returns>
        private string getSettingCachePath()
        {
            string settingPath = string.Empty;
            if (getOutputFolder(string.Empty, out settingPath))
            {
                settingPath = System.IO.Path.Combine(settingPath, Settings.Default.LICENSE_DATA_FILE_NAME);
            }
            return settingPath;
        }

        /// <summary>
        /// 設定保存
        /// </summary>
        public void saveSetting(List<string> ldata)
        {
            string settingPath = getSettingCachePath();
            if (!string.IsNullOrEmpty(settingPath))
            {
                SaveFile(settingPath, ldata);
            }
        }

        /// <summary>
        /// ファイルに保存(テキストファイル)
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="fileInput">書き込みたい文字列リスト</param>
        /// <returns>成功時0、それ以外はエラーコード</returns>
        public int SaveFile(string filePath, List<string> fileInput)
        {
            int result = 0;
            if (fileInput != null)
            {
                StreamWriter sw = null;
                try
                {
                    using (sw = new StreamWriter(filePath))
                    {
                        foreach (string str in fileInput)
                        {
                            sw.WriteLine(str);
                        }
                    }
                }
                catch (Exception)
                {
                    result = -2;
                }
                finally
                {
                    if (sw != null)
                    {
                        sw.Close();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 設定読み込み
        /// </summary>
        /// <returns>成功時ライセンスキーリスト、それ以外はnull</returns>
        public List<string> readSetting()
        {
            List<string> ldata = null;
            string settingPath = getSettingCachePath();
            if (!string.IsNullOrEmpty(settingPath))
            {
                ReadFile(settingPath, out ldata);
            }
            return ldata;
        }

        /// <summary>
        /// ファイルを読み込み(テキストファイル)
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="fileOutput">output</param>
        /// <returns>成功時0、それ以外はエラーコード</returns>
        public int ReadFile(string filePath, out List<string> fileOutput)
        {
            int result = 0;
            fileOutput = new List<string>();

            if (File.Exists(filePath))
            {
                string str = Path.GetFileName(filePath);
                if (str.Equals(Properties.Settings.Default.LICENSE_DATA_FILE_NAME, StringComparison.InvariantCultureIgnoreCase))
                {
                    StreamReader sr = null;
                    try
                    {
                        string line;
                        using (sr = new StreamReader(filePath))
                        {
                            while (true)
                            {
                                //ファイルから一行読み込む
                                line = sr.ReadLine();

                                if (string.IsNullOrEmpty(line))
                                {
                                    //読み込んだ結果がnullまたは空ならループを抜ける
                                    break;
                                }
                                fileOutput.Add(line);
                            }
                        }

                    }
                    catch (Exception)
                    {
                        result = -1;
                    }
                    finally
                    {
                        if (sr != null)
                        {
                            sr.Close();
                        }
                    }
                }
                else
                {
                    result = -2;
                }
            }
            else
            {
                result = -2;
            }
            return result;
        }
        #endregion
    }

}
