/*
 * Holds three public string fields for one OMM notification destination entry, with no behaviour.
 */
#region ログ管理


#endregion


namespace TELRARA900VersionUp.Utilities
{
    /// <summary>
    /// OMM通知先情報
    /// </summary>
    class OMM_NotificationDestinationInfo
    {
        public string _host;
        public string _port;
        public string _mac;
    }
}
