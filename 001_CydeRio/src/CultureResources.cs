/*
 * Keeps a fixed list of three supported cultures and switches the language of the generated
 * resource class while the app runs. ChangeCulture first sets the static Culture of
 * CydeRio.Properties.Resources. It then refreshes the ObjectDataProvider stored under the
 * application resource key "Resources", so bindings that go through it pick up strings for the new
 * culture. The provider is looked up once and kept in a static field.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CydeRio
{
    /// <summary>
    /// 言語リソースのインスタンスプロバイダ (ViewModellocator.csと（ほぼ）同様)
    /// </summary>
    internal class CultureResources {
        /// <summary>
        /// サポートする言語リソース
        /// </summary>
        private static readonly List<CultureInfo> cultures;

        /// <summary>
        /// ObjectDataProvider
        /// </summary>
        private static ObjectDataProvider provider;

        /// <summary>
        /// cctor
        /// </summary>
        static CultureResources()
        {
            // サポートする言語の初期化
            cultures = new List<CultureInfo>();
            // The order added here is the order that Cultures hands out. The list is built once,
            // in the static constructor.
            cultures.Add(CultureInfo.GetCultureInfo("en-US"));
            cultures.Add(CultureInfo.GetCultureInfo("ja-JP"));
            cultures.Add(CultureInfo.GetCultureInfo("zh-CN"));
        }

        /// <summary>
        /// サポートする言語リソースを返します
        /// </summary>
        public static IList<CultureInfo> Cultures
        {
            // Returns the list itself rather than a copy, so whatever a caller changes through it
            // is seen by every later reader.
            get { return cultures; }
        }

        /// <summary>
        /// 言語リソースのインスタンスを返します
        /// </summary>
        public CydeRio.Properties.Resources GetResourceInstance()
        {
            return new CydeRio.Properties.Resources();
        }

        /// <summary>
        /// 言語リソースのObjectDataProvider
        /// </summary>
        public static ObjectDataProvider ResourceProvider
        {
            get
            {
                // The lookup is cached after the first success. While there is no running
                // Application, it returns null and tries again on the next call, so ChangeCulture
                // needs a running Application that defines "Resources".
                if (provider == null && Application.Current != null)
                {
                    provider = (ObjectDataProvider)Application.Current.FindResource("Resources");
                }
                return provider;
            }
        }

        /// <summary>
        /// アプリケーションのCultureを変更し、言語リソースのObjectDataProviderをリフレッシュします。
        /// </summary>
        /// <param name="culture">アプリケーションのCulture</param>
        public static void ChangeCulture(CultureInfo culture)
        {
            // culture設定
            CydeRio.Properties.Resources.Culture = culture;

            // ObjectDataProviderをリフレッシュ
            ResourceProvider.Refresh();
        }
    }
}
