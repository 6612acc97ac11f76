/*
 * Helper checks and filters for user input. They cover a numeric test, IPv4 and MAC address
 * validation, an address-equality test, character filters that keep only digits, hex or IP
 * characters, a date-format check, and the removal of surrounding quote characters. The address
 * checks come in pairs: a silent form that only returns a result, and an overload that can also
 * show a WPF warning dialog. serverInfoCheck is built from the silent forms. The singleton holds
 * no state.
 */
using System.Collections.Generic;

namespace TELRARA900UtilityTool.Utility
{
    using System.Text.RegularExpressions;
    using System.Windows;
    using System;
    class Utility
    {
        #region singleton
        static Utility instance = null;

        public static Utility Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Utility();
                }
                return instance;
            }
        }
        #endregion

        #region 数値チェック
        //====================================================
        // 数字が文字列かをチェック
        //―――――――――――――――――――――――――――――――――――――
        // 返り値  
        //  true  : 数字
        //  false : 数字ではない
        //===================================================
        public Boolean IsNumeric(string stTarget)
        {
            double dNum;

            // NumberStyles.Any with a null provider uses the current culture. Thousands
            // separators, currency symbols, exponents and parentheses are therefore accepted:
            // "(5)" and "1e3" both count as numeric.
            return double.TryParse(stTarget, System.Globalization.NumberStyles.Any, null, out dNum);
        }
        #endregion

        #region IP Address Check

        // ------------------------------------------------------------
        // IP Address Check
        // ------------------------------------------------------------
        public bool ipV4AddressCheck( string ipa ) {
            bool bRet = false;
            bool bAns = true;
            int iCnt = 0;

            if( ipa == "" ) return bRet;

            string[] ip_num = ipa.Split( '.' );
            foreach( string element in ip_num ) {
                try {
                    iCnt++;
                    if( iCnt <= 4 ) {
                        Int16 digit = Convert.ToInt16( element );
                        // ４桁目は０と２５５（ブロードキャストアドレス）を除外
                        if( iCnt < 4 ) { if( 0 <= digit && 255 >= digit ) continue; else bAns = false; break; }
                        if( 0 < digit && 255 > digit ) continue; else bAns = false; break;
                    } else { bAns = false; break; }
                } catch { bAns = false; break; }
            }

            // A count of four is needed as well, because a three-part address leaves bAns true.
            if( iCnt == 4 ) { if( bAns ) bRet = true; }
            return bRet;
        }

        /// <summary>
        /// Passing errMsg false suppresses the warning dialog, as in macAddressCheck.
        /// </summary>
        public bool ipV4AddressCheck( string ipa, bool errMsg ) {
            // The check itself is the same; errMsg only decides whether a dialog is shown on
            // failure.
            bool bRet = ipV4AddressCheck( ipa );
            if( !bRet ) { if( errMsg ) MessageBox.Show( "IP Address Illeagal !!", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation ); }
            return bRet;
        }

        // ------------------------------------------------------------
        // IP Address Same Address Check
        // ------------------------------------------------------------
        public bool ipV4AddressSameCheck( string ip1, string ip2 ) {
            // An address that fails to parse is never the same. The loop only clears bRet on a
            // differing byte.
            bool bRet = true;
            byte[] b1 = new byte[4];
            byte[] b2 = new byte[4];

            if( !ParseAddress.Instance.ipAddressGet( ip1, ref b1 ) ) return false;
            if( !ParseAddress.Instance.ipAddressGet( ip2, ref b2 ) ) return false;
            // All four bytes are compared, with no early exit; a single difference gives false.
            for( int i = 0; i < 4; i++ ) {
                if( b1[i] != b2[i] ) bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// The broker and face-match server pair is usable when both IP addresses and both MAC
        /// addresses (12 hex digits, as the node table holds them) are valid. No dialog is shown.
        /// </summary>
        public bool serverInfoCheck( string brkIp, string brkMac, string fmIp, string fmMac ) {
            return ipV4AddressCheck( brkIp ) && macAddressCheck( brkMac, "", false )
                && ipV4AddressCheck( fmIp ) && macAddressCheck( fmMac, "", false );
        }

        #endregion

        #region MAC Address Check

        // ------------------------------------------------------------
        // MAC Address Check
        // ------------------------------------------------------------
        public bool macAddressCheck( string mac, string split ) {
            // This overload always shows the warning dialog on failure.
            return macAddressCheck( mac, split, true );
        }

        /// <summary>
        /// With split empty, non-hex characters are dropped first, so "00-80-45-12-34-56" reduces
        /// to 12 hex digits and passes; all zeros fail. With any other split value, the address is
        /// always split on ':' and must have exactly six parts, each a hex value up to 0xFF.
        /// "00:80:45:12:34:56" passes. An empty mac returns before either branch.
        /// </summary>
        public bool macAddressCheck( string mac, string split, bool errMsg ) {
            bool bRet = false;
            if( mac == "" ) {
                if(errMsg) macAddressWarn( "MAC Address Empty !!" );
                return bRet;
            }
            if( split == "" ) {
                string buf = charCheck16( mac );
                // charCheck16 returns null when no hex character is present, so the null test
                // comes before the length test.
                if( buf != null && 12 == buf.Length && buf != "000000000000" ) bRet = true;
            } else {
                bool bAns = true;
                int iCnt = 0;
                string[] ip_num = mac.Split( ':' );
                foreach( string element in ip_num ) {
                    try {
                        iCnt++;
                        if( iCnt <= 6 ) {
                            Int16 digit = Convert.ToInt16( element, 16 );
                            if( 255 >= digit ) continue;
                            else bAns = false; break;
                        } else { bAns = false; break; }
                    } catch { bAns = false; break; }
                }
                if( bAns && iCnt == 6 ) bRet = true;
            }
            if( !bRet ) { if( errMsg ) macAddressWarn( "MAC Address Illeagal !!" ); }
            return bRet;
        }

        // The dialog stands apart, so the check runs where no dialog can be shown.
        private void macAddressWarn( string msg ) {
            MessageBox.Show( msg, "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation );
        }
        #endregion

        #region charCheck

        // ------------------------------------------------------------
        // input character check ( 10進数のみに対応 )
        // ------------------------------------------------------------
        public string charCheck10( string input ) {
            // Keeps only the characters 0 to 9, in order, so "12a-3" gives "123". It returns null,
            // not "", when no digit is found, and a null input throws.
            List<char> buf = new List<char>();
            string b1 = null;
            string b2 = null;
            char[] chk_base = new char[] { 
                                    '0','1','2','3','4','5','6','7','8','9'
                                            };
            buf.AddRange( input.ToCharArray() );
            foreach( char x in buf ) {
                for( int i = chk_base.Length - 1; i >= 0; i-- ) {
                    if( x == chk_base[ i ] ) {
                        b2 = x.ToString();
                        b1 += b2.ToUpper();
                        break;
                    }
                }
            }
            return b1;
        }

        // ------------------------------------------------------------
        // input character check ( 16進数に対応 )
        // ------------------------------------------------------------
        public string charCheck16( string input ) {
            // Keeps hex characters and upper-cases them, so "0a:ff" gives "0AFF". It returns null
            // when there are none.
            List<char> buf = new List<char>();
            string b1 = null;
            string b2 = null;
            char[] chk_base = new char[] { 
                                    '0','1','2','3','4','5','6','7','8','9',
                                    'a','b','c','d','e','f',
                                    'A','B','C','D','E','F'
                                            };
            buf.AddRange( input.ToCharArray() );
            foreach( char x in buf ) {
                for( int i = chk_base.Length - 1; i >= 0; i-- ) {
                    if( x == chk_base[ i ] ) {
                        b2 = x.ToString();
                        b1 += b2.ToUpper();
                        break;
                    }
                }
            }
            return b1;
        }

        // ------------------------------------------------------------
        // input character check ( 16進数、小文字に対応 )
        // ------------------------------------------------------------
        public string charCheck16Low( string input ) {
            // As charCheck16, but lower-cased: "0A:ff" gives "0aff". No hex characters gives null.
            string b1 = charCheck16( input );
            return b1 == null ? null : b1.ToLower();
        }

        // ------------------------------------------------------------
        // input character check ( IPアドレス入力: 10進数と '.' )
        // ------------------------------------------------------------
        public string charCheckIp( string input ) {
            // Keeps the digits and dots only, so "192.168.a1.2 " gives "192.168.1.2". Input with
            // neither returns null.
            string b1 = null;
            foreach( char x in input ) {
                if( ( '0' <= x && x <= '9' ) || x == '.' ) b1 += x.ToString();
            }
            return b1;
        }
        #endregion

        #region Date & Time check
        //====================================================
        // 日時整合性チェック ( 書式 YYYY/MM/DD HH:mm )
        //―――――――――――――――――――――――――――――――――――――
        // 返り値  
        //  true  : OK
        //  false : NG
        //===================================================
        public bool CheckDateRange( string strTxtDate ) {
            Boolean is_check = false;
            // ECMAScript mode restricts \d to ASCII digits. The regex only fixes the shape, and
            // DateTime.Parse, which uses the current culture, then rejects impossible values such
            // as month 13 or hour 25.
            if( Regex.IsMatch( strTxtDate, @"^\d{4}/\d{2}/\d{2} \d{2}:\d{2}$", RegexOptions.ECMAScript ) ) {
                try {
                    DateTime.Parse( strTxtDate + ":00" );
                    is_check = true;
                } catch { return is_check; }
            }
            return is_check;
        }
        #endregion

        #region Quote delete buffer
        /// <summary>
        /// Drops the first and last characters without checking that they are quotes: "\"Svc\""
        /// gives Svc, while any string of two or fewer characters gives "". A null input throws.
        /// </summary>
        public string quoteDelBuf( string buf ) {
            int ilen = buf.Length;
            string strFileName = string.Empty;

            if( ilen > 2 ) strFileName = buf.Substring( 1, ilen - 2 );
            return strFileName;
        }
        #endregion
    }
}
