/*
 * Represents one monitoring terminal row for a settings grid: terminal number, type, IP address,
 * listening port, MAC address and remarks. The number is kept as a long and the rest as strings,
 * each in a read-only dependency property. The constructor assigns all six once, and nothing else
 * in the class can change them. Property names start in lower case, so bindings must use termNo,
 * termIpa and the others exactly as written.
 */
using System.Windows;

namespace CydeRio.MapView
{
    /// <summary>
    /// 監視端末設定ダイアログのデータグリッドビューの項目クラスです。
    /// </summary>
    class MappingItemTerminalInfo : DependencyObject
    {
        // 監視端末番号
        private static readonly DependencyPropertyKey termNoPropertyKey = DependencyProperty.RegisterReadOnly("termNo", typeof(long), typeof(MappingItemTerminalInfo), new PropertyMetadata()); // メタデータ(既定値等)

        // 端末種別
        private static readonly DependencyPropertyKey termTypePropertyKey = DependencyProperty.RegisterReadOnly("termType", typeof(string), typeof(MappingItemTerminalInfo), new PropertyMetadata()); // メタデータ(既定値等)

        // 端末IPアドレス
        private static readonly DependencyPropertyKey termIpaPropertyKey = DependencyProperty.RegisterReadOnly("termIpa", typeof(string), typeof(MappingItemTerminalInfo), new PropertyMetadata()); // メタデータ(既定値等)

        // 待ち受けポート
        private static readonly DependencyPropertyKey termPortPropertyKey = DependencyProperty.RegisterReadOnly("termPort", typeof(string), typeof(MappingItemTerminalInfo), new PropertyMetadata()); // メタデータ(既定値等)

        // MACアドレス
        private static readonly DependencyPropertyKey termMacPropertyKey = DependencyProperty.RegisterReadOnly("termMac", typeof(string), typeof(MappingItemTerminalInfo), new PropertyMetadata()); // メタデータ(既定値等)

        // 備考欄
        private static readonly DependencyPropertyKey termRemarksPropertyKey = DependencyProperty.RegisterReadOnly("termRemarks", typeof(string), typeof(MappingItemTerminalInfo), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 監視端末番号のプロパティ
        /// </summary>
        public long termNo
        {
            // Because this column is a long, comparing values orders them numerically, so terminal
            // 10 follows 9, unlike the string-typed columns.
            get { return (long)GetValue(termNoPropertyKey.DependencyProperty); }
            private set { SetValue(termNoPropertyKey, value); }
        }

        /// <summary>
        /// 端末種別のプロパティ
        /// </summary>
        public string termType
        {
            // The terminal type is stored as the caller's text, with no mapping from codes to
            // labels.
            get { return (string)GetValue(termTypePropertyKey.DependencyProperty); }
            private set { SetValue(termTypePropertyKey, value); }
        }

        /// <summary>
        /// 端末IPアドレスのプロパティ
        /// </summary>
        public string termIpa
        {
            get { return (string)GetValue(termIpaPropertyKey.DependencyProperty); }
            private set { SetValue(termIpaPropertyKey, value); }
        }

        /// <summary>
        /// 待ち受けポートのプロパティ
        /// </summary>
        public string termPort
        {
            // The port is text, so a number such as 8080 must be formatted by the caller. No range
            // check applies here.
            get { return (string)GetValue(termPortPropertyKey.DependencyProperty); }
            private set { SetValue(termPortPropertyKey, value); }
        }

        /// <summary>
        /// MACアドレスのプロパティ
        /// </summary>
        public string termMac
        {
            get { return (string)GetValue(termMacPropertyKey.DependencyProperty); }
            private set { SetValue(termMacPropertyKey, value); }
        }

        /// <summary>
        /// 備考欄のプロパティ
        /// </summary>
        public string termRemarks
        {
            // Remarks may be empty or null. The value is stored exactly as passed.
            get { return (string)GetValue(termRemarksPropertyKey.DependencyProperty); }
            private set { SetValue(termRemarksPropertyKey, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="no">監視端末番号</param>
        /// <param name="type">端末種別</param>
        /// <param name="ipa">端末IPアドレス</param>
        /// <param name="port">待ち受けポート</param>
        /// <param name="mac">MACアドレス</param>
        /// <param name="remarks">備考欄</param>
        public MappingItemTerminalInfo(long no, string type, string ipa, string port, string mac, string remarks)
        {
            // The order of these assignments does not matter, because each setter writes only its
            // own property and none reads another.
            termNo = no;
            termType = type;
            termIpa = ipa;
            termPort = port;
            termMac = mac;
            termRemarks = remarks;
        }
    }
}
