/*
 * Holds one camera row of a bound ListView as read-only dependency properties that the constructor
 * fills once. The constructor zero-pads the camera ID to five digits and copies the address and
 * receive time. It then passes the first four entries of termData through CamCountFormat into
 * Term01 to Term04. Any exception along the way is caught and logged, so a bad row still yields an
 * object, with the properties not yet reached left at their null default.
 */
using System;
using System.Windows;
using TELRARA900UtilityTool.Utility;


namespace TELRARA900UtilityTool.Mapping
{
    /// <summary>
    /// ListView united with CamRcvViewItem.
    /// </summary>
    class camRcvMappingItem : DependencyObject
    {
        public const short DEF_TERM_NUM = 4;
        public const short DEF_TERM_MAX = 24;

        public const short DEF_TERM_COLUM = 4;  // 1ライン当りの数
        public const string DEF_CAMERA_ID = "Camera ID";
        public const string DEF_CAMERA_IPA = "IP Address";
        public const string DEF_LAST_RCVTM = "Last Receive datetime";


        // Declare the Camera ListViewItem
        public string CamId
        {
            get { return (string)GetValue(CamIdPropertyKey.DependencyProperty); }
            private set { SetValue(CamIdPropertyKey, value); }
        }
        /// <summary>
        /// Each property is registered read-only with a private key, so only this class's private
        /// setters can write the value while bindings can still read it.
        /// </summary>
        static readonly DependencyPropertyKey CamIdPropertyKey =
        DependencyProperty.RegisterReadOnly("CamId", typeof(string), typeof(camRcvMappingItem),
        new PropertyMetadata());

        public string CamIpa
        {
            get { return (string)GetValue(CamIpaPropertyKey.DependencyProperty); }
            private set { SetValue(CamIpaPropertyKey, value); }
        }
        static readonly DependencyPropertyKey CamIpaPropertyKey =
            DependencyProperty.RegisterReadOnly("CamIpa", typeof(string), typeof(camRcvMappingItem),
                new PropertyMetadata());

        public string RcvDate
        {
            get { return (string)GetValue(RcvDatePropertyKey.DependencyProperty); }
            private set { SetValue(RcvDatePropertyKey, value); }
        }
        static readonly DependencyPropertyKey RcvDatePropertyKey =
            DependencyProperty.RegisterReadOnly("RcvDate", typeof(string), typeof(camRcvMappingItem),
               new PropertyMetadata());

        public string Separate
        {
            get { return (string)GetValue(SeparatePropertyKey.DependencyProperty); }
            private set { SetValue(SeparatePropertyKey, value); }
        }
        static readonly DependencyPropertyKey SeparatePropertyKey =
            DependencyProperty.RegisterReadOnly("Separate", typeof(string), typeof(camRcvMappingItem),
               new PropertyMetadata());

        public string Term01
        {
            get { return (string)GetValue(Term01PropertyKey.DependencyProperty); }
            private set { SetValue(Term01PropertyKey, value); }
        }
        static readonly DependencyPropertyKey Term01PropertyKey =
            DependencyProperty.RegisterReadOnly("Term01", typeof(string), typeof(camRcvMappingItem),
               new PropertyMetadata());

        public string Term02
        {
            get { return (string)GetValue(Term02PropertyKey.DependencyProperty); }
            private set { SetValue(Term02PropertyKey, value); }
        }
        static readonly DependencyPropertyKey Term02PropertyKey =
            DependencyProperty.RegisterReadOnly("Term02", typeof(string), typeof(camRcvMappingItem),
               new PropertyMetadata());

        public string Term03
        {
            get { return (string)GetValue(Term03PropertyKey.DependencyProperty); }
            private set { SetValue(Term03PropertyKey, value); }
        }
        static readonly DependencyPropertyKey Term03PropertyKey =
            DependencyProperty.RegisterReadOnly("Term03", typeof(string), typeof(camRcvMappingItem),
               new PropertyMetadata());

        public string Term04
        {
            get { return (string)GetValue(Term04PropertyKey.DependencyProperty); }
            private set { SetValue(Term04PropertyKey, value); }
        }
        static readonly DependencyPropertyKey Term04PropertyKey =
            DependencyProperty.RegisterReadOnly("Term04", typeof(string), typeof(camRcvMappingItem),
               new PropertyMetadata());

        /// <summary>
        /// Term05 is registered like the others, but the constructor never assigns it, so it keeps
        /// its null default.
        /// </summary>
        public string Term05
        {
            get { return (string)GetValue(Term05PropertyKey.DependencyProperty); }
            private set { SetValue(Term05PropertyKey, value); }
        }
        static readonly DependencyPropertyKey Term05PropertyKey =
            DependencyProperty.RegisterReadOnly("Term05", typeof(string), typeof(camRcvMappingItem),
               new PropertyMetadata());


        /// <summary>
        /// カウント値の整形
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        string CamCountFormat(string data)
        {
            // Returns the input unchanged, so each term value reaches its Term property exactly as
            // passed in.
            string dataVal = data;

            return (dataVal);
        }


        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="camId"></param>
        /// <param name="camIpa"></param>
        /// <param name="rcvDate"></param>
        /// <param name="termData"></param>
        public camRcvMappingItem(string camId, string camIpa, string rcvDate, string[] termData)
        {
            try
            {
                // Convert.ToInt32 turns a null camId into 0 and throws on text that is not a whole
                // number or does not fit in Int32. Such a throw skips every assignment below.
                Int32 tmpCamId = Convert.ToInt32(camId);

                // D5 pads to at least five digits: "42" becomes "00042", "123456" stays "123456",
                // and "-7" becomes "-00007".
                CamId = string.Format("{0:D5}", tmpCamId);  // Format:5桁,Zero埋め
                CamIpa = camIpa;
                RcvDate = rcvDate;
                // Separate gets an empty string rather than the null default.
                Separate = string.Empty;

                // 現状4つのみ
                Term01 = CamCountFormat(termData[0]);
                // termData must hold at least four entries. With fewer, or with a null array, the
                // exception is caught below after the earlier properties are already set, and any
                // entries past the fourth are ignored.
                Term02 = CamCountFormat(termData[1]);
                Term03 = CamCountFormat(termData[2]);
                Term04 = CamCountFormat(termData[3]);
            }
            catch (Exception ex)
            {
                // The message is logged and the exception swallowed, so the caller receives the
                // object with no sign that it is incomplete.
                LogWrite.Instance.LogWriteData(" -Mapping: " + ex.Message);
            }
        }
    }
}
