/*
 * Holds a generic three-column grid row for system settings: two key strings and a value string.
 * Each is kept in a read-only dependency property that the constructor sets once.
 */
using System.Windows;

namespace CydeRio.MapView
{
    /// <summary>
    /// DataGridに表示するデータのクラスです。
    /// </summary>
    class MappingItemSystemSetting : DependencyObject
    {
        /// <summary>
        /// カラム1データを保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey Key1PropertyKey = DependencyProperty.RegisterReadOnly("key1", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// カラム2データを保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey Key2PropertyKey = DependencyProperty.RegisterReadOnly("key2", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// カラム3データを保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey ValuePropertyKey = DependencyProperty.RegisterReadOnly("value", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// カラム1データのプロパティ
        /// </summary>
        public string Key1
        {
            // Key1 and Key2 together name a setting, and Value holds its text. None of the three
            // is parsed here.
            get { return (string)GetValue(Key1PropertyKey.DependencyProperty); }
            private set { SetValue(Key1PropertyKey, value); }
        }

        /// <summary>
        /// カラム2データのプロパティ
        /// </summary>
        public string Key2
        {
            get { return (string)GetValue(Key2PropertyKey.DependencyProperty); }
            private set { SetValue(Key2PropertyKey, value); }
        }

        /// <summary>
        /// カラム3データのプロパティ
        /// </summary>
        public string Value
        {
            // Here Value is the property name. Inside the setter, value is the C# keyword for the
            // incoming argument, so the SetValue call stores the argument, not a read of this
            // property.
            get { return (string)GetValue(ValuePropertyKey.DependencyProperty); }
            private set { SetValue(ValuePropertyKey, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="key1">システム設定項目</param>
        /// <param name="key2">システム設定項目</param>
        /// <param name="value">システム設定値</param>
        public MappingItemSystemSetting(string key1, string key2, string value)
        {
            // All three strings are stored unchanged, so null stays null and any formatting must
            // happen before the call.
            Key1 = key1;
            Key2 = key2;
            Value = value;
        }
    }
}
