/*
 * Represents one row of a camera-selection list: IP address, MAC address and GUID, each a
 * read-only string dependency property. Values come only from the constructor, so a row is fixed
 * once built, and changed data needs a new instance. Unlike the assignment and setting rows, it
 * carries no camera number.
 */
using System.Windows;

namespace CydeRio.MapView
{
    /// <summary>
    /// カメラ割当設定ダイアログのデータグリッドビューの項目クラスです。
    /// </summary>
    class MappingItemCamSelect : DependencyObject
    {
        /// <summary>
        /// IPアドレスを保持する
        /// </summary>
        private static readonly DependencyPropertyKey CamIPAPropertyKey = DependencyProperty.RegisterReadOnly("CamIPA", typeof(string), typeof(MappingItemCamSelect), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// MACアドレスを保持する
        /// </summary>
        private static readonly DependencyPropertyKey CamMACPropertyKey = DependencyProperty.RegisterReadOnly("CamMAC", typeof(string), typeof(MappingItemCamSelect), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// GUIDを保持する
        /// </summary>
        private static readonly DependencyPropertyKey CamGUIDPropertyKey = DependencyProperty.RegisterReadOnly("CamGUID", typeof(string), typeof(MappingItemCamSelect), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// IPアドレスのプロパティ
        /// </summary>
        public string CamIPA
        {
            // The getter casts the stored object back to string. The property was registered as
            // string, so only strings or null are stored.
            get { return (string)GetValue(CamIPAPropertyKey.DependencyProperty); }
            private set { SetValue(CamIPAPropertyKey, value); }
        }

        /// <summary>
        /// MACアドレスのプロパティ
        /// </summary>
        public string CamMAC
        {
            get { return (string)GetValue(CamMACPropertyKey.DependencyProperty); }
            private set { SetValue(CamMACPropertyKey, value); }
        }

        /// <summary>
        /// GUIDのプロパティ
        /// </summary>
        public string CamGUID
        {
            get { return (string)GetValue(CamGUIDPropertyKey.DependencyProperty); }
            private set { SetValue(CamGUIDPropertyKey, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ipa">IPアドレス</param>
        /// <param name="mac">MACアドレス</param>
        /// <param name="guid">GUID</param>
        public MappingItemCamSelect(string ipa, string mac, string guid)
        {      
            // All three arguments are stored unchanged, with no check for null, empty text or
            // format.
            CamIPA = ipa;
            CamMAC = mac;
            CamGUID = guid;
        }
    }
}
