/*
 * Switches the culture of the generated resource strings. ChangeCulture sets Resources.Culture,
 * then refreshes the ObjectDataProvider found under the application resource key "Resources", so
 * bindings through that provider re-read their strings.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using TELRARA900VersionUp.Properties;

namespace TELRARA900VersionUp
{
    internal class CultureResources
    {
        private static readonly List<CultureInfo> cultures;
        private static ObjectDataProvider provider;

        static CultureResources()
        {
            cultures = new List<CultureInfo>();
            cultures.Add(CultureInfo.GetCultureInfo("en-US"));
        }

        public static IList<CultureInfo> Cultures
        {
            get { return cultures; }
        }

        public Resources GetResourceInstance()
        {
            return new Resources();
        }

        public static ObjectDataProvider ResourceProvider
        {
            get
            {
                // The provider is found once and then cached. It stays null while no Application
                // exists, and ChangeCulture calls Refresh on it, so that call needs a running
                // application that defines the resource.
                if (provider == null && Application.Current != null)
                    provider = (ObjectDataProvider)Application.Current.FindResource("Resources");
                return provider;
            }
        }

        public static void ChangeCulture(CultureInfo culture)
        {
            Resources.Culture = culture;
            ResourceProvider.Refresh();
        }
    }
}
