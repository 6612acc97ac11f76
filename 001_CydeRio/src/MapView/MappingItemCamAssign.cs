/*
 * Carries one row of camera-assignment data (number, IP address, MAC address and GUID) as
 * read-only dependency properties that a bound view can show. The constructor is the only writer:
 * it turns the numeric number into padded text and stores the three strings unchanged.
 */
using System.Windows;

namespace CydeRio.MapView
{
    /// <summary>
    /// Deriving from DependencyObject ties each instance to the thread that creates it, so rows
    /// should be built on the UI thread that will bind to them.
    /// </summary>
    class MappingItemCamAssign : DependencyObject
    {
        private static readonly DependencyPropertyKey CamNoPropertyKey = DependencyProperty.RegisterReadOnly("CamNo", typeof(string), typeof(MappingItemCamAssign), new PropertyMetadata()); // メタデータ(既定値等)
        
        private static readonly DependencyPropertyKey CamIPAPropertyKey = DependencyProperty.RegisterReadOnly("CamIPA", typeof(string), typeof(MappingItemCamAssign), new PropertyMetadata()); // メタデータ(既定値等)

        private static readonly DependencyPropertyKey CamMACPropertyKey = DependencyProperty.RegisterReadOnly("CamMAC", typeof(string), typeof(MappingItemCamAssign), new PropertyMetadata()); // メタデータ(既定値等)
        
        private static readonly DependencyPropertyKey CamGUIDPropertyKey = DependencyProperty.RegisterReadOnly("CamGUID", typeof(string), typeof(MappingItemCamAssign), new PropertyMetadata()); // メタデータ(既定値等)
        
        public string CamNo
        {
            get { return (string)GetValue(CamNoPropertyKey.DependencyProperty); }
            private set { SetValue(CamNoPropertyKey, value); }
        }

        public string CamIPA
        {
            get { return (string)GetValue(CamIPAPropertyKey.DependencyProperty); }
            private set { SetValue(CamIPAPropertyKey, value); }
        }

        public string CamMAC
        {
            get { return (string)GetValue(CamMACPropertyKey.DependencyProperty); }
            private set { SetValue(CamMACPropertyKey, value); }
        }

        public string CamGUID
        {
            get { return (string)GetValue(CamGUIDPropertyKey.DependencyProperty);}
            private set { SetValue(CamGUIDPropertyKey, value); }
        }

        public MappingItemCamAssign(short no, string ipa, string mac, string guid)
        {
            // D3 pads to at least three digits: 7 becomes "007", 123 stays "123", 1234 stays
            // "1234", and -5 becomes "-005".
            CamNo = string.Format("{0:D3}", no);
            CamIPA = ipa;
            CamMAC = mac;
            CamGUID = guid;
        }
    }
}
