/*
 * Server picker that turns user actions into bubbling routed events for a parent window. Choosing
 * the first combo-box item opens a modal ManualInput dialog, and the entered text is appended and
 * selected. A ConnectServer event is raised when the selected index differs from the last one
 * recorded, and the connect button raises the same event. The two radio buttons raise their own
 * events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using CydeRio.SubWindows;

namespace CydeRio.UserControls
{
    /// <summary>
    /// UCServerSelect.xaml の相互作用ロジック
    /// </summary>
    public partial class UCServerSelect : UserControl
    {
        public UCServerSelect()
        {
            InitializeComponent();
            // The field starts at -1, so selection changes fired while InitializeComponent loads
            // the XAML are ignored until this line.
            _initEnd = 0;
        }

        public event RoutedEventHandler ConnectServer
        {
            add { AddHandler(ConnectServerEvent, value); }
            remove { RemoveHandler(ConnectServerEvent, value); }
        }

        public event RoutedEventHandler RadioBrkCheck
        {
            add { AddHandler(RadioBrkCheckEvent, value); }
            remove { RemoveHandler(RadioBrkCheckEvent, value); }
        }
        public event RoutedEventHandler RadioFmCheck
        {
            add { AddHandler(RadioFmCheckEvent, value); }
            remove { RemoveHandler(RadioFmCheckEvent, value); }
        }

        public static readonly RoutedEvent ConnectServerEvent = EventManager.RegisterRoutedEvent("ConnectServer",
                                                    RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerSelect));

        public static readonly RoutedEvent RadioBrkCheckEvent = EventManager.RegisterRoutedEvent("RadioBrkCheck",
                                                    RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerSelect));

        public static readonly RoutedEvent RadioFmCheckEvent = EventManager.RegisterRoutedEvent("RadioFmCheck",
                                                    RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerSelect));

        private void ucbtnConnect_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs re = new RoutedEventArgs(UCServerSelect.ConnectServerEvent);
            RaiseEvent(re);
        }

        private void cbxServerSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int cbxNo = cbxServerSel.SelectedIndex;

            if (cbxNo == -1 || _initEnd == -1)
            {
                return;
            }

            // Index 0 serves as the manual-entry item. Its index is recorded so the later
            // re-entrant selection counts as a change.
            if (cbxNo == 0)
            {
                _idxServer = cbxNo;
                ManualInput manual = new ManualInput();
                manual.ShowDialog();

                string str = manual._inputData;
                if (string.Empty == str)
                {
                    cbxServerSel.SelectedIndex = -1;
                    return;
                }
                // Setting SelectedIndex re-enters this handler. With items [manual, A, B] and
                // input "C", index 3 is selected, and since 3 differs from 0, ConnectServer is
                // raised and 3 is recorded. If the input duplicates an existing item, the earlier
                // copy is selected instead.
                cbxServerSel.Items.Add(str);
                cbxServerSel.SelectedIndex = cbxServerSelItemGetFromName(str);
            }
            else
            {
                Console.WriteLine("idx=" + _idxServer.ToString() + "-->" + cbxNo.ToString());
                // The event is raised only when the index changes. Because _idxServer starts at 1,
                // selecting item 1 first raises nothing.
                if (cbxNo != _idxServer)
                {
                    RoutedEventArgs re = new RoutedEventArgs(UCServerSelect.ConnectServerEvent);
                    RaiseEvent(re);
                }
                _idxServer = cbxNo;
            }
        }
        /// <summary>
        /// Linear search that returns the index of the first item equal to ipa, or -1 for an empty
        /// string or no match. The foreach casts every item to string.
        /// </summary>
        private int cbxServerSelItemGetFromName(String ipa)
        {
            int idx = -1;

            if (ipa != String.Empty)
            {
                int no = 0;

                foreach (string s in cbxServerSel.Items)
                {
                    if (ipa == s)
                    {
                        idx = no;
                        break;
                    }
                    no++;
                }
            }
            return (idx);
        }

        /// <summary>
        /// -1 until the constructor finishes and 0 after that. The selection handler checks it as a
        /// load guard.
        /// </summary>
        private int _initEnd = -1;
        /// <summary>
        /// Last selected index, compared against new selections to decide whether to raise
        /// ConnectServer.
        /// </summary>
        private int _idxServer = 1;

        /// <summary>
        /// Each radio button forwards its Checked event as a distinct bubbling event.
        /// </summary>
        private void rbtnBroker_Checked(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs re = new RoutedEventArgs(UCServerSelect.RadioBrkCheckEvent);
            RaiseEvent(re);
        }

        private void rbtnFaceMatch_Checked(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs re = new RoutedEventArgs(UCServerSelect.RadioFmCheckEvent);
            RaiseEvent(re);
        }
    }
}
