using System.Windows;
using System.Windows.Controls;
using TELRARA900UtilityTool.Utility;
using CydeRio.Utilities;

namespace CydeRio.UserControls
{
    /// <summary>
    /// UCTerminalInformation.xaml 
    /// UCTerminalInformation.xaml에 대한 상호 작용 논리
    ///     
    /// 단말기 정보
    /// </summary>
    public partial class UCTerminalInformation : UserControl
    {
        #region [함수]

        /// <summary>
        /// 초기화
        /// </summary>
        public UCTerminalInformation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Mac Address에 : 을 넣어줌.
        /// </summary>        
        private string charCheck2(string input)
        {
            string s;

            //길이가 2이상 일때 2개만 짜른다.
            if (input.Length > 2)
            {
                s = input.Substring(0, 2);
            }
            else
            {
                s = input;
            }

            //맥어드레스에 :을 넣어 반환한다.
            return Utility.Instance.charCheck16(s);
        }

        #endregion        
    }
}
