/*
 * Holds one row of MAC address list data: a long sequence value, a MAC address and an IP address,
 * each in a read-only dependency property. The constructor takes the MAC and IP strings. The
 * setters are private, so only code inside the class can assign these values.
 */
using System.Windows;

namespace CydeRio.MapView
{
    /// <summary>
    /// MACアドレス登録情報ダイアログのデータグリッドビューの項目クラスです。
    /// </summary>
    class MappingItemMacList : DependencyObject
    {
        // データベースのSEQ値
        private static readonly DependencyPropertyKey SeqPropertyKey = DependencyProperty.RegisterReadOnly("seq", typeof(long), typeof(MappingItemMacList), new PropertyMetadata());
        
        // MACアドレス
        private static readonly DependencyPropertyKey MacPropertyKey = DependencyProperty.RegisterReadOnly("mac", typeof(string), typeof(MappingItemMacList), new PropertyMetadata());

        // IPアドレス
        private static readonly DependencyPropertyKey IpaPropertyKey = DependencyProperty.RegisterReadOnly("ipa", typeof(string), typeof(MappingItemMacList), new PropertyMetadata());

        /// <summary>
        /// データベースSEQのプロパティ
        /// </summary>
        public long Seq
        {
            // Until a value is set, reads return 0, the default WPF supplies for a long-typed
            // property registered without one.
            get { return (long)GetValue(SeqPropertyKey.DependencyProperty); }
            private set { SetValue(SeqPropertyKey, value); }
        }

        /// <summary>
        /// MACアドレスのプロパティ
        /// </summary>
        public string MacAddress
        {
            get { return (string)GetValue(MacPropertyKey.DependencyProperty); }
            private set { SetValue(MacPropertyKey, value); }
        }

        /// <summary>
        /// IPアドレスのプロパティ
        /// </summary>
        public string Ipa
        {
            get { return (string)GetValue(IpaPropertyKey.DependencyProperty); }
            private set { SetValue(IpaPropertyKey, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mac">MACアドレス</param>
        /// <param name="ipa">IPアドレス</param>
        public MappingItemMacList(string mac, string ipa)
        {
            // The constructor takes the MAC address before the IP address, so callers must pass
            // them in that order. Both strings are stored unchanged.
            MacAddress = mac;
            Ipa = ipa;
        }
    }
}
