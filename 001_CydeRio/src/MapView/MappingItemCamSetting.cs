/*
 * Builds one read-only row of camera registration data for a grid: a three-digit camera number
 * plus IP address, MAC address and GUID strings. Each value sits in a read-only dependency
 * property whose key stays private, so outside code can read and bind to it but cannot write it.
 * The constructor sets all four once and converts the numeric number to text on the way in.
 */
using System.Windows;

namespace CydeRio.MapView
{
    /// <summary>
    /// カメラ登録情報設定ダイアログのデータグリッドビューの項目クラスです。
    /// </summary>
    class MappingItemCamSetting : DependencyObject
    {
        // カメラ連番を保持する
        private static readonly DependencyPropertyKey CamNoPropertyKey = DependencyProperty.RegisterReadOnly("CamNo", typeof(string), typeof(MappingItemCamSetting), new PropertyMetadata()); // メタデータ(既定値等)
        // IPアドレスを保持する
        private static readonly DependencyPropertyKey CamIPAPropertyKey = DependencyProperty.RegisterReadOnly("CamIPA", typeof(string), typeof(MappingItemCamSetting), new PropertyMetadata()); // メタデータ(既定値等)
        // MACアドレスを保持する
        private static readonly DependencyPropertyKey CamMACPropertyKey = DependencyProperty.RegisterReadOnly("CamMAC", typeof(string), typeof(MappingItemCamSetting), new PropertyMetadata()); // メタデータ(既定値等)
        // GUIDを保持する
        private static readonly DependencyPropertyKey CamGUIDPropertyKey = DependencyProperty.RegisterReadOnly("CamGUID", typeof(string), typeof(MappingItemCamSetting), new PropertyMetadata()); // メタデータ(既定値等)
        
        /// <summary>
        /// カメラ連番のプロパティ
        /// </summary>
        public string CamNo
        {
            // Readers get the text made in the constructor, for example "042" for 42, not the
            // original short.
            get { return (string)GetValue(CamNoPropertyKey.DependencyProperty); }
            private set { SetValue(CamNoPropertyKey, value); }
        }

        /// <summary>
        /// IPアドレスのプロパティ
        /// </summary>
        public string CamIPA
        {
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
            get { return (string)GetValue(CamGUIDPropertyKey.DependencyProperty);}
            private set { SetValue(CamGUIDPropertyKey, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="no">カメラ連番</param>
        /// <param name="ipa">IPアドレス</param>
        /// <param name="mac">MACアドレス</param>
        /// <param name="guid">GUID</param>
        // カメラ番号，IPアドレス，MACアドレス，GUIDを指定して生成する
        public MappingItemCamSetting(short no, string ipa, string mac, string guid)
        {
            // If the grid sorts this column as text, the padding keeps 0 to 999 in numeric order
            // ("009" before "010"). From 1000 up the value has four digits and no longer lines up
            // with the padded ones.
            CamNo = string.Format("{0:D3}", no);
            CamIPA = ipa;
            CamMAC = mac;
            CamGUID = guid;
        }
    }
}
