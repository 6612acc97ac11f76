/*
 * Turns terminal type codes into display labels using two parallel arrays. Row 0 holds
 * nine-character codes, each joined from three three-character constants, and row 1 holds the
 * label at the same index. The cmbtblRegist overloads fill both rows according to two flags.
 * terminalTypeToItem builds the full table and finds a code's label by its position. Empty codes
 * in row 0 pair with dashed separator entries in row 1.
 */
namespace CydeRio.Utilities.DataTableUnit
{
    class DtTerminalInfo
    {
        const string ASM970 = "970";
        const string ASC970 = "970";
        const string ASM200 = "200";
        const string ASM300 = "300";
        const string GSC    = "000";
        const string NOVERSION = "000";

        const string ASM970V10 = "100";
        const string ASM970V11 = "110";
        const string ASC970V10 = "100";
        const string ASC970V11 = "110";
        const string ASM200V2  = "220";
        const string ASM200V3  = "320";
        const string ASM300V1  = "100";
        const string GSCV052   = "052";


        const string DESK      = "000";
        const string CENTER    = "001";
        const string P2P       = "002";

        /// <summary>
        /// Each code joins its parts in order, so TERM_ASM970 is "970" + "000" + "000" =
        /// "970000000". Several constants share the same text, such as ASM970 and ASC970, so codes
        /// built from different names can be equal.
        /// </summary>
        const string TERM_ASM970 = ASM970 + NOVERSION + DESK;
        const string TERM_ASC970 = ASC970 + NOVERSION + CENTER;
        const string TERM_ASM200 = ASM200 + NOVERSION + P2P;

        const string TERM_GSCDESK = GSC + NOVERSION + DESK;
        const string TERM_GSCCENTER = GSC + NOVERSION + CENTER;

        /// <summary>
        /// Created on first read of Instance and reused for every later call.
        /// </summary>
        static DtTerminalInfo instance;
        public static DtTerminalInfo Instance
        {
            get
            {
                if (DtTerminalInfo.instance == null)
                {
                    DtTerminalInfo.instance = new DtTerminalInfo();
                }
                return DtTerminalInfo.instance;
            }
        }

        /// <summary>
        /// Reads both flags from application settings and first fills typetbl through the
        /// three-argument overload. Whenever either flag is set, it then replaces both rows. With
        /// both flags set, the result has ten entries, without the leading "300100002" entry and
        /// its separator that the overload puts first. With neither flag set, the rows stay as the
        /// overload left them.
        /// </summary>
        private void cmbtblRegist(ref string[][] typetbl)
        {
            bool bAsm = CydeRio.Properties.Settings.Default.TERM_TYPE_ASM;
            bool bGen = CydeRio.Properties.Settings.Default.TERM_TYPE_GENETEC;
            cmbtblRegist(ref typetbl, bAsm, bGen);

            if(bAsm && bGen)
            {
                typetbl[0] = new string[] {
                    ASM970+ASM970V11+DESK,
                    ASM970+ASM970V11+CENTER,
                    ASM200+ASM200V3+P2P,
                    "",               
                    ASM970+ASM970V10+DESK,
                    ASM970+ASM970V10+CENTER,
                    ASM200+ASM200V2+P2P,
                    "",
                    GSC+GSCV052+CENTER,
                    GSC+GSCV052+DESK
                };
                typetbl[1] = new string[]
                {
                CydeRio.Properties.Resources.msg5014, CydeRio.Properties.Resources.msg5013,
                CydeRio.Properties.Resources.msg5012, "---------------------------",
                CydeRio.Properties.Resources.msg5011, CydeRio.Properties.Resources.msg5010,
                CydeRio.Properties.Resources.msg5009, "---------------------------",
                CydeRio.Properties.Resources.msg5023, CydeRio.Properties.Resources.msg5024,
                };
            }
            else if (bAsm && !bGen)
            {
                typetbl[0] = new string[] {
                    ASM970+ASM970V11+DESK,
                    ASM970+ASM970V11+CENTER,
                    ASM200+ASM200V3+P2P,
                    "",
                    ASM970+ASM970V10+DESK,
                    ASM970+ASM970V10+CENTER,
                    ASM200+ASM200V2+P2P,
};
                typetbl[1] = new string[]
                {
                CydeRio.Properties.Resources.msg5014, CydeRio.Properties.Resources.msg5013,
                CydeRio.Properties.Resources.msg5012, "---------------------------",
                CydeRio.Properties.Resources.msg5011, CydeRio.Properties.Resources.msg5010,
                CydeRio.Properties.Resources.msg5009,
                };
            }
            else if (!bAsm && bGen)
            {
                typetbl[0] = new string[] {
                    GSC+GSCV052+CENTER,
                    GSC+GSCV052+DESK
                };
                typetbl[1] = new string[]
                {
                CydeRio.Properties.Resources.msg5023, CydeRio.Properties.Resources.msg5024,
                };
            }
        }


