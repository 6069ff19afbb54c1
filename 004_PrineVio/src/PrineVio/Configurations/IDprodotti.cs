/*
 * Holds the product ids used as id attributes in the release and configuration XML, and tables
 * telling which products support each wizard feature. Each instance builds nine Hashtables in its
 * constructor. The table-based is* methods only test whether an id is a key; isCuffieInstrument
 * compares with one id, and isBT and isUSB compare a lowercased id with a fixed set.
 */
using System;

using System.Collections;

using System.Threading;

namespace PrineVio.Configurations
{
    /// <summary>
    /// Classe per indicare le stringa identificativa del prodotto all' interno del file xml
    /// </summary>
    public class IDprodotti
    {
        /// <summary>
        /// Every id has the lowercase form instrument_NNN, which lets callers lowercase an incoming
        /// id and compare it with == against these constants; the string must match the id
        /// attribute in the XML exactly.
        /// </summary>
        public const string PC = "instrument_001";
        public const string TRIBOX = "instrument_002";
        public const string NAVIGATOR_MOBILE = "instrument_003";
        public const string NAVIGATOR_CLASSIC = "instrument_004";
        public const string NAVIGATOR_WIRELESS = "instrument_005";
        public const string AXONE_2000 = "instrument_006";
        public const string GASBOX = "instrument_007";
        public const string DSM = "instrument_008";
        public const string PEGASO_MOBILE = "instrument_009";
        public const string PEGASO_EXPANDER = "instrument_010";
        public const string AXONE_3_MOBILE = "instrument_011";
        public const string KIT_BLUETOOTH = "instrument_012";
        public const string MULTI_PROBE_MCTC_NET = "instrument_013";
        public const string OBD_PROBE = "instrument_014";
        public const string COLLEGAMENTO_SERIALE = "instrument_015";
        public const string OPACIMETRO = "instrument_016";
        public const string PEGASO = "instrument_017";
        /// <summary>
        /// In the autodiagnosis and measures code this id is replaced by AXONE_3_MOBILE before XML
        /// queries.
        /// </summary>
        public const string MODULI_INTERNI = "instrument_018";
        public const string EOBD_EUROPROBE = "instrument_019";
        public const string MODULO_A_DIA = "instrument_020";
        public const string MODULO_A_TNET = "instrument_021";
        public const string A_ACQ2 = "instrument_022";
        public const string CAVI_BOBINA_INTEGRATA = "instrument_023";
        public const string KIT_PRESSIONI = "instrument_024";
        public const string BICOR2 = "instrument_025";
        public const string A_BPP = "instrument_026";
        public const string MODULO_OBD = "instrument_027";
        public const string MODULO_KL = "instrument_028";
        /// <summary>
        /// MODULO_BLUETOOTH and BLUETOOTH are rewritten to COLLEGAMENTO_BLUETOOTH when a
        /// communication type is saved; KIT_BLUETOOTH and all three of these count for isBT.
        /// </summary>
        public const string MODULO_BLUETOOTH = "instrument_029";
        public const string MODULO_GPRS = "instrument_030";
        public const string MODULO_USB_SERIALE = "instrument_031";
        public const string COLLEGAMENTO_USB = "instrument_032";
        public const string COLLEGAMENTO_BLUETOOTH = "instrument_033";
        public const string SERIALE = "instrument_034";
        public const string BLUETOOTH = "instrument_035";
        public const string MULTIPEGASO = "instrument_037";
        public const string RC3 = "instrument_038";
        public const string TXT = "instrument_039";
        public const string TXB = "instrument_040";
        public const string MODULO_T_DIA = "instrument_041";
        public const string TXC = "instrument_043";
        public const string RC2 = "instrument_044";
        public const string UNIPROBE = "instrument_045";
        public const string ACQ4 = "instrument_046";
        public const string TXM = "instrument_047";
        public const string TXT_CORTEX = "instrument_049";
        public const string TXB_CORTEX = "instrument_050";
        public const string TXC_CORTEX = "instrument_051";
        public const string TXM_CORTEX = "instrument_052";
        public const string TWINPROBE = "instrument_054";
        public const string NAV_NANO = "instrument_055";
        public const string NANO_SERVICE = "instrument_056";
        public const string AXONE_4_MOBILE = "instrument_057";
        public const string CUFFIE_BLUETOOTH = "instrument_058";
        public const string NANO_DIAG = "instrument_059";
        public const string TXT_26_PIN = "instrument_060";
        public const string NAV_NANO_ECO = "instrument_061";
        public const string MULTIPEGASO_2 = "instrument_062";
        public const string RCA = "instrument_065";
        public const string TXB_S = "instrument_066";
        public const string TPS = "instrument_067";
        public const string TPS_KEY = "instrument_068";


