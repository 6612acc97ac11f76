using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace TELRARA900UtilityTool.Utility
{
    /// <summary>
    /// 登録キー情報メインクラス構造体
    /// </summary>
    public struct RegistKeyInfoMain
    {
        /// <summary>登録キー</summary>
        public string       RegistKey;
        /// <summary>申込書No</summary>
        public string       RegistrationNo;
        /// <summary>製品No（固有No）</summary>
        public string       ProductNo;
        /// <summary>カテゴリ</summary>
        public int          Category;
        /// <summary>ソフトカテゴリ</summary>
        public int          SoftCategory;
        /// <summary>移的先</summary>
        public int          Destinations;
        /// <summary>登録日</summary>
        public DateTime     RegistrationDate;
        /// <summary>登録状態（0：未登録、1：登録）</summary>
        public int          RegistrationExistence;
    };

    /// <summary>
    /// 登録キー情報オプションクラス構造体
    /// </summary>
    public struct RegistKeyInfoOption
    {
        /// <summary>登録キー</summary>
        public string       RegistKey;
        /// <summary>申込書No</summary>
        public string       RegistrationNo;
        /// <summary>製品No（固有No）</summary>
        public string       ProductNo;
        /// <summary>カテゴリ</summary>
        public int          Category;
        /// <summary>Function</summary>
        public int          Function;
        /// <summary>登録日</summary>
        public DateTime     RegistrationDate;
        /// <summary>登録状態（0：未登録、1：登録）</summary>
        public int          RegistrationExistence;
    };

    /// <summary>
    /// インストール情報クラス構造体
    /// </summary>
    public struct InstallationInfo
    {
        /// <summary>暗号化されたバージョン情報</summary>
        public string       EncryptedVersion;
        /// <summary>製品カテゴリ</summary>
        public string       ProductCategory;
        /// <summary>型番</summary>
        public string       ModelCode;
        /// <summary>移的先コード</summary>
        public int          DestinationsCode;
    };

    /// <summary>
    /// 登録キー情報一覧表用構造体
    /// </summary>
    public struct RegistKeyListInfo
    {
        /// <summary>登録キー</summary>
        public string       RegistKey;
        /// <summary>製品No（固有No）</summary>
        public string       ProductNo;
        /// <summary>カテゴリ</summary>
        public string       Category;
        /// <summary>状態</summary>
        public string       State;
        /// <summary>登録状態（0：未登録、1：登録）</summary>
        public int          RegistrationExistence;
        /// <summary>登録日</summary>
        public DateTime     RegistrationDate;
    };
}
