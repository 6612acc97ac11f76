/*
 * Holds three public string fields for one BRK terminal entry, with no behaviour.
 */
#region ログ管理


#endregion


namespace TELRARA900VersionUp.Utilities
{
    /// <summary>
    /// BRK端末情報
    /// </summary>
    class BRK_TerminalInfo
    {
        public string _seq;
        public string _mac;
        public string _host;
    }
}