        /// <summary>
        /// The tables are public instance fields, so each new IDprodotti builds its own copies and
        /// callers can read or extend them; the methods below look only at their keys.
        /// </summary>
        public Hashtable AutodiaHTable = new Hashtable();
        public Hashtable OscilloHTable = new Hashtable();
        public Hashtable SignalHTable = new Hashtable();
        public Hashtable MisureHTable = new Hashtable();
        public Hashtable ContagiriHTable = new Hashtable();
        public Hashtable GasHTable = new Hashtable();
        public Hashtable TNetHTable = new Hashtable();
        public Hashtable BattHTable = new Hashtable();
        public Hashtable TpmsHTable = new Hashtable();

        /// <summary>
        /// Costruttore
        /// </summary>
        public IDprodotti()
        {

            int brandid = PrineVio.Tools.Brandy.Instance().GetID();

            // Hashtable.Add throws ArgumentException on a duplicate key, so an id may appear once
            // per table, though the same id may sit in several tables: AXONE_3_MOBILE and TRIBOX
            // are each in five.
            AutodiaHTable.Add(AXONE_2000, 1);
            AutodiaHTable.Add(NAVIGATOR_MOBILE, 2);
            AutodiaHTable.Add(NAVIGATOR_WIRELESS, 3);
            AutodiaHTable.Add(NAVIGATOR_CLASSIC, 4);
            AutodiaHTable.Add(TRIBOX, 5);
            AutodiaHTable.Add(AXONE_3_MOBILE, 6);
            AutodiaHTable.Add(TXB, 7);
            AutodiaHTable.Add(TXT, 8);
            AutodiaHTable.Add(TXC, 9);
            AutodiaHTable.Add(TXM, 10);
            AutodiaHTable.Add(TXT_CORTEX, 11);
            AutodiaHTable.Add(TXB_CORTEX, 12);
            AutodiaHTable.Add(TXC_CORTEX, 13);
            AutodiaHTable.Add(TXM_CORTEX, 14);
            AutodiaHTable.Add(NAV_NANO, 15);
            AutodiaHTable.Add(NANO_SERVICE, 16);
            AutodiaHTable.Add(NANO_DIAG, 17);
            AutodiaHTable.Add(TXT_26_PIN, 18);
            AutodiaHTable.Add(NAV_NANO_ECO, 19);
            AutodiaHTable.Add(TXB_S, 20);

            // Five instruments support the oscilloscope: AXONE_2000, AXONE_3_MOBILE, TRIBOX,
            // UNIPROBE and TWINPROBE.
            OscilloHTable.Add(AXONE_2000, 1);
            OscilloHTable.Add(AXONE_3_MOBILE, 2);
            OscilloHTable.Add(TRIBOX, 3);
            OscilloHTable.Add(UNIPROBE, 4);
            OscilloHTable.Add(TWINPROBE, 5);

            // Only the two probes are keys of the signal table.
            SignalHTable.Add(TWINPROBE, 1);
            SignalHTable.Add(UNIPROBE, 2);

            MisureHTable.Add(AXONE_2000, 1);
            MisureHTable.Add(AXONE_3_MOBILE, 2);
            MisureHTable.Add(TRIBOX, 3);
            MisureHTable.Add(UNIPROBE, 4);

            // The rev-counter table has RC3, RC2 and RCA.
            ContagiriHTable.Add(RC3, 1);
            ContagiriHTable.Add(RC2, 2);
            ContagiriHTable.Add(RCA, 3);

            GasHTable.Add(GASBOX, 1);
            GasHTable.Add(DSM, 2);

            BattHTable.Add(AXONE_2000, 1);
            BattHTable.Add(TRIBOX, 2);
            BattHTable.Add(AXONE_3_MOBILE, 3);
            BattHTable.Add(UNIPROBE, 4);

            TNetHTable.Add(AXONE_2000, 1);
            TNetHTable.Add(TRIBOX, 2);
            TNetHTable.Add(AXONE_3_MOBILE, 3);
            TNetHTable.Add(UNIPROBE, 4);

            // The TPMS table has TPS and TPS_KEY only.
            TpmsHTable.Add(TPS, 1);
            TpmsHTable.Add(TPS_KEY, 2);
        }

