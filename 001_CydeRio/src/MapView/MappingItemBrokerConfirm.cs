/*
 * Holds the two strings that a broker confirmation dialog shows: the current value and the newly
 * entered one. Each is a read-only dependency property so a view can bind to it. Both are set
 * once, in the constructor, through private setters that write via the property keys.
 */
using System.Windows;

namespace CydeRio.MapView
{
    /// <summary>
    /// ブローカ確認ダイアログに使用するクラスです。
    /// </summary>
    class MappingItemBrokerConfirm : DependencyObject
    {
        /// <summary>
        /// 現在設定値を保持する
        /// </summary>
        private static readonly DependencyPropertyKey CurrentIpPropertyKey = DependencyProperty.RegisterReadOnly("CurrentIp", typeof(string), typeof(MappingItemBrokerConfirm), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 入力設定値を保持する
        /// </summary>
        private static readonly DependencyPropertyKey InputIpPropertyKey = DependencyProperty.RegisterReadOnly("InputIp", typeof(string), typeof(MappingItemBrokerConfirm), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 現在設定値
        /// </summary>
        public string CurrentIp
        {
            // Reads go through the key's public DependencyProperty. Only code holding the private
            // key can write.
            get { return (string)GetValue(CurrentIpPropertyKey.DependencyProperty); }
            private set { SetValue(CurrentIpPropertyKey, value); }
        }

        /// <summary>
        /// 入力設定値
        /// </summary>
        public string InputIp
        {
            get { return (string)GetValue(InputIpPropertyKey.DependencyProperty); }
            private set { SetValue(InputIpPropertyKey, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cdata">現在設定値</param>
        /// <param name="idata">入力設定値</param>
        public MappingItemBrokerConfirm(string cdata, string idata)
        {
            // Both values are stored as given, null included, with no format check.
            CurrentIp = cdata;
            InputIp = idata;
        }
    }
}