        /// <summary>
        /// typetbl must already have two slots. Each branch writes codes to slot 0 and labels to
        /// slot 1, and both arrays must keep the same length and order, because a label is read by
        /// the index of its code. With both flags false nothing is written, so the slots keep what
        /// they held, which for a new array is null.
        /// </summary>
        private void cmbtblRegist(ref string[][] typetbl, bool bAsm, bool bGen)
        {
            if (bAsm && bGen)
            {
                // First entry traced: "300" + "100" + "002" = "300100002", labelled by msg5031 at
                // index 0; the empty string at index 1 pairs with the first dashed separator.
                typetbl[0] = new string[] {
                    ASM300+ASM300V1+P2P,
                    "",
                    ASM970+ASM970V11+DESK,
                    ASM970+ASM970V11+CENTER,
                    ASM200+ASM200V3+P2P,
                    "",
                    ASM970+ASM970V10+DESK,
                    ASM970+ASM970V10+CENTER,
                    ASM200+ASM200V2+P2P,
                    "",
                    GSC+GSCV052+CENTER,
                    GSC+GSCV052+DESK
                };
                typetbl[1] = new string[]
                {
                CydeRio.Properties.Resources.msg5031, "---------------------------",
                CydeRio.Properties.Resources.msg5014, CydeRio.Properties.Resources.msg5013,
                CydeRio.Properties.Resources.msg5012, "---------------------------",
                CydeRio.Properties.Resources.msg5011, CydeRio.Properties.Resources.msg5010,
                CydeRio.Properties.Resources.msg5009,  "---------------------------",
                CydeRio.Properties.Resources.msg5023, CydeRio.Properties.Resources.msg5024,
                };
            }
            else if (bAsm && !bGen)
            {
                typetbl[0] = new string[] {
                    ASM970+ASM970V11+DESK,
                    ASM970+ASM970V11+CENTER,
                    ASM200+ASM200V3+P2P,
                    "",
                    ASM970+ASM970V10+DESK,
                    ASM970+ASM970V10+CENTER,
                    ASM200+ASM200V2+P2P,
};
                typetbl[1] = new string[]
                {
                CydeRio.Properties.Resources.msg5014, CydeRio.Properties.Resources.msg5013,
                CydeRio.Properties.Resources.msg5012, "---------------------------",
                CydeRio.Properties.Resources.msg5011, CydeRio.Properties.Resources.msg5010,
                CydeRio.Properties.Resources.msg5009,
                };
            }
            else if (!bAsm && bGen)
            {
                typetbl[0] = new string[] {
                    GSC+GSCV052+CENTER,
                    GSC+GSCV052+DESK
                };
                typetbl[1] = new string[]
                {
                CydeRio.Properties.Resources.msg5023, CydeRio.Properties.Resources.msg5024,
                };
            }
        }

        /// <summary>
        /// Always builds the twelve-entry table with both flags on, whatever the settings say, then
        /// walks row 0 and returns the label at the first equal index. For example, "970110000"
        /// sits at index 2 and returns msg5014. An unknown or null code returns an empty string,
        /// while an empty code matches index 1 and returns the dashed separator.
        /// </summary>
        public string terminalTypeToItem(string type)
        {
            string retString = string.Empty;
            string[][] typetbl = new string[2][];
            cmbtblRegist(ref typetbl, true, true);

            int col = 0;
            foreach(var tblcontext in typetbl[0])
            {
                if(tblcontext == type)
                {
                    retString = typetbl[1][col];
                    break;
                }
                col++;
            }
            return retString;
        }
    }
}