        /// <summary>
        /// Metodo che ritorna vero se l'ID del prodotto in ingresso
        /// e' compatiobile con l' autodiagnosi
        /// </summary>
        public bool isAutodiaInstr(string instrID)
        {
            // Contains is an exact, case-sensitive key match and throws ArgumentNullException for
            // a null id; e.g. "instrument_011" gives true, "INSTRUMENT_011" false.
            return AutodiaHTable.Contains(instrID);
        }

        /// <summary>
        /// Metodo che ritorna vero se l'ID del prodotto in ingresso
        /// e' compatiobile con l' Oscilloscopio
        /// </summary>
        public bool isOscilloInstr(string instrID)
        {
            // True for the five oscilloscope keys.
            return OscilloHTable.Contains(instrID);
        }

        /// <summary>
        /// Metodo che ritorna vero se l'ID del prodotto in ingresso
        /// e' compatiobile con il Generatore di segnali
        /// </summary>
        public bool isSignalInstr(string instrID)
        {
            // True only for TWINPROBE and UNIPROBE.
            return SignalHTable.Contains(instrID);
        }

        /// <summary>
        /// Metodo che ritorna vero se l'ID del prodotto in ingresso
        /// e' compatiobile con il modulo Misure
        /// </summary>
        public bool isMeasureInstr(string instrID)
        {
            // True for AXONE_2000, AXONE_3_MOBILE, TRIBOX and UNIPROBE.
            return MisureHTable.Contains(instrID);
        }

        /// <summary>
        /// Metodo che ritorna vero se l'ID del prodotto in ingresso
        /// e' compatiobile con il Contagiri
        /// </summary>
        public bool isCTGInstr(string instrID)
        {
            // True only for RC3, RC2 and RCA.
            return ContagiriHTable.Contains(instrID);
        }

        /// <summary>
        /// Metodo che ritorna vero se l'ID del prodotto in ingresso
        /// e' compatiobile con l' analizzaore di fumo
        /// </summary>
        public bool isSmokeInstr(string instrID)
        {
            // Reads GasHTable, so the answer is true only for GASBOX and DSM.
            return GasHTable.Contains(instrID);
        }

        /// <summary>
        /// Metodo che ritorna vero se l'ID del prodotto in ingresso
        /// e' compatiobile con monitoraggio batteria
        /// </summary>
        public bool isBatteryProbeInstr(string instrID)
        {
            // Same four keys as the measures table.
            return BattHTable.Contains(instrID);
        }

        /// <summary>
        /// Metodo che ritorna vero se l'ID del prodotto in ingresso
        /// analizza segnali rete
        /// </summary>
        public bool isTNetInstr(string instrID)
        {
            // Same four keys again, in the TNet table.
            return TNetHTable.Contains(instrID);
        }

        public bool isCuffieInstrument(string instrID)
        {
            // A plain case-sensitive string comparison with no table; a null id gives false
            // instead of an exception.
            return (instrID == CUFFIE_BLUETOOTH);
        }

        public bool isTpmsInstrument(string instrID)
        {
            return TpmsHTable.Contains(instrID);
        }

        public bool isBT(string selectedItem)
        {
            // The input is lowercased with the current UI culture, so "INSTRUMENT_033" also
            // matches; a null input throws NullReferenceException.
            if (selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == COLLEGAMENTO_BLUETOOTH ||
                selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == BLUETOOTH ||
                selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == KIT_BLUETOOTH ||
                selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == MODULO_BLUETOOTH)
                return true;
            else
                return false;
        }
        public bool isUSB(string selectedItem)
        {
            // Same approach with the two USB ids; any Bluetooth or serial id gives false.
            if (selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == COLLEGAMENTO_USB ||
                selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == MODULO_USB_SERIALE)
                return true;
            else
                return false;
        }
    }
}
