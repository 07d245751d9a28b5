/*
 * Holds the state of the program's main window: designer-style control references, two Windows
 * Forms timers, a serial port, a SQLite connection, and many counters, buffers, flags and path
 * strings. The declaration contains only fields, and they form the state that the class's methods
 * share. Most non-control fields are static, so their values belong to the whole process rather
 * than to one window, and they are not reset when another Form1 is created. The controls, the
 * arrays, the dialog references and a few ids are instance fields, so each window has its own.
 * Every field starts at its type's default value except version, inch, startNrChanged and
 * lastEditField, which have initializers.
 */
using System;
using System.Collections;
using System.Threading;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// An instance reference, so each window has its own. It is null until assigned. A TextBox
        /// created in code only appears once it is added to a parent's Controls collection.
        /// </summary>
        private TextBox reqTb;
        /// <summary>
        /// Typed as object, so it can hold any event source. Code that reads it has to cast it or
        /// compare it by reference, and must allow for null until something is stored.
        /// </summary>
        private object lastSender;
        /// <summary>
        /// Written fully qualified because no using directive imports System.Data.SQLite. It is
        /// null until a connection object is created. A SQLiteConnection must be opened before
        /// commands run on it, and it is IDisposable, so whoever creates it is responsible for
        /// closing it.
        /// </summary>
        private System.Data.SQLite.SQLiteConnection sqlCon;
        /// <summary>
        /// Static, so this is shared by every Form1 instance rather than held per window: the
        /// program's assembly version.
        /// </summary>
        private static string version = typeof(Form1).Assembly.GetName().Version.ToString();
        /// <summary>
        /// These print counters are static ints, so they start at 0 for the whole process. They are
        /// also shared by all instances of the form.
        /// </summary>
        private static int startNoSorted;
        /// <summary>
        /// Each printed-count field is a separate static int, so resetting one leaves the others
        /// unchanged. A second Form1 sees the counts left by the first. Incrementing past
        /// int.MaxValue (2,147,483,647) wraps to int.MinValue in an unchecked context.
        /// </summary>
        private static int identPrinted;
        private static int startLstPrinted;
        private static int controlLstPrinted;
        private static int statistikPrinted;
        private static int meldeCardPrinted;
        private static int bewertungPrinted;
        private static int bestPrfLtgPrinted;
        private static int zahllistePrinted;

        // Properties fuer Filebenamung
        private static string DBPath;
        /// <summary>
        /// Like DBPath, these path strings are null until assigned. String concatenation treats
        /// null as empty, so ReportPath + "\\r.txt" with ReportPath unset gives "\\r.txt", a path
        /// from the current drive's root. Path.Combine(ReportPath, "r.txt") with ReportPath unset
        /// throws ArgumentNullException instead.
        /// </summary>
        private static string ReportPath;
        private static string ExportPath;
        private static string BackupPath;

        /// <summary>
        /// These static string buffers start as null, not as an empty string. Any code that reads
        /// one before the first assignment must allow for null.
        /// </summary>
        private static string rxBuf;
        /// <summary>
        /// Appending to a null buffer works because concatenation treats null as empty: txBuf +=
        /// "AB" on an unset txBuf gives "AB". Reading txBuf.Length or calling Substring before the
        /// first assignment throws NullReferenceException.
        /// </summary>
        private static string txBuf;
        /// <summary>
        /// Five separate fields, lcdLine0 through lcdLine4, rather than an array, so code that
        /// handles them in turn has to name each one. Each starts as null, so a Label whose Text is
        /// set from one of them before assignment shows empty text.
        /// </summary>
        private static string lcdLine0;
        private static string lcdLine1;
        private static string lcdLine2;
        private static string lcdLine3;
        private static string lcdLine4;
        private static string serDebug;
        private static string wertBuf;
        /// <summary>
        /// Unlike the neighbouring buffers, this field is initialized to an empty string. Length,
        /// Equals and other string members can therefore be called on it before any other
        /// assignment without a null check.
        /// </summary>
        private static string startNrChanged = "";
        private static string timeCellEdit;

        /// <summary>
        /// These four ids are static and start as null until assigned.
        /// </summary>
        private static string VID;
        /// <summary>
        /// These ids are stored as strings, not numbers, so comparing them is textual. Under
        /// ordinal comparison "0A" and "0a" differ, and "0A" versus "A" differ, so values from
        /// different sources must be written in the same form before they are compared.
        /// </summary>
        private static string PID;
        private static string VID1;
        private static string PID1;
        

        /// <summary>
        /// A static DateTime defaults to DateTime.MinValue. Until a value is stored, any difference
        /// taken against these fields gives a very large span.
        /// </summary>
        private static DateTime startTime;
        /// <summary>
        /// If both startTime and stopTime are still at their default, stopTime - startTime is
        /// TimeSpan.Zero. If only stopTime has been set, the difference is the whole span from
        /// DateTime.MinValue. A subtraction taken in the wrong order gives a negative TimeSpan
        /// rather than throwing.
        /// </summary>
        private static DateTime stopTime;

        /// <summary>
        /// Static ints default to 0, so 0 is what these hold before any selection is made.
        /// </summary>
        private int veranstalterId;

        /// <summary>
        /// Static counters shared across instances. They start at 0 and are not reset when a new
        /// Form1 is created.
        /// </summary>
        private static int ls1CntRx;
        /// <summary>
        /// Each counter is its own static int. ls1 and ls2 each have receive, transmit and low
        /// counters, and the basis has only a low counter. Nothing in the type resets them; they
        /// keep counting for the life of the process and wrap past int.MaxValue in an unchecked
        /// context.
        /// </summary>
        private static int ls2CntRx;
        private static int ls1CntTx;
        private static int ls2CntTx;
        private static int basisLowCnt;
        private static int ls1LowCnt;
        private static int ls2LowCnt;

        /// <summary>
        /// These are plain ints with no range. If one is assigned to a ProgressBar's Value, it must
        /// lie between that bar's Minimum and Maximum, or the setter throws
        /// ArgumentOutOfRangeException. With the default range of 0 to 100, a value of 120 fails.
        /// </summary>
        private static int loadBasis;
        private static int loadLS1;
        private static int loadLS2;

        /// <summary>
        /// Static state ints start at 0 for the process and are not tied to a single form instance.
        /// </summary>
        private static int init;
        /// <summary>
        /// running, init and modus are ints rather than bools, so each can hold more than two
        /// states. Code must agree on what each value means: once running is 2, if (running == 1)
        /// is false but if (running != 0) is true.
        /// </summary>
        private static int running;
        private static int modus;
        /// <summary>
        /// Unlike most of the ints around it, turnierArtId is an instance field. Each Form1 starts
        /// with its own 0, and changing it in one window does not change it in another.
        /// </summary>
        private int turnierArtId;
        /// <summary>
        /// hour, min, sec and msec are four independent ints, so the type does not carry over
        /// between them. Setting msec to 1000 or sec to 60 leaves the value as written unless code
        /// moves the excess into the next field.
        /// </summary>
        private static int hour;
        private static int min;
        private static int sec;
        private static int msec;
        private static int msecCnt;
        private static int searchCnt;

        private static int channel;
        private static int lsNo;
        private static int lsId1;
        private static int lsId2;
        private static int lsCnt1;
        private static int lsCnt2;
        /// <summary>
        /// Instance arrays start as null. They must be allocated before any element is indexed, or
        /// a NullReferenceException follows.
        /// </summary>
        private int[] lsAdr;
        /// <summary>
        /// Like lsAdr, this array is null until allocated. Allocating it with new string[n] gives n
        /// null elements, not empty strings, so each element needs a null check until it is filled.
        /// </summary>
        private string[] serNo;

        /// <summary>
        /// This bound is static while lsAdr is an instance array. A value left behind by one form
        /// stays when another form allocates a smaller lsAdr. If it is used as an index, it must
        /// stay below the current array's Length, or IndexOutOfRangeException follows.
        /// </summary>
        private static int lsAdrHighest;
        /// <summary>
        /// These arrays are null until allocated. Code that treats them as parallel must size them
        /// the same, or indexing one past another's length throws IndexOutOfRangeException.
        /// </summary>
        private int[] msec_array;
        private int[] sec_array;
        private int[] min_array;
        /// <summary>
        /// lsVoltage holds ints while the voltage fields below are floats. Moving a float in here
        /// needs a cast, and a cast truncates toward zero: (int)3.97f gives 3 and (int)-3.97f gives
        /// -3.
        /// </summary>
        private int[] lsVoltage;
        /// <summary>
        /// A bool array allocated with new bool[n] has every element false. The per-unit low and
        /// empty flags therefore start cleared until code sets them.
        /// </summary>
        private bool[] lsLow;
        private bool[] lsEmpty;

        /// <summary>
        /// Static, so this value survives across instances of the form and starts at 0.
        /// </summary>
        private static int timeCursorPos;

        /// <summary>
        /// Static floats start at 0.0f until a value is stored.
        /// </summary>
        private static float voltage;
        /// <summary>
        /// Float comparison with == is exact, so 3.3f computed in two different ways may not
        /// compare equal. A float also keeps only about seven significant digits, so very small
        /// changes to a large reading can be lost.
        /// </summary>
        private static float voltageBasis;
        private static float voltageLs1;
        private static float voltageLs2;

        /// <summary>
        /// Static bools all start as false. Any flag that must start true has to be set explicitly.
        /// </summary>
        // Report positions are in millimetres; divided by inch they give the printer's 1/100 inch.
        private static float inch = 0.254f;
        /// <summary>
        /// Each flag is an independent static field, so setting one never clears another. basisLow,
        /// ls1Low and ls2Low, for example, each have to be reset on their own. Their values also
        /// carry over to any new Form1.
        /// </summary>
        private static bool fromMenu;
        private static bool received;
        private static bool powerOn;
        private static bool txtChanged;
        private static bool simulation;
        /// <summary>
        /// bereit and bereitReceived are separate flags, so one can be true while the other is
        /// false. Code that waits on one of them must not assume the other has changed with it.
        /// </summary>
        private static bool bereit;
        private static bool monitor;
        private static bool manuell;
        /// <summary>
        /// abbruch, like the other static flags, keeps its value after the action that set it ends.
        /// If it is not cleared before the next run, that run starts in the state the last one
        /// left.
        /// </summary>
        private static bool abbruch;
        private static bool testmodus;
        private static bool rejustage;
        private static bool basisLow;
        private static bool basisEmpty;
        private static bool ls1Low;
        private static bool ls2Low;
        private static bool keyReceived;
        private static bool bereitReceived;
        private static bool dgvSorting;
        private static bool cellAsTextBox;
        /// <summary>
        /// An unsigned int cannot go below 0. Subtracting past 0 wraps to a large value in an
        /// unchecked context.
        /// </summary>
        private static uint vBuf;
        /// <summary>
        /// disqual, portFound and firstRun start false like the other static bools. Any path that
        /// expects firstRun to be true at start has to set it explicitly before testing it.
        /// </summary>
        private static bool disqual;
        private static bool portFound;
        private static bool firstRun;

        /// <summary>
        /// enthaelt die PC serielle Schnittstellenkonfiguration
        /// </summary>
        private ArrayList portNames;

        /// <summary>
        /// Static report buffers are shared by all instances and start as null.
        /// </summary>
        private string report;
        /// <summary>
        /// report, bufReport and printBuf are instance strings, null until assigned. Concatenating
        /// onto them works from null, but reading Length or Split on them before the first
        /// assignment throws.
        /// </summary>
        private string bufReport;
        /// <summary>
        /// morePagesBuf is static, unlike the other report buffers. Text left in it by one print
        /// job is still there for the next job and for any other Form1, unless code clears it
        /// before printing starts.
        /// </summary>
        private static string morePagesBuf;
        private string printBuf;
        private static string colName;

        /// <summary>
        /// Instance references to the dialogs. They are null until created, so each use needs a
        /// created instance.
        /// </summary>
        private FormImport importDlg;
        /// <summary>
        /// prtDlg has type PrintDlg and is a separate field from prtDlgOrg, which is a standard
        /// PrintDialog. Both are null until assigned, so each has to be created before it is shown.
        /// </summary>
        private PrintDlg prtDlg;


        /// <summary>
        /// Static DateTime values default to DateTime.MinValue until they are set.
        /// </summary>
        private static DateTime now;
        /// <summary>
        /// today is an instance field while now is static. Both default to DateTime.MinValue, so
        /// any date test against them before assignment compares with that minimum.
        /// </summary>
        private DateTime today;

        /// <summary>
        /// Initialized to an empty string rather than null, so string members can be called on it
        /// right away.
        /// </summary>
        private string lastEditField = "";

        /// <summary>
        /// The control fields from here on are instance references, null until created and added to
        /// the form. Each window gets its own controls, unlike the static state above.
        /// </summary>
        private Button button1;
        private Button button2;
        private Button button10;
        private Button button11;
        private Button button12;
        private MenuStrip menuStrip;
        private ToolStripMenuItem konfigurationToolStripMenuItem;
        private ToolStripMenuItem schnittstelleToolStripMenuItem;
        private Panel panelNavigation;
        /// <summary>
        /// A System.Windows.Forms.Timer raises Tick on the UI thread, so its handlers can touch
        /// controls directly. A long handler blocks the form while it runs.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// ToolStripStatusLabel is a ToolStripItem, not a Control, so it has no InvokeRequired of
        /// its own. Text changes coming from another thread must be marshalled through the owning
        /// StatusStrip or the form.
        /// </summary>
        private StatusStrip statusBar;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private Panel panelMainTitle;
        private Panel panelMainStammdaten;
        private Panel panelMainAuswertung;
        private Label labelSt1;
        private Label label6;
        private TabControl tabControlStamm;
        /// <summary>
        /// Also a Windows Forms timer, so its Tick handler runs on the UI thread and never runs at
        /// the same time as timer1's handler.
        /// </summary>
        private System.Windows.Forms.Timer timer2;
        private TabPage tabStammPrfLtg;
        private ToolStripSeparator toolStripSeparator1;
        private TabPage tabStammHf;
        private TabPage tabStammHund;
        private GroupBox gbHfDetail;
        private TextBox tbHfdName;
        private Label label8;
        private GroupBox gbHfdGeschlecht;
        /// <summary>
        /// RadioButtons with the same parent container uncheck each other automatically while
        /// AutoCheck is on. Buttons placed in different containers can both be checked at the same
        /// time.
        /// </summary>
        private RadioButton rbHfdFrau;
        private RadioButton rbHfdMann;
        private Label label12;
        private TextBox tbHfdMtglNr;
        private Label label13;
        private Label label14;
        private TextBox tbHfdVorname;
        private Label label15;
        /// <summary>
        /// A DateTimePicker always holds a date, so "no date" cannot be shown through Value.
        /// Assigning a Value outside MinDate to MaxDate throws ArgumentOutOfRangeException.
        /// </summary>
        private DateTimePicker dpHfdGeburtstag;
        private Label label17;
        private Label label19;
        private TextBox tbHfdEmail;
        private Label label85;
        private TextBox tbHfdTelefon;
        private Label label20;
        private TextBox tbHfdPlz;
        private TextBox tbHfdOrt;
        private Label label18;
        private TextBox tbHfdAdr;
        private Button btnHfdSave;
        private Button btnHfdDelete;
        private GroupBox gbHd;
        private ComboBox cbHdBiPrfg;
        private Label label101;
        private Label label104;
        private TextBox tbHdRegNr;
        private Label label99;
        private TextBox tbHdZbNr;
        private Label label100;
        private TextBox tbHdTaetoNr;
        private Label label111;
        private TextBox tbHdLbNr;
        private DateTimePicker dpHdImpfdatum;
        private Label label110;
        private GroupBox gbHdGroesse;
        private RadioButton rbHdMini;
        private RadioButton rbHdMaxi;
        private GroupBox gbHdGeschlecht;
        private RadioButton rbHdHuendin;
        private RadioButton rbHdRüde;
        private Label label109;
        private Button btnHdSave;
        private Button btnHdDelete;
        private Label label102;
        private TextBox tbHdChipNr;
        private TextBox tbHdFarbe;
        private Label label103;
        private DateTimePicker dpHdWurftag;
        private TextBox tbHdName;
        private Label label105;
        private Label label107;
        private TextBox tbHdNameZusatz;
        private Label label108;
        private ToolStripLabel toolStripLabel3;
        private GroupBox gbHfListe;
        /// <summary>
        /// A BindingNavigator works on the BindingSource assigned to its BindingSource property.
        /// Its position, count, move, add and delete items all act on that source.
        /// </summary>
        private BindingNavigator navHfListe;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton toolStripButton4;
        private ToolStripButton toolStripButton5;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripTextBox toolStripTextBox1;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripButton6;
        private ToolStripButton toolStripButton7;
        private GroupBox gbHundeListe;
        private BindingNavigator navHdListe;
        private ToolStripLabel toolStripLabel7;
        private ToolStripButton toolStripButton18;
        private ToolStripButton toolStripButton19;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripTextBox toolStripTextBox3;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripButton toolStripButton20;
        private ToolStripButton toolStripButton21;
        private ToolStripLabel toolStripLabel10;
        private GroupBox gbNewPrfl;
        private Button btnNpCancel;
        private TextBox tbNpTel;
        private Label label58;
        private Label label60;
        private TextBox tbNpOrt;
        private Label label61;
        private TextBox tbNpPlz;
        private Button btnNpSave;
        private TextBox tbNpEmail;
        private Label label59;
        private Label label57;
        private TextBox tbNpPrfNr;
        private Label label56;
        private Label label55;
        private TextBox tbNpHausnr;
        private TextBox tbNpStrasse;
        private TextBox tbNpNachname;
        private TextBox tbNpVorname;
        private Label label54;
        private Label label49;
        private TextBox tbHfdVerein;
        private TextBox tbHfdVerband;
        private Label lHfdAk;
        /// <summary>
        /// CurrentRow is null when the grid has no current cell, for example when it has no rows,
        /// so reading cells through CurrentRow needs a null check.
        /// </summary>
        private DataGridView dgvHfListe;
        private Label label113;
        private TextBox tbHdBesitzerVorname;
        private Label label112;
        private TextBox tbHdBesitzerName;
        private Label label115;
        private TextBox tbHdTierarzt;
        private Label label114;
        private TextBox tbHdBesitzerMtglNr;
        private DataGridView dgvHundeListe;
        private TextBox tbHdRasse;
        private GroupBox gbPrueferListe;
        private DataGridView dgvPrfListe;
        private BindingNavigator navPrfListe;
        private ToolStripLabel toolStripLabel11;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripTextBox toolStripTextBox5;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripButton toolStripButton15;
        private ToolStripButton toolStripButton16;
        /// <summary>
        /// The PrintDocument raises its PrintPage events for each page during printing. Any
        /// per-page state must be reset before a new print job starts.
        /// </summary>
        private System.Drawing.Printing.PrintDocument prtDoc;
        private PrintDialog prtDlgOrg;
        private Button btnStammdaten;
        private Button btnWettkampf;
        private Button btnAuswertung;
        private Button btnHome;
        /// <summary>
        /// A MaskedTextBox's Text depends on TextMaskFormat and may include literals and prompt
        /// characters. MaskCompleted reports whether every required position is filled, which
        /// matters before parsing a date from it.
        /// </summary>
        private MaskedTextBox mtbHfdGeburtstag;
        private MaskedTextBox mtbHdImpfdatum;
        private MaskedTextBox mtbHdWurftag;
        private TabPage tabStammExtras;
        private Panel panel2;
        private GroupBox gbWkHistorie;
        private Label lRunThsWk;
        private RichTextBox rtWkTeamHistorie;
        private GroupBox gbWkSummarie;
        private RichTextBox rtRunThsTeamConsumption;
        private GroupBox gbWkModusWahl;
        private Label lWkTeamOfTeams;
        private Label lWkTeams;
        private Label lWkDisziplin;
        private ComboBox cbWkDisziplin;
        private Label label1;
        private Panel panelMainBasis;
        private GroupBox gbWkVkLaufe;
        private Button btnWkVkSave;
        private TextBox tbWkBonuspkt;
        private Label lWkVkBonus;
        private GroupBox gbWkVkSonderpkt;
        private Button btnWkDis;
        private Button btnWkBonus;
        private GroupBox gbWkVkFehlerpkt;
        private Button btnWkP1;
        private Button btnWkM1;
        private Button btnWkM4;
        private Button btnWkP2;
        private Button btnWkM10;
        private Button btnWkP4;
        private Button btnWkP10;
        private Button btnWkM2;
        private TextBox tbWkFehlerpkt;
        private Label label3;
        private Label label7;
        private GroupBox gbWkAuswahl;
        private Button btnWkManuell;
        private TextBox tbWkVerein;
        private TextBox tbWkHund;
        private Label lWkVerein;
        private Label lWkHf;
        private Label lWkHund;
        private ComboBox cbWkHf;
        private Label lWkStartNr;
        private ComboBox cbWkStartNr;
        private Label lWkDurchgang;
        private ComboBox cbWkDurchgang;
        private GroupBox groupBox8;
        private RadioButton rbWkEinzelModus;
        private RadioButton rbWkListModus;
        private TextBox tbWkVklDis;
        private Label label5;
        private GroupBox gbWkLst;
        private BindingNavigator navWkListe;
        private ToolStripLabel toolStripLabel8;
        private ToolStripButton toolStripButton25;
        private ToolStripButton toolStripButton26;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripTextBox toolStripTextBox7;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripButton toolStripButton27;
        private ToolStripButton toolStripButton28;
        /// <summary>
        /// A cell's Value is an object. It is null when the cell was never set, or DBNull.Value
        /// when the grid is bound to a DataTable, so calling Value.ToString() needs a check first.
        /// </summary>
        private DataGridView dgvListenEingabe;
        private TabControl tabAuswertung;
        private TabPage tabAuswGl;
        private TabPage tabAuswVk;
        private Label label53;
        private Label label51;
        private RichTextBox rtbAuswVkH;
        private Button btnPrtWkLu;
        private TabPage tabAuswCsc;
        private TabPage tabAuswShy;
        private TabPage tabAuswHl;
        private TabPage tabAuswDreikampf;
        private GroupBox gbWkOnline;
        private Button btnWkVkAbbruch;
        private Label lWkTurnier;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel toolStripStatusLabel4;
        private GroupBox gbWkCSC;
        private Panel panel3;
        private Label lWkTeam3;
        private Label lWkTeam2;
        private Label lWkTeam1;
        private Label lWkMannschaftOfMannschaften;
        private Label label66;
        private Button btnWkManuellMannschaft;
        private Label label63;
        private ComboBox cbWkMannschaft;
        private Label label62;
        private ComboBox cbWkStartnrMannschaft;
        private Button btnWkFehlstart;
        private RichTextBox rtbAuswCSC;
        private RichTextBox rtbAuswSHY;
        private Button btnExpWkEl;
        private Button btnPrtWkEl;
        private Label label4;
        private Label label64;
        private RichTextBox rtbAuswGlH;
        private RichTextBox rtbAuswGlD;
        private Label label65;
        private Label label67;
        private RichTextBox rtbAuswDkH;
        private Label label68;
        private Label label69;
        private RichTextBox rtbAuswHlH;
        private RichTextBox rtbAuswHlD;
        /// <summary>
        /// PageSetupDialog.ShowDialog throws ArgumentException if Document, PrinterSettings and
        /// PageSettings are all null, so one of them must be assigned first.
        /// </summary>
        private PageSetupDialog pageSetupDlg;
        private ToolStripLabel toolStripLabel15;
        private ToolStripButton tSBtnHfImport;
        private ToolStripLabel toolStripLabel17;
        private ToolStripButton tSBtnHundeImport;
        private ToolStripMenuItem pfadeToolStripMenuItem;
        private ToolStripMenuItem dateiToolStripMenuItem;
        private ToolStripMenuItem neuesTurnierToolStripMenuItem;
        private ToolStripMenuItem turnierToolStripMenuItem;
        private ToolStripMenuItem hundeführerToolStripMenuItem;
        private ToolStripMenuItem hundebesitzerToolStripMenuItem;
        private ToolStripMenuItem hundToolStripMenuItem;
        private ToolStripMenuItem prüferToolStripMenuItem;
        private ToolStripMenuItem beendenF4ToolStripMenuItem;
        private ToolStripMenuItem infoToolStripMenuItem;
        private ToolStripMenuItem überTHSTimetrackerToolStripMenuItem;
        private Panel panel6;
        private Label lAkkuLs2;
        private Label lAkkuLs1;
        private Label lAkkuBasis;
        private Label LCD3;
        private Label LCD2;
        private Label LCD4;
        private Label LCD1;
        private Panel panel1;
        private ProgressBar pgbLs2;
        private ProgressBar pgbBasis;
        private ProgressBar pgbLs1;
        private ToolStripLabel toolStripLabel18;
        private ToolStripButton tsBtnWkListPrint;
        private ToolStripButton tsBtnWkListExport;
        private ToolStripLabel toolStripLabel19;
        private GroupBox gbExtrasStartgebuehr;
        private RadioButton rbExtrasTurnierGebuehren;
        private RadioButton rbExtrasAllgebuehren;
        private Panel panel4;
        private BindingNavigator navStartgebuehren;
        private ToolStripButton tsBtnGebuehrPlus;
        private ToolStripLabel bindingNavigatorCountItem;
        private ToolStripButton tsBtnGebuehrDelete;
        private ToolStripButton bindingNavigatorMoveFirstItem;
        private ToolStripButton bindingNavigatorMovePreviousItem;
        private ToolStripSeparator bindingNavigatorSeparator;
        private ToolStripTextBox bindingNavigatorPositionItem;
        private ToolStripSeparator bindingNavigatorSeparator1;
        private ToolStripButton bindingNavigatorMoveNextItem;
        private ToolStripButton bindingNavigatorMoveLastItem;
        private ToolStripSeparator bindingNavigatorSeparator2;
        private DataGridView dgvExtrasStartgebuehr;
        private CheckBox cbHfdEdit;
        private CheckBox cbHdEdit;
        private CheckBox cbHfdNeu;
        private Label label79;
        private TextBox tbHfdId;
        private CheckBox cbHdNeu;
        private Button btnAwRecalc;
        private Button btnTurnier;
        private Panel panelMainTurnier;
        private TabControl tabControlTurnier;
        private TabPage tabMainTurnier;
        private Label label231;
        private TabControl tabTurnier;
        private TabPage tabTurnierTeams;
        private ComboBox cbTeamList;
        private BindingNavigator navTurnier;
        private ToolStripLabel navTurnierCountItem;
        private ToolStripButton navTurnierMoveFirstItem;
        private ToolStripButton navTurnierMovePreviousItem;
        private ToolStripSeparator navTurnierSeparator;
        private ToolStripTextBox navTurnierPositionItem;
        private ToolStripSeparator navTurnierSeparator1;
        private ToolStripButton navTurnierMoveNextItem;
        private ToolStripButton navTurnierMoveLastItem;
        private ToolStripLabel toolStripLabel2;
        private ToolStripButton navTurnierAddNewItem;
        private ToolStripButton navTurnierDeleteItem;
        private ToolStripLabel toolStripLabel14;
        private ToolStripLabel toolStripLabel12;
        private ToolStripLabel toolStripLabel13;
        private ToolStripButton navTurnierDown;
        private ToolStripButton navTurnierUp;
        private DataGridView dgTurTeams;
        private TabPage tabTurnierMannschaften;
        private BindingNavigator navMannschaften;
        private ToolStripLabel toolStripLabel4;
        private ToolStripButton toolStripButton17;
        private ToolStripButton toolStripButton22;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripTextBox toolStripTextBox6;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton toolStripButton23;
        private ToolStripButton toolStripButton24;
        private ToolStripLabel toolStripLabel6;
        private DataGridView dgvMannschaften;
        private TabPage tabTurnierFormulare;
        private GroupBox groupBox2;
        private Button button26;
        private Button button20;
        private Label label117;
        private GroupBox groupBox4;
        private Button button5;
        private Button button4;
        private Button button3;
        private Button btnPrtPrfLeiter;
        private Button btnPrtStatistik;
        private GroupBox gbFormularPrtButtons;
        private Button btnPrtBewertungVK;
        private Button btnPrtHilfspersonal;
        private Button btnStartNoNeuvergabe;
        private Button btnPrtZahlliste;
        private Button btnPrtMeldekarten;
        private Label label116;
        private Button btnPrtStarterlisten;
        private Button btnPrtKontrollliste;
        private Button btnPrtIdentListe;
        private GroupBox gbTurnier;
        private Label label16;
        private Label lTurG1Cnt;
        private Label lTurnierGL1;
        private Label lTurVK3Cnt;
        private Label lTurnierVK3;
        private Label lTurPrfOrt;
        private Label lTurPrfAdr;
        private Button btnTurNeu;
        private Label lTurSchutz;
        private Label lTurOrt;
        private Label label33;
        private Label lTurLr2;
        private Label lTurLr1;
        private Label label31;
        private Label label30;
        /// <summary>
        /// SelectedIndex is -1 and SelectedItem is null while nothing is selected. This is also the
        /// state right after the Items collection is cleared.
        /// </summary>
        private ComboBox cbTurnierAuswahl;
        private Label lTurPrfl;
        private Label label21;
        private Label lTurHlCnt;
        private Label lTurShyCnt;
        private Label lTurQscCnt;
        private Label lTurCscCnt;
        private Label lTurVK2Cnt;
        private Label lTurVK1Cnt;
        private Label lTurG5Cnt;
        private Label lTurG2Cnt;
        private Label lTurnierHL;
        private Label lTurnierSHY;
        private Label lTurnierQSC;
        private Label lTurnierCSC;
        private Label lTurnierVK2;
        private Label lTurnierVK1;
        private Label lTurnierGL5;
        private Label lTurnierGL2;
        private Label lTurnierTeamsCnt;
        private Label lTurnierTeams;
        private Label lTurZusatz;
        private Label label10;
        private Label label9;
        private Label lTurDatum;
        private GroupBox gbTurnierNeu;
        private ListBox lbNtPrfL;
        private TextBox tbNtPrfL;
        private Button btnTurSave;
        private Button btnTurAbbruch;
        private TextBox tbNtOrt;
        private Label label32;
        /// <summary>
        /// Despite the tb prefix this is a DateTimePicker, like tbNtDatumBis. The two controls do
        /// not constrain each other, so tbNtDatumBis can hold an earlier date than tbNtDatum unless
        /// code checks it.
        /// </summary>
        private DateTimePicker tbNtDatum;
        private Button btnTurnierAddPrl;
        private TextBox tbNtLr2;
        private Label label29;
        private TextBox tbNtLr1;
        private Label label28;
        private Label label27;
        private Label label25;
        private TextBox tbNtBem;
        private Label label24;
        private Label label23;
        private TextBox tbNtBez;
        private TabPage tabStammTeams;
        private GroupBox gbTeamsListe;
        private BindingNavigator navTeams;
        private ToolStripLabel toolStripLabel9;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton8;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripTextBox toolStripTextBox4;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripButton toolStripButton9;
        private ToolStripButton toolStripButton10;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripButton tSBtnTeamsImport;
        private DataGridView dgvTeamsListe;
        private GroupBox gbTeams;
        private ListBox lbTeam;
        private GroupBox groupBox11;
        private Label lTeamStartnr;
        private ComboBox cbTeamStartnr;
        private GroupBox groupBox10;
        private CheckBox cbNTeamVK1;
        private CheckBox cbNTeamG2;
        private CheckBox cbNTeamG5;
        private CheckBox cbNTeamVK2;
        private CheckBox cbNTeamCSC;
        private CheckBox cbNTeamG1;
        private CheckBox cbNTeamQSC;
        private CheckBox cbNTeamVK3;
        private CheckBox cbNTeamSHY;
        private CheckBox cbNTeamHL;
        private GroupBox gbTeamCsc;
        private Label lCscVorlaeufig;
        private Label lCscStartNo;
        private Label label78;
        private TextBox tbTeamCscMannschaft;
        private Label lTeamCscSek3HundName;
        private Label lTeamCscSek2HundName;
        private Label lTeamCscSek1HundName;
        private Label lTeamCscSek3HfName;
        private Label lTeamCscSek2HfName;
        private Label lTeamCscSek1HfName;
        private RadioButton rbTeamCscSek3;
        private RadioButton rbTeamCscSek2;
        private RadioButton rbTeamCscSek1;
        private Label label45;
        private Button btnTeamRemove;
        private TextBox tbTeamBemerkung;
        private Label label40;
        private GroupBox gbHf;
        private Label lHfVerein;
        private Label lHfAk;
        private Label label38;
        private GroupBox groupBox3;
        private RadioButton rbHfFemale;
        private RadioButton rbHfMale;
        private Label label37;
        private TextBox tbHfMtglnr;
        private Label label36;
        private Label label34;
        private TextBox tbHfNachname;
        private TextBox tbHfVorname;
        private Label label11;
        private Button btnTeamEdit;
        private GroupBox gbHund;
        private MaskedTextBox mtbHundImpfdatum;
        private GroupBox groupBox7;
        private RadioButton rbHundHuendin;
        private RadioButton rbHundRuede;
        private Label lHundWurftag;
        private Label label119;
        private TextBox tbHundZbNr;
        private GroupBox groupBox5;
        private RadioButton rbHundMaxi;
        private RadioButton rbHundMini;
        private Label label41;
        private Label label42;
        private TextBox tbHundChipnr;
        private TextBox tbHundName;
        private Label label43;
        private Label label39;
        private GroupBox groupBox9;
        /// <summary>
        /// Text in this box is a string. decimal.Parse uses the current culture, so "12,50" reads
        /// as 12.5 under a German culture but as 1250 under the invariant culture, where the comma
        /// is a group separator.
        /// </summary>
        private TextBox tbTeamStartgebuehr;
        private CheckBox cbTeamErmaessigt;
        private Label label71;
        private CheckBox cbTeamBezahlt;
        private GroupBox gbTeamShy;
        private Label lShyVorlaeufig;
        private Label lShyStartNo;
        private Label label81;
        private TextBox tbTeamShyMannschaft;
        private Label lTeamShySek2HundName;
        private Label lTeamShySek1HundName;
        private Label lTeamShySek2HfName;
        private Label lTeamShySek1HfName;
        private RadioButton rbTeamShySek2;
        private RadioButton rbTeamShySek1;
        private Label label47;
        private Button btnTurImport;
        private Button btnTurnierAddLr2;
        private Button btnTurnierAddLr1;
        private Label lHfId;
        private Label lHdId;
        private ToolStripMenuItem backupToolStripMenuItem;
        private ToolStripMenuItem sicherungToolStripMenuItem;
        private ToolStripMenuItem wiederherstellungToolStripMenuItem;
        /// <summary>
        /// The file and folder dialogs return a DialogResult from ShowDialog. FileName or
        /// SelectedPath is only meaningful when that result is DialogResult.OK.
        /// </summary>
        private SaveFileDialog saveFileDlg;
        private FolderBrowserDialog folderBrowserDlg;
        private OpenFileDialog openFileDlg;
        /// <summary>
        /// Declared as a plain TextBox despite the mtb prefix, so no input mask applies. The same
        /// holds for mtbWkGlLaufzeit, and any time text typed here has to be validated when it is
        /// parsed.
        /// </summary>
        private TextBox mtbWkTime;
        private Label LCD4_1;
        private Label label80;
        private CheckBox cbLerrraum;
        private ProgressBar pBarLoadTurnier;
        private Button btnTurEdit;
        private CheckBox cbNtNewStartNr;
        private ListBox lbHd;
        private Label lTitle;
        private TextBox tbCscStartNo;
        /// <summary>
        /// A PrintPreviewDialog shows the document assigned to its Document property. Opening the
        /// preview runs that document's print events once, and a later real print runs them again
        /// from the start.
        /// </summary>
        private PrintPreviewDialog printPreviewDlg;
        private Button btnPrtWkStatistik;
        private ComboBox cbNtVeranstalter;
        private Label label82;
        private Label lTurVeranstalter;
        private Label label84;
        private Label lKG;
        private DateTimePicker tbNtDatumBis;
        private Label label44;
        private Label label70;
        private Label label46;
        private Label lTurKg;
        private Label lTurLV;
        private TextBox textBox1;
        private Label label73;
        private Label label72;
        private Label label76;
        private Label lTurVerband;
        private Label label75;
        private ListBox lbHfd;
        private BindingNavigator bNavVereine;
        private ToolStripLabel toolStripLabel20;
        private ToolStripButton tsBtnVereinDelete;
        private ToolStripButton toolStripButton41;
        private ToolStripButton toolStripButton42;
        private ToolStripSeparator toolStripSeparator21;
        private ToolStripTextBox toolStripTextBox9;
        private ToolStripSeparator toolStripSeparator22;
        private ToolStripButton toolStripButton43;
        private ToolStripButton toolStripButton44;
        private ToolStripSeparator toolStripSeparator23;
        private ToolStripButton tsBtnVereinSave;
        private GroupBox groupBox12;
        private Label label98;
        private Label label97;
        private Label label96;
        private Label label95;
        private Label label94;
        private TextBox tbEtikettenOffsetX;
        private TextBox tbEtikettenOffsetY;
        private Label label93;
        private ComboBox cbEtikettenTyp;
        private Panel panel5;
        private TextBox tbEtikettenVDif;
        private TextBox tbEtikettenHeight;
        private TextBox tbEtikettenTop;
        private TextBox tbEtikettenHDif;
        private TextBox tbEtikettenWidth;
        private TextBox tbEtikettenLeft;
        private BindingNavigator bNavEtiketten;
        private ToolStripLabel toolStripLabel21;
        private ToolStripButton tsBtnEtikettDelete;
        private ToolStripButton toolStripButton48;
        private ToolStripButton toolStripButton49;
        private ToolStripSeparator toolStripSeparator24;
        private ToolStripTextBox toolStripTextBox10;
        private ToolStripSeparator toolStripSeparator25;
        private ToolStripButton toolStripButton50;
        private ToolStripButton toolStripButton51;
        private ToolStripSeparator toolStripSeparator26;
        private ToolStripButton tsBtnEtikettSave;
        private GroupBox gbExtrasKg;
        private ComboBox cbKgBezeichnung;
        private Label label88;
        private GroupBox gbExtrasVerbaende;
        private ComboBox cbVerbandBezeichnung;
        private Label label92;
        private GroupBox gbExtrasVereine;
        private ComboBox cbVereinName;
        private Label label89;
        private TextBox tbVereinWeb;
        private Label label90;
        private TextBox tbVereinEmail;
        private Label label86;
        private TextBox tbVereinTelefon;
        private Label label87;
        private TextBox tbVereinAnsprechpartner;
        private Label label83;
        private Label label77;
        private Label label74;
        private ComboBox cbVereinKg;
        private ComboBox cbVereinVerband;
        private Label label106;
        private ComboBox cbEtikettenId;
        private Label label118;
        private TextBox tbEtikettenVorlage;
        private ToolStripButton tsBtnGebuehrSave;
        private ComboBox cbEtikettenWk;
        private TextBox tbKgBezeichnung;
        private TextBox tbVerbandBezeichnung;
        private TextBox tbVereinVerband;
        private TextBox tbVereinKg;
        private TextBox tbVereinName;
        private Label lVereinId;
        private Label lKgId;
        private Label lVerbandId;
        private ListBox lbExtras;
        private ToolStripButton tsBtnEtikettPlus;
        private ToolStripButton toolStripButton11;
        private ListBox lbNt;
        private Button btnWkVkAbbr;
        private GroupBox gbWkGlLaeufe;
        private Button btnWkGlAbbr;
        private TextBox mtbWkGlLaufzeit;
        private Button btnWkGlAbbruch;
        private TextBox tbWkGlDis;
        private Label label2;
        private Button btnWkGlDis;
        private Label label48;
        private Button btnWkGlSave;
        private GroupBox gbWkGehorsam;
        private Button btnWkGehorsamAbbr;
        private Button btnWkGehorsamAbbruch;
        private TextBox tbWkGhDis;
        private Label label50;
        private Button btnWkGehorsamDis;
        private Label label52;
        private Button btnWkGehorsam4;
        private Button btnWkGehorsam3;
        private Button btnWkGehorsam2;
        /// <summary>
        /// These boxes hold text, so arithmetic needs parsing. int.Parse throws FormatException on
        /// an empty or non-numeric box, while int.TryParse returns false and leaves the result at
        /// 0.
        /// </summary>
        private TextBox tbWkGehorsam3;
        private TextBox tbWkGehorsam2;
        private TextBox tbWkGehorsam4;
        private Button btnWkGehorsam1;
        private Label lWkGehorsamDesc1;
        private Button btnWkGehorsamSave;
        private TextBox tbWkGehorsamGesamt;
        private Label lWkGehorsamDesc2;
        private TextBox tbWkGehorsam1;
        private Label lWkGehorsamDesc4;
        private Label lWkGehorsamDesc3;
        private ListBox lbPrf;
        private CheckBox cbTeamSonstiges;
        private CheckBox cbTeamZelt;
        private CheckBox cbTeamMobil;
        private Label label120;
        private TextBox tbTeamSonstGebuehr;
        private Label label91;
        private CheckBox cbNTeamDK1;
        private CheckBox cbNTeamDK2;
        private CheckBox cbNTeamDK3;
        private Panel panel7;
        private CheckBox cbNtDk3;
        private CheckBox cbNtDk2;
        private CheckBox cbNtDk1;
        private CheckBox cbNtVk3;
        private CheckBox cbNtG1;
        private Label label26;
        private CheckBox cbNtHl;
        private CheckBox cbNtShy;
        private CheckBox cbNtQsc;
        private CheckBox cbNtCsc;
        private CheckBox cbNtVk2;
        private CheckBox cbNtVk1;
        private CheckBox cbNtG5;
        private CheckBox cbNtG2;
        private Label lTurDK3Cnt;
        private Label lTurnierDK3;
        private Label lTurDK2Cnt;
        private Label lTurDK1Cnt;
        private Label lTurnierDK2;
        private Label lTurnierDK1;
        private ToolStripMenuItem tsMiAktivieren;
        private Label lVersionTyp;
        private Label lVersion;
        private ToolStripMenuItem aufUpdatePrüfenToolStripMenuItem;
        private TextBox tbNtKg;
        private ComboBox cbNtVerband;
        private ComboBox cbNtKg;
        private Button btnTurDelete;
        private Label lTurDSSCnt;
        private Label lTurBJSCnt;
        private Label lTurBJKCnt;
        private Label lTurDSLCnt;
        private Label lTurBJLCnt;
        private Label lTurCCLCnt;
        private Label lTurCCKCnt;
        private Label lTurCCSCnt;
        private Label lTurDSKCnt;
        private Label lTurVOBCnt;
        private Label label133;
        private Label lTurVOACnt;
        private Label label131;
        private Label lTurPVK3Cnt;
        private Label lTurnierPVK3;
        private Label lTurPVK2Cnt;
        private Label lTurPVK1Cnt;
        private Label lTurnierPVK2;
        private Label lTurnierPVK1;
        /// <summary>
        /// Each CheckBox is independent, unlike RadioButtons. Any rule on which options may be
        /// checked together has to be enforced by code.
        /// </summary>
        private CheckBox cbNtVoB;
        private CheckBox cbNtVoA;
        private Label label124;
        private CheckBox cbNtCCL;
        private CheckBox cbNtCCK;
        private CheckBox cbNtCCS;
        private CheckBox cbNtDSK;
        private CheckBox cbNtDSS;
        private CheckBox cbNtDSL;
        private CheckBox cbNtBJK;
        private CheckBox cbNtBJS;
        private CheckBox cbNtBJL;
        private CheckBox cbNtPVK3;
        private CheckBox cbNtPVK2;
        private CheckBox cbNtPVK1;
        private Panel panel8;
        private Label label141;
        private CheckBox cbNTeamDSS;
        private CheckBox cbNTeamDSK;
        private CheckBox cbNTeamDSL;
        private CheckBox cbNTeamBJS;
        private CheckBox cbNTeamBJK;
        private CheckBox cbNTeamBJL;
        private CheckBox cbNTeamCCS;
        private CheckBox cbNTeamCCK;
        private CheckBox cbNTeamCCL;
        private CheckBox cbNTeamPVk3;
        private CheckBox cbNTeamPVk1;
        private CheckBox cbNTeamPVk2;
        private CheckBox cbNTeamVoB;
        private CheckBox cbNTeamVoA;
        private Label label142;
        private Label label144;
        private Panel pPrtOptions;
        private GroupBox gbPrtOptions;
        private Button btnPrtOptPrint;
        private Label label150;
        private ComboBox cbPrtOptMs;
        private Label label146;
        private ComboBox cbPrtOptStartNr;
        private Label label145;
        private ComboBox cbPrtOptDsz;
        private Button btnPrtStartlEwSp;
        private Button btnPrtVoRb;
        private Button btnPrtVoListen;
        private CheckBox cbNtPDk3;
        private CheckBox cbNtPDk2;
        private CheckBox cbNtPDk1;
        private Label lTurPDK3Cnt;
        private Label lTurnierPDK3;
        private Label lTurPDK2Cnt;
        private Label lTurPDK1Cnt;
        private Label lTurnierPDK2;
        private Label lTurnierPDK1;
        private Label label151;
        private CheckBox cbNTeamPDK1;
        private CheckBox cbNTeamPDK2;
        private CheckBox cbNTeamPDK3;
        private Panel pPrtAblaufplan;
        private Button btnPrtAblaufplan;
        private Label label153;
        private Label label152;
        private Button btnPrtZeitplan;
        private Label label130;
        private Label label129;
        private Label label126;
        private ComboBox cbStartNrBis;
        private ComboBox cbStartNrVon;
        private ComboBox cbPrtDszPart;
        private ComboBox cbPrtDisziplin;
        private MaskedTextBox mtbUhrzeit;
        /// <summary>
        /// NumericUpDown.Value is a decimal, limited to Minimum through Maximum. Setting a value
        /// outside that range throws ArgumentOutOfRangeException, while values typed by the user
        /// are clamped into the range.
        /// </summary>
        private NumericUpDown nupdwnUhrzeit;
        private RichTextBox rtbAblauf;
        private Button btnPrtAblauf;
        private RichTextBox rtbAuswVkD;
        private RichTextBox rtbAuswDkD;
        private Label label154;
        private CheckBox cbNtSVk;
        private Label lTurSVkCnt;
        private Label lTurnierSVk;
        private CheckBox cbNTeamSVk;
        private Label lTurnierDsS;
        private Label lTurnierDsL;
        private Label lTurnierDsK;
        private Label lTurnierBjS;
        private Label lTurnierBjL;
        private Label lTurnierBjK;
        private Label lTurnierCcS;
        private Label lTurnierCcL;
        private Label lTurnierCcK;
        private Label label155;
        private Label label132;
        private Panel pWkLength;
        private Label label136;
        private Label label134;
        private TextBox tbWkParcoursLength;
        private TabPage tabAuswCaniCross;
        private TabPage tabAuswBikeJoering;
        private TabPage tabAuswDogScooter;
        private TabPage tabAuswSVk;
        private RichTextBox rtbAuswSVkD;
        private Label label121;
        private Label label122;
        private RichTextBox rtbAuswSVkH;
        private RichTextBox rtbAuswCcD;
        private Label label123;
        private Label label125;
        private RichTextBox rtbAuswCcH;
        private RichTextBox rtbAuswBjD;
        private Label label127;
        private Label label128;
        private RichTextBox rtbAuswBjH;
        private RichTextBox rtbAuswDsD;
        private Label label135;
        private Label label137;
        private RichTextBox rtbAuswDsH;
        private Button btnPrtBewertungGL;
        private Button btnTeamNew;
        /// <summary>
        /// A SerialPort raises DataReceived on a thread-pool thread, not on the UI thread. Handlers
        /// must marshal updates to controls through Invoke or BeginInvoke. The field is public, so
        /// code outside the form can open or close this port.
        /// </summary>
        public System.IO.Ports.SerialPort serialPort1;
        /// <summary>
        /// Controls read images from the list by ImageIndex or ImageKey. Reordering or removing
        /// images changes what index-based references show, whereas key-based references follow the
        /// key.
        /// </summary>
        private ImageList imageList1;
        /// <summary>
        /// Disposing this container disposes the components that were added to it. Components not
        /// added to it are not disposed through this path.
        /// </summary>
        private System.ComponentModel.IContainer components;
    }
}
