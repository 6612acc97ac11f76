/*
 * Turns one alarm notification destination record into display text for a grid row. The
 * constructor keeps the destination ID as a long and stores host and port as given. It maps three
 * coded fields (kind, method and alarm destination) to localized strings from the resource class,
 * and falls back to the raw code when a value has no mapping. The lookups read resources once, at
 * construction, so rows built before a culture change keep their old text until they are rebuilt.
 */
using System.Windows;

namespace CydeRio.MapView
{
    /// <summary>
    /// アラーム通知先情報ダイアログのデータグリッドビューの項目クラスです。
    /// </summary>
    class MappingItemNotificationDst : DependencyObject
    {
        /// <summary>
        /// 宛先IDを保持する
        /// </summary>
        private static readonly DependencyPropertyKey DestinationIdPropertyKey = DependencyProperty.RegisterReadOnly("DestinationId", typeof(long), typeof(MappingItemNotificationDst), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 通知先種別を保持する
        /// </summary>
        private static readonly DependencyPropertyKey NoticeKindPropertyKey = DependencyProperty.RegisterReadOnly("NoticeKind", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 通知方法を保持する
        /// </summary>
        private static readonly DependencyPropertyKey MethodIdPropertyKey = DependencyProperty.RegisterReadOnly("MethodId", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata()); // メタデータ(既定値等)
        
        /// <summary>
        /// ホストを保持する
        /// </summary>
        private static readonly DependencyPropertyKey HostPropertyKey = DependencyProperty.RegisterReadOnly("Host", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// ポートを保持する
        /// </summary>
        private static readonly DependencyPropertyKey PortPropertyKey = DependencyProperty.RegisterReadOnly("Port", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// アラーム通知先を保持する
        /// </summary>
        private static readonly DependencyPropertyKey NoticeDestPropertyKey = DependencyProperty.RegisterReadOnly("NoticeDest", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 宛先IDのプロパティ
        /// </summary>
        public long DestinationId
        {
            get { return (long)GetValue(DestinationIdPropertyKey.DependencyProperty); }
            private set { SetValue(DestinationIdPropertyKey, value); }
        }

        /// <summary>
        /// 通知先種別のプロパティ
        /// </summary>
        public string NoticeKind
        {
            get { return (string)GetValue(NoticeKindPropertyKey.DependencyProperty); }
            private set { SetValue(NoticeKindPropertyKey, value); }
        }

        /// <summary>
        /// 通知方法のプロパティ
        /// </summary>
        public string MethodId
        {
            get { return (string)GetValue(MethodIdPropertyKey.DependencyProperty); }
            private set { SetValue(MethodIdPropertyKey, value); }
        }

        /// <summary>
        /// ホストのプロパティ
        /// </summary>
        public string Host
        {
            get { return (string)GetValue(HostPropertyKey.DependencyProperty); }
            private set { SetValue(HostPropertyKey, value); }
        }

        /// <summary>
        /// ポートのプロパティ
        /// </summary>
        public string Port
        {
            get { return (string)GetValue(PortPropertyKey.DependencyProperty); }
            private set { SetValue(PortPropertyKey, value); }
        }

        /// <summary>
        /// アラーム通知先のプロパティ
        /// </summary>
        public string NoticeDest
        {
            get { return (string)GetValue(NoticeDestPropertyKey.DependencyProperty); }
            private set { SetValue(NoticeDestPropertyKey, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dstId">宛先ID</param>
        /// <param name="noticeKind">通知先の種類</param>
        /// <param name="methodId">通知方法</param>
        /// <param name="host">通知先ホスト</param>
        /// <param name="port">通知先ポート番号</param>
        /// <param name="noticedest">アラーム通知先</param>
        public MappingItemNotificationDst(long dstId, short noticeKind, long methodId, string host, string port, string noticedest)
        {
            // The ID stays numeric (long), while every other field in this row is text.
            DestinationId = dstId;

            // noticeKind 0 and 1 get localized labels. Any other value, such as 5, is shown as its
            // digits, "5".
            switch (noticeKind)
            {
                // 通知先の種別がSyslogの場合
                case 0:
                    NoticeKind = CydeRio.Properties.Resources.msg2004;
                    break;

                // 通知先の種別が監視検出情報の場合
                case 1:
                    NoticeKind = CydeRio.Properties.Resources.msg2005;
                    break;

                // どちらでもない場合は数字で返す
                default:
                    // For a short, ToString gives plain digits with a leading minus for negatives,
                    // for example "-1".
                    NoticeKind = noticeKind.ToString();
                    break;
            }

            // methodId is a long compared against the int literals 1 and 2, which widen to long,
            // so 1 and 2 match. Values such as 0 or 3 fall through to the default.
            switch (methodId)
            {
                // 通知方法がTCPの場合
                case 1:
                    MethodId = CydeRio.Properties.Resources.msg2006;
                    break;

                // 通知方法がUDPの場合
                case 2:
                    MethodId = CydeRio.Properties.Resources.msg2007;
                    break;

                // どちらでもない場合は数字で返す
                default:
                    MethodId = methodId.ToString();
                    break;
            }

            // Unlike the two switches above, this one matches strings, so only the exact texts
            // "0", "1" and "2" are mapped. " 1" or "01" fall to the default and show as given, and
            // null also reaches the default and is stored as null.
            switch (noticedest)
            {
                // アラーム通知先が不明の場合は、(不明)
                case "0":
                    NoticeDest = CydeRio.Properties.Resources.msg2011;
                    break;

                // アラーム通知先が映像分析装置の場合は、(映像分析装置)
                case "1":
                    NoticeDest = CydeRio.Properties.Resources.msg2012;
                    break;

                // アラーム通知先がASF9000の場合は、(TELRARA9000)
                case "2":
                    NoticeDest = CydeRio.Properties.Resources.msg2013;
                    break;

                // どれでもない場合はそのまま返す
                default:
                    NoticeDest = noticedest;
                    break;
            }

            // Host and port are neither converted nor checked. They appear exactly as passed.
            Host = host;
            Port = port;
        }
    }
}
