/*
 * Keeps the list of supported UI cultures and switches the culture that the Properties.Resources
 * strings are read in. ChangeCulture sets the new culture on the resource class and then refreshes
 * the ObjectDataProvider found under the "Resources" key in the application's resources. Every
 * binding through that provider then reads its strings again in the new language.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace TELRARA900UtilityTool
{
    // リソース文字列の操作用クラス
    internal class CultureResources
    {
        // サポートリソース
        static readonly List<CultureInfo> cultures; 

        static CultureResources()
        {
            // サポートする言語を定義
            cultures = new List<CultureInfo>();
            cultures.Add(CultureInfo.GetCultureInfo("en-US"));
            cultures.Add(CultureInfo.GetCultureInfo("ja-JP"));
            cultures.Add(CultureInfo.GetCultureInfo("zh-CN"));
        }

        // サポートカルチャ
        public static IList<CultureInfo> Cultures
        {
            get { return cultures; }
        }

        // リソースファイルから取得するインスタンス
        public Properties.Resources GetResourceInstance()
        {
            return new Properties.Resources();
        }

        /// <summary>
        /// Cached once found. While Application.Current is null the getter returns null and tries
        /// the lookup again on the next call.
        /// </summary>
        static ObjectDataProvider _provider;

        public static ObjectDataProvider ResourceProvider
        {
            get
            {
                // ObjectDataProviderオブジェクトを取得
                if ((_provider == null) && (Application.Current != null))
                    _provider = (ObjectDataProvider)Application.Current.FindResource("Resources");
                return _provider;
            }
        }

        // カルチャの変更
        public static void ChangeCulture(CultureInfo culture)
        {
            // The culture must be set before the refresh, since the refresh makes bindings read
            // the strings again under whatever culture is set at that moment.
            TELRARA900UtilityTool.Properties.Resources.Culture = culture;

            // データバインディングを更新
            ResourceProvider.Refresh();
        }
    }
}
