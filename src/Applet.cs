/*
 * Builds and coordinates one device applet from a parsed description file. An item manager, a
 * record manager and a sequence manager are created together in InitializeApplet, and the IApplet
 * calls are routed to whichever of them does the work. InitializeApplet creates all three
 * managers, so it has to run before any other call. The managers share one description-file
 * parser, a back-reference to this Applet and the database instance in objFbInstanceData. Uploads
 * and downloads first set a private "started" item and then queue the upload or download sequence,
 * and progress from the managers comes back through eventProgress. AppletHelper holds the shared
 * constants and the tracing helper that all of these parts use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;

namespace DRAVEVIO.DTM500.Library
{
    #region AppletHelper class

    //-----------------------------------------------------------------
    // E x p o r t e d   A p p l e t H e l p e r   C L A S S
    //-----------------------------------------------------------------
    internal class AppletHelper
    {

        #region internal Class data

        /// <summary>
        /// Shared tracing and debug-message sink used by Applet and the managers. It is fetched
        /// once when AppletHelper is first touched.
        /// </summary>
        internal static DTGDebuggerHelper objDTGDebuggerHelper = DTGDebuggerHelper.GetInstance;

        //used for Database operation
        internal const string DATABASESEPARATOR = "\t";
        internal const string DATABASEVALID = "Valid:";
        internal const string DATABASEPROTCNT = "ProtCnt:";

        //used in message with SrcTEWMessage object
        internal const string CLOSEFORMMSG = "fncCloseForm:";

        //used for AcitveForms database
        internal const string ACTIVEFORMSNUMBERPREFIX = "\0";
        internal const string ACTIVEFORMSNUMBERPOSTFIXANDNAMEPREFIX = "\t";
        internal const string ACTIVEFORMSNAMEPOSTFIX = "\u0008";
        /// <summary>
        /// Char form of ACTIVEFORMSNAMEPOSTFIX, usable for Split or IndexOf calls. The two must
        /// hold the same character.
        /// </summary>
        internal const char ACTIVEFORMSNAMEPOSTFIXCHAR = '\u0008';

        internal const string NULLCHARSTRING = "\0";
        /// <summary>
        /// Char and string forms of the same null character. Keep them in step if either changes.
        /// </summary>
        internal const char NULLCHAR = '\0';
        internal const string FOURNULLCHARSTRING = "\\0000";
        internal const char TABCHAR = '\t';

        internal const string READCHARSTRING = "r";
        internal const string WRITECHARSTRING = "w";

        /// <summary>
        /// Positions of the date fields within a date array: year first at 0, then month at 1, then
        /// day at 2.
        /// </summary>
        internal const int HARTDATE_DAY_IDX = 2;
        internal const int HARTDATE_MONTH_IDX = 1;
        internal const int HARTDATE_YEAR_IDX = 0;

        internal const string FORWARDSLASH = "/";

        internal const string SPACE = " ";
        internal const string DOUBLEAMPERSAND = "&&";

        /// <summary>
        /// Each abbreviation is three letters followed by a space, so the entries start at
        /// multiples of four characters. For example, "Mar" starts at index 8 and "Dec" at index
        /// 44.
        /// </summary>
        internal const String ENG3MONTH = "Jan Feb Mar Apr May Jun Jul Aug Sep Oct Nov Dec";

        /// <summary>
        /// Marks a handle that has not been looked up yet. Applet starts
        /// intUploadDownloadStartedHandle at this value.
        /// </summary>
        internal const int INVALID_HANDLE = -1;

        //define in OSDefines.h (I only need to check stack overflow depth for record manager)
        internal const int MAXIMUM_CALL_STACK = 33;

        //state values   AtAppletItemM.hxx
        internal const int FLAGS_PRIVATE_APPLET_ITEM = (1 << 14);

        /// <summary>
        /// The two shadow bits occupy bits 0 and 1, so APPLETITEM_STATE_SHADOW_BITS is 0x03.
        /// </summary>
        internal const byte APPLETITEM_STATE_SHADOW_2DEFAULT_OK = 1 << 0;
        internal const byte APPLETITEM_STATE_SHADOW_2DEVICE_OK = 1 << 1;
        internal const byte APPLETITEM_STATE_SHADOW_BITS =
            (APPLETITEM_STATE_SHADOW_2DEFAULT_OK | APPLETITEM_STATE_SHADOW_2DEVICE_OK);
        /// <summary>
        /// The value bits run from bit 2 to bit 7, so all of the state flags fit in one byte.
        /// PROTECTED is 0x80, and VALUE_OK_BITS combines 0x04, 0x08 and 0x10 into 0x1C.
        /// </summary>
        internal const byte APPLETITEM_STATE_VALUE_2DEFAULT_OK = 1 << 2;
        internal const byte APPLETITEM_STATE_VALUE_2DEVICE_OK = 1 << 3;
        internal const byte APPLETITEM_STATE_VALUE_2FILE_OK = 1 << 4;
        internal const byte APPLETITEM_STATE_VALUE_INVALID = 1 << 5;
        internal const byte APPLETITEM_STATE_VALUE_PUT_ENABLED = 1 << 6;
        internal const byte APPLETITEM_STATE_VALUE_PROTECTED = 1 << 7;
        internal const byte APPLETITEM_STATE_VALUE_OK_BITS =
            (APPLETITEM_STATE_VALUE_2DEFAULT_OK | APPLETITEM_STATE_VALUE_2DEVICE_OK | APPLETITEM_STATE_VALUE_2FILE_OK);

        /// <summary>
        /// Prefixes that mark hexadecimal and binary text.
        /// </summary>
        internal const string HEXPREFIX = "0x";
        internal const string BINPREFIX = "0b";

        //Sequence manager
        internal const string SEQ_UPLOAD = "upload";
        /// <summary>
        /// Sequence names that Applet tests with case-insensitive comparisons to decide when to set
        /// the UploadDownloadStarted item.
        /// </summary>
        internal const string SEQ_DOWNLOAD = "download";

        //Form manager
        internal const string STARTALWAYSVIEW = "StartAlwaysView";

        //Sequence Manger
        internal const int UL_IDX_MASK = 0x00ffffff;
        /// <summary>
        /// The low 24 bits of a value carry an index, and the bits above them carry flags: bit 24
        /// for sequence control and bit 25 for record state. For example, 0x02000012 &amp;
        /// UL_IDX_MASK gives index 0x12 with the record-state flag set. UL_SQM_SELFNOTIFY is both
        /// flags together, 0x03000000.
        /// </summary>
        internal const int UL_SQM_SEQUENCE_CONTROL = 0x01000000;
        internal const int UL_SQM_RECORD_STATE = 0x02000000;
        internal const int UL_SQM_SELFNOTIFY = UL_SQM_RECORD_STATE | UL_SQM_SEQUENCE_CONTROL;

        //from  asim/sgm.hxx,used in SequenceManager
        internal const int APP_E_NO_DB_INSTANCE_AVAILABLE = 0x0001;  // No Database available

        internal const int AIT_E_INVALID_BUFF_SIZE = 0x0001; // destination/source buffer size
        internal const int AIT_E_INVALID_TYPE = 0x0002; // type
        internal const int AIT_E_INVALID_DATA = 0x0003; // data
        internal const int AIT_E_INVALID_DATA_SIZE = 0x0003;  // data
        internal const int AIT_E_NO_DATA_AVAILABLE = 0x0003;  // data
        internal const int AIT_E_OUT_OF_RANGE = 0x0003;  // data
        internal const int AIT_E_ACCESS_DENIED = 0x0003;  // put not enabled

        internal const int AIM_E_ITEM_NOT_EXIST = 0x0003;

        internal const int RCM_NO_CSERVER_AVAILABLE = 0x0003; // unknown device

        /** defined in SeqobJ.hxx constants representing errors in sequence manager */
        internal const int SQM_E_ITEM_NOT_EXIST = 0x0003;
        internal const int SQM_BUSY = 0x63;
        internal const int SQM_NOT_NEEDED = 0x63;

        //define in asim\armh.hxx
        internal const int FLAG_EX_REGISTERED_ITEM = (1 << 15);

        private AppletHelper()
            : base()
        {

        }

        #endregion

    }

    #endregion

    #region Applet class

    //-----------------------------------------------------------------
    // E x p o r t e d   A p p l e t   C L A S S
    //-----------------------------------------------------------------
    public sealed class Applet : IApplet, IDisposable
    {
        #region private Class Data

        /// <summary>
        /// Declared as the interface, but most calls cast it to AppletItemManager. Any other
        /// implementation assigned here would make those casts throw InvalidCastException.
        /// </summary>
        private IAppletItemManager objAppItemManagerInst;
        private RecordManager objRecordManag;
        private SequenceManager objSequenceManager;

        private IFDTManagerCallback objClsTkDispatcher;

        //Databse instance access, passing to record manager and CSDron request object
        private IExposed objExposed;

        /// <summary>
        /// Created lazily by FDTParserInstance, or at the end of InitializeApplet, whichever comes
        /// first.
        /// </summary>
        private FDTParser objFDTParser;

        /// <summary>
        /// Set only when InitializeApplet finishes with NO_ERROR and cleared by Destroy. While it
        /// is true, InitializeApplet returns at once without rebuilding anything.
        /// </summary>
        private Boolean blnInitialized = false;

        //Single instance
        private static Applet objAppletInstance;

        /// <summary>
        /// Source tag passed with every trace and debug message from this class.
        /// </summary>
        private string strComponentName = "DTGSVApplet - Applet";

        /// <summary>
        /// Starts as SDA_NoneAccess. The value is only stored here and exposed through
        /// IApplet.ActiveSingleDataAccess.
        /// </summary>
        internal SingleDataAccessType objActiveSingleDataAccess;

        //database instance with file the SINGLETON App Instance
        internal IFbInstanceData objFbInstanceData;

        /// <summary>
        /// Makes Dispose run its cleanup once, even when called repeatedly.
        /// </summary>
        private Boolean blnDisposed = false;

        /// <summary>
        /// Cached handle of the "&amp;&amp;private&amp;&amp;UploadDownloadStarted" item. It is
        /// looked up on the first upload or download and reused after that.
        /// </summary>
        private int intUploadDownloadStartedHandle = AppletHelper.INVALID_HANDLE;
        #endregion

        #region IApplet Members
        //Singleton

        public IApplet GetInstance
        {
            // Lazily creates a single shared Applet that has no exposed database (null). Instances
            // built directly with the public constructor are separate objects from this shared
            // one.
            get
            {
                if (objAppletInstance == null)
                {
                    objAppletInstance = new Applet(null);
                }

                return objAppletInstance;
            }
        }
        #endregion

        /// <summary>
        /// Only stores the exposed database accessor. The managers are not built until
        /// InitializeApplet, so manager calls before then hit the null branches.
        /// </summary>
        public Applet(IExposed exposed)
        {
            objExposed = exposed;
            objActiveSingleDataAccess = SingleDataAccessType.SDA_NoneAccess;
        }

        //handle it from object even through aleady have local instance,
        //It seems that the access may raise a new applet instance from .fetch
        private GeneralCodes LoadFromDataBase()
        {
            // Returns APP_E_NO_DB_INSTANCE_AVAILABLE when no database instance was set through
            // SetDBInstance or FbInstanceDataInstance. Otherwise the item manager loads from that
            // instance.
            if (objFbInstanceData == null)
                return GeneralCodes.APP_E_NO_DB_INSTANCE_AVAILABLE;
            return ((AppletItemManager)objAppItemManagerInst).LoadFromDataBase(objFbInstanceData);
        }

        #region IApplet Members
        //cover it with IApplet
        //internal methods added to support SequenceManager

        internal SequenceManager SequenceManagerInstance
        {
            get { return objSequenceManager; }
        }

        // added to support RecordManager
        internal RecordManager RecordManagerInstance
        {
            get { return objRecordManag; }
        }
        internal IAppletItemManager AppletItemManagerInstance
        {
            get { return objAppItemManagerInst; }
        }

        /// <summary>
        /// Called by the managers to report progress. The entry name picks the progress kind:
        /// "RECORD" and "SEQUENCE" map to their own kinds, while "OBJECT" and any unknown name map
        /// to AP_NoProgress. The event is still raised in those cases, with the given percent.
        /// </summary>
        internal void subNotifyProgress(string sEntryName,
                                       int intPercent)
        {
            AppletProgress eNotifyingProgress = AppletProgress.AP_NoProgress;

            switch (sEntryName)
            {
                case "RECORD":
                    eNotifyingProgress = AppletProgress.AP_RecordProgress;
                    break;
                case "SEQUENCE":
                    eNotifyingProgress = AppletProgress.AP_SequenceProgress;
                    break;
                case "OBJECT":
                    eNotifyingProgress = AppletProgress.AP_NoProgress;
                    break;
                default:
                    break;
            }

            if (eventProgress != null)
                eventProgress(this, new EventProgressEventArgs(eNotifyingProgress, intPercent));
        }
        //support run sequence from user interface
        internal GeneralCodes StartSequence(string sSequence)
        {
            // Queues a sequence by name with both option flags false. If InitializeApplet has not
            // created the sequence manager, it returns eCMUTOBJMNGR_INTERNALERROR.
            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.Info, "Queue State:start sequence " + sSequence);
            if (objSequenceManager != null)
            {
                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.Verbose, "Queue State:objSequenceManager is not null");
                return objSequenceManager.StartSequence(sSequence, false, false);
            }
            else
            {
                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.Verbose, "Queue State:objSequenceManager is null");
                return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
            }
        }

        //support start the special view by user interface

        internal GeneralCodes StartView(string sView)
        {
            // Returns S_FALSE when the item manager does not exist yet, that is, before
            // InitializeApplet.
            if (objAppItemManagerInst != null)
                return objAppItemManagerInst.fncStartView(sView);
            return GeneralCodes.S_FALSE;
        }

        #endregion

        #region Implementation of IApplet methods

        IFbInstanceData IApplet.FbInstanceDataInstance
        {
            get { return objFbInstanceData; }
            set { objFbInstanceData = value; }
        }

        IAppletItemManager IApplet.AppletItemManagerInstance
        {
            get { return objAppItemManagerInst; }
        }

        IFDTManagerCallback IApplet.ClsTkDispatcherAccess
        {
            get { return objClsTkDispatcher; }
            set { objClsTkDispatcher = value; }
        }

        /// <summary>
        /// Creates the parser on first access, so callers can use it before InitializeApplet.
        /// </summary>
        IFDTParser IApplet.FDTParserInstance
        {
            get
            {
                if (objFDTParser == null)
                    objFDTParser = new FDTParser();
                return objFDTParser;
            }
        }

        Boolean IApplet.IsAnyActiveSequnce
        {
            get
            {
                // Treats any handle above zero as an active sequence. With no sequence manager,
                // the answer is false.
                if (objSequenceManager != null)
                    return objSequenceManager.SearchActiveSequenceHandle(false) > 0;
                return false;
            }
        }

        SingleDataAccessType IApplet.ActiveSingleDataAccess
        {
            get { return objActiveSingleDataAccess; }
            set { objActiveSingleDataAccess = value; }
        }

        /// <summary>
        /// Builds the three managers, parses the description file and runs their two-phase
        /// initialisation. It then writes the file name, path and country code into private items
        /// and starts the default view.
        /// </summary>
        GeneralCodes IApplet.InitializeApplet(string sSVDFileName, string sParameterFileName,
                                                           int iCountryCode, string LoadOptions)
        {
            //reentry and reinitialize protection
            if (blnInitialized)
                return GeneralCodes.NO_ERROR;

            // This one parser instance is handed to all three managers, so they all read the same
            // parsed description.
            IDDManager objDDM = new SVDParser();

            int intParaFileNameHandle;
            Boolean blnItemExist = false;
            string sFileName = string.Empty;
            GeneralCodes gcRetValue = GeneralCodes.S_FALSE;

            Boolean blnCommandLoadOnly = false;

            // The managers are rebuilt on every call that gets past the blnInitialized check. A
            // run that failed earlier is therefore retried from scratch.
            objAppItemManagerInst = new AppletItemManager(objExposed);
            ((AppletItemManager)objAppItemManagerInst).DDManagInstance = objDDM;

            objRecordManag = new RecordManager(objExposed);
            objRecordManag.DDInstance = objDDM;

            objSequenceManager = new SequenceManager(objExposed);
            objSequenceManager.DDInstance = objDDM;


            //add holder of Applet instance
            ((AppletItemManager)objAppItemManagerInst).AppletInstance = this;

            objRecordManag.AppItemManager = (AppletItemManager)objAppItemManagerInst;
            objRecordManag.AppletInstance = this;

            objSequenceManager.AppItemManager = (AppletItemManager)objAppItemManagerInst;
            objSequenceManager.AppletInstance = this;

            //for format item(the default code is English USA)
            ((AppletItemManager)objAppItemManagerInst).intCountryCode = iCountryCode;
            //the default is from OS
            if (iCountryCode != 0)
                ((AppletItemManager)objAppItemManagerInst).objCulture = new System.Globalization.CultureInfo(iCountryCode);

            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Info,
                             "Value of Country Code is: " + iCountryCode.ToString(((AppletItemManager)objAppItemManagerInst).objCulture));

            gcRetValue = objDDM.ReadSVDFile(ParseMethod.pfSVDFile, sSVDFileName, out sFileName);


            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Info,
                                                  "Done the SVD file parsing");

            // Options are separated by semicolons and matched without regard to case. For example,
            // "A;loadingforresourcefiles" turns on load-only mode, which later skips starting the
            // StartAlwaysView view.
            if (LoadOptions.Length > 0)
            {
                string sLoadOnly = "LoadingForResourceFiles";
                String[] strArray = LoadOptions.Split(';');
                for (int i = 0; i < strArray.Length; i++)
                {
                    if (strArray[i].Equals(sLoadOnly, StringComparison.InvariantCultureIgnoreCase))
                    {
                        blnCommandLoadOnly = true;
                        break;
                    }
                }

            }

            // Each step runs only if every earlier step returned NO_ERROR. The first pass
            // (InitFromDDM) runs for all three managers before either second pass (SecondInit)
            // starts.
            if (gcRetValue == GeneralCodes.NO_ERROR)
                gcRetValue = ((AppletItemManager)objAppItemManagerInst).fncInitFromDDM() ;
            if (gcRetValue == GeneralCodes.NO_ERROR)
                gcRetValue = objRecordManag.InitFromDDM();
            if (gcRetValue == GeneralCodes.NO_ERROR)
                gcRetValue = objSequenceManager.InitFromDDM();

            if (gcRetValue == GeneralCodes.NO_ERROR)
                gcRetValue = objRecordManag.SecondInit();
            if (gcRetValue == GeneralCodes.NO_ERROR)
                gcRetValue = objSequenceManager.SecondInit();

            // Any failure in parsing or manager initialisation returns here, before the private
            // items are written. blnInitialized stays false.
            if (gcRetValue != GeneralCodes.NO_ERROR)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Warning,
                                                  "Initialzation is not possible!");
                return gcRetValue;
            }

            //
            // Set FileName and SVD Path, if PM items exist.
            //
            gcRetValue = ((AppletItemManager)objAppItemManagerInst).FindItemByName
                             ("&&private_PM&&FileName", out intParaFileNameHandle, ref blnItemExist);
            // The file name item is written only if the description defines it. Each find
            // overwrites gcRetValue, but these results decide nothing on their own.
            if (blnItemExist)
                gcRetValue = ((AppletItemManager)objAppItemManagerInst)
                                .PutString(intParaFileNameHandle, sParameterFileName, false, true);

            gcRetValue = ((AppletItemManager)objAppItemManagerInst).FindItemByName
                             ("&&private_PM&&SVDPath", out intParaFileNameHandle, ref blnItemExist);
            if (blnItemExist)
            {
                // Only the file-name part of the description path is stored. For example,
                // "C:\data\dev.svd" becomes "dev.svd".
                gcRetValue = ((AppletItemManager)objAppItemManagerInst)
                                .PutString(intParaFileNameHandle, Path.GetFileName(sSVDFileName), false, true);
            }

            gcRetValue = ((AppletItemManager)objAppItemManagerInst).FindItemByName
                                                         ("&&private&&CountryCode", out intParaFileNameHandle, ref blnItemExist);
            if (blnItemExist)
            {
                // The country code is written twice, first as an unsigned number and then as text
                // formatted with the chosen culture.
                gcRetValue = ((AppletItemManager)objAppItemManagerInst)
                                .PutUInt(intParaFileNameHandle, (UInt32)iCountryCode, false, true, false);

                gcRetValue = ((AppletItemManager)objAppItemManagerInst)
                                .PutAsString(intParaFileNameHandle,
                                (iCountryCode).ToString(((AppletItemManager)objAppItemManagerInst).objCulture), false, true);
            }

            //start the view from file
            if (!blnCommandLoadOnly)
            {
                String sView = string.Empty;
                gcRetValue = objDDM.GetGeneralString(AppletHelper.STARTALWAYSVIEW, out sView);
                if (gcRetValue == GeneralCodes.NO_ERROR)
                {
                    gcRetValue = StartView(sView);
                }
            }

            if (gcRetValue != GeneralCodes.NO_ERROR)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Warning,
                                                  "Initialzation is not possible!");
            }

            if (objFDTParser == null)
                objFDTParser = new FDTParser();

            // Success is judged from the last assignment to gcRetValue only.
            blnInitialized = gcRetValue == GeneralCodes.NO_ERROR;

            return gcRetValue;
        }

        /// <summary>
        /// Same as the parameterless overload, except that it also returns S_FALSE when the item
        /// manager is missing. The data comes from objFbInstanceData.
        /// </summary>
        GeneralCodes IApplet.LoadFromDatabase(string sDataBase)
        {
            if (objFbInstanceData == null)
            {
                return GeneralCodes.APP_E_NO_DB_INSTANCE_AVAILABLE;
            }

            if (objAppItemManagerInst != null)
                return ((AppletItemManager)objAppItemManagerInst).LoadFromDataBase(objFbInstanceData);

            return GeneralCodes.S_FALSE;
        }


        /// <summary>
        /// Needs both a database instance and an item manager. The item manager compares the device
        /// state with the stored dataset state.
        /// </summary>
        GeneralCodes IApplet.CompareDeviceAndInstanceDatasetStatus()
        {
            if (objFbInstanceData == null)
            {
                return GeneralCodes.APP_E_NO_DB_INSTANCE_AVAILABLE;
            }

            if (objAppItemManagerInst != null)
                return ((AppletItemManager)objAppItemManagerInst).CompareDeviceAndInstanceDatasetStatus(objFbInstanceData);

            return GeneralCodes.S_FALSE;
        }
       

        /// <summary>
        /// Connect, MenuSetSlaveAddr and Disconnect each pass straight through to the record
        /// manager. Before initialisation they return eCMUTOBJMNGR_INTERNALERROR.
        /// </summary>
        GeneralCodes IApplet.Connect()
        {
            if (objRecordManag != null)
                return objRecordManag.Connect();
            return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
        }

        GeneralCodes IApplet.MenuSetSlaveAddr()
        {
            if (objRecordManag != null)
                return objRecordManag.MenuSetBusAddress();
            return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
        }

        GeneralCodes IApplet.Disconnect()
        {
            if (objRecordManag != null)
                return objRecordManag.Disconnect();
            return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
        }

        void IApplet.StartCyclicRequest(Boolean start)
        {
            // Calls the record manager directly. Unlike its neighbours, it has no null branch for
            // the time before initialisation.
            objRecordManag.StartCyclicRequest(start);
        }
       

        /// <summary>
        /// Upload from the device. It logs the user action, sets the UploadDownloadStarted item to
        /// true and then queues the "upload" sequence. The item is set before the sequence is
        /// queued.
        /// </summary>
        GeneralCodes IApplet.LoadFromDevice()
        {
            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.Verbose, "Queue State:IApplet.LoadFromDevice");
            if (objRecordManag != null)
            {
                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.Verbose, "Queue State:objRecordManag not null");
                DTGUserActionLogUtils.Log(objExposed, DTGUserActionConstants.DTM_Tooltip_FromDevice, "Start");

                if (intUploadDownloadStartedHandle == AppletHelper.INVALID_HANDLE)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.Verbose, "Queue State:intUploadDownloadStartedHandle  is invalid");
                    // The handle is resolved only once and then kept in
                    // intUploadDownloadStartedHandle for later uploads, downloads and forced
                    // sequences.
                    objAppItemManagerInst.GetItemHandle("&&private&&UploadDownloadStarted", out intUploadDownloadStartedHandle);
                }
                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.Info, "Queue State:intUploadDownloadStartedHandle value is" + intUploadDownloadStartedHandle.ToString());
                objAppItemManagerInst.fncPutBooleanValue(intUploadDownloadStartedHandle, true);

                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.Verbose, "Queue State:before start sequence");
                return StartSequence(AppletHelper.SEQ_UPLOAD);
            }
            else
            {
                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.Verbose, "Queue State:objRecordManag is null");
                return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
            }
        }

        /// <summary>
        /// Download to the device, using the same UploadDownloadStarted step as LoadFromDevice and
        /// then the "download" sequence. The user action is logged with a literal key instead of a
        /// DTGUserActionConstants member.
        /// </summary>
        GeneralCodes IApplet.SaveToDevice()
        {
            if (objRecordManag != null)
            {
                DTGUserActionLogUtils.Log(objExposed, "DTM_Tooltip_ToDevice", "Start");

                if (intUploadDownloadStartedHandle == AppletHelper.INVALID_HANDLE)
                    objAppItemManagerInst.GetItemHandle("&&private&&UploadDownloadStarted", out intUploadDownloadStartedHandle);
                objAppItemManagerInst.fncPutBooleanValue(intUploadDownloadStartedHandle, true);

                return StartSequence(AppletHelper.SEQ_DOWNLOAD);
            }
            else
                return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
        }

        GeneralCodes IApplet.LoadFromDatabase()
        {
            return LoadFromDataBase();
        }

        /// <summary>
        /// Both save calls require a database instance set beforehand. Otherwise they return
        /// APP_E_NO_DB_INSTANCE_AVAILABLE without touching the item manager.
        /// </summary>
        GeneralCodes IApplet.SaveToDatabase(string sDataBase)
        {
            if (objFbInstanceData == null)
            {
                return GeneralCodes.APP_E_NO_DB_INSTANCE_AVAILABLE;
            }
            return ((AppletItemManager)objAppItemManagerInst).SaveToDataBase(objFbInstanceData);
        }

        GeneralCodes IApplet.SaveParameterToDatabase(int iObjectHandle)
        {
            if (objFbInstanceData == null)
            {
                return GeneralCodes.APP_E_NO_DB_INSTANCE_AVAILABLE;
            }
            return ((AppletItemManager)objAppItemManagerInst).SaveParameterToDataBase(iObjectHandle);
        }

        /// <summary>
        /// Clears the parameter file name item to an empty string before loading. After an open
        /// from the database, the item no longer shows a parameter file.
        /// </summary>
        GeneralCodes IApplet.OpenFromDatabase()
        {
            if (objFbInstanceData == null || objAppItemManagerInst == null)
                return GeneralCodes.APP_E_NO_DB_INSTANCE_AVAILABLE;

            int intParaFileNameHandle = 0;
            Boolean blnItemExist = false;
            ((AppletItemManager)objAppItemManagerInst).FindItemByName
                                ("&&private_PM&&FileName", out intParaFileNameHandle, ref blnItemExist);
            ((AppletItemManager)objAppItemManagerInst).PutString(intParaFileNameHandle, "", false, true);

            return ((AppletItemManager)objAppItemManagerInst).LoadFromDataBase(objFbInstanceData);
        }

        /// <summary>
        /// Clears the parameter file name item the same way as OpenFromDatabase, then saves all
        /// items to the database instance.
        /// </summary>
        GeneralCodes IApplet.SaveAsToDatabase()
        {
            if (objFbInstanceData == null || objAppItemManagerInst == null)
                return GeneralCodes.APP_E_NO_DB_INSTANCE_AVAILABLE;

            int intParaFileNameHandle = 0;
            Boolean blnItemExist = false;
            ((AppletItemManager)objAppItemManagerInst).FindItemByName
                                ("&&private_PM&&FileName", out intParaFileNameHandle, ref blnItemExist);
            ((AppletItemManager)objAppItemManagerInst).PutString(intParaFileNameHandle, "", false, true);

            return ((AppletItemManager)objAppItemManagerInst)
                            .SaveToDataBase(objFbInstanceData);
        }

        GeneralCodes IApplet.StartView(string sView)
        {
            return StartView(sView);
        }

        GeneralCodes IApplet.Destroy()
        {
            // Clears blnInitialized first so a later InitializeApplet rebuilds everything. It then
            // tears down the record manager, the sequence manager and the item manager in that
            // order, and drops the database reference. The manager fields stay set, so Dispose can
            // still reach them afterwards.
            try
            {
                blnInitialized = false;

                if (objRecordManag != null) objRecordManag.Destroy();

                if (objSequenceManager != null) objSequenceManager.Destroy();

                if (objAppItemManagerInst != null) ((AppletItemManager)objAppItemManagerInst).Destroy();

                objFbInstanceData = null;

                return GeneralCodes.NO_ERROR;
            }
            catch (NullReferenceException ne)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Error, ne.Message + "\n" + ne.StackTrace);
                return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
            }
            catch (InvalidOperationException ioe)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Error, ioe.Message + "\n" + ioe.StackTrace);
                return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
            }
            
        }

        GeneralCodes IApplet.SetCServer(ICServerRequest objCServer)
        {
            if (objRecordManag != null)
                return objRecordManag.SetCServer(objCServer);
            return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
        }

        GeneralCodes IApplet.SetDBInstance(IFbInstanceData objDBInstance)
        {
          // Replaces the database instance without any check. Passing null makes the database
          // calls return APP_E_NO_DB_INSTANCE_AVAILABLE.
          objFbInstanceData = objDBInstance;

            return GeneralCodes.NO_ERROR;
        }

        GeneralCodes IApplet.ForceSequence(string sSequence)
        {

            // For the upload and download names (compared without regard to case), it marks
            // UploadDownloadStarted just as StartSequence does. It then queues the sequence with
            // the third option flag set to true.
            if (String.Compare(sSequence, AppletHelper.SEQ_DOWNLOAD, true) == 0 ||
                String.Compare(sSequence, AppletHelper.SEQ_UPLOAD, true) == 0)
            {
                if (intUploadDownloadStartedHandle == AppletHelper.INVALID_HANDLE)
                    objAppItemManagerInst.GetItemHandle("&&private&&UploadDownloadStarted", out intUploadDownloadStartedHandle);

                AppletItemManagerInstance.fncPutBooleanValue(intUploadDownloadStartedHandle, true);
            }
            
            if (objSequenceManager != null)
                return objSequenceManager.StartSequence(sSequence, false, true);
            return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
        }

        GeneralCodes IApplet.StartSequence(string sSequence)
        {
            // Marks UploadDownloadStarted only for "upload" or "download", for example "Upload"
            // but not "uploadAll". Every name then goes through the internal StartSequence.
            if (String.Compare(sSequence, AppletHelper.SEQ_DOWNLOAD, true) == 0 ||
                String.Compare(sSequence, AppletHelper.SEQ_UPLOAD, true) == 0)
            {
                if (intUploadDownloadStartedHandle == AppletHelper.INVALID_HANDLE)
                    objAppItemManagerInst.GetItemHandle("&&private&&UploadDownloadStarted", out intUploadDownloadStartedHandle);

                AppletItemManagerInstance.fncPutBooleanValue(intUploadDownloadStartedHandle, true);
            }
            return StartSequence(sSequence);
        }

        GeneralCodes IApplet.StartAdjust(string sSequence)
        {
            // Queues the sequence with the second option flag set to true, and does not touch the
            // UploadDownloadStarted item.
            if (objSequenceManager != null)
                return objSequenceManager.StartSequence(sSequence, true, false);
            return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
        }

        GeneralCodes IApplet.StartForm(string sViewClass)
        {
            if (objAppItemManagerInst != null)
                return ((AppletItemManager)objAppItemManagerInst).StartForm(sViewClass);
            return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
        }

        GeneralCodes IApplet.CloseForm(string sViewClass)
        {
            if (objAppItemManagerInst != null)
                return ((AppletItemManager)objAppItemManagerInst).CloseForm(sViewClass);
            return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
        }

        /// <summary>
        /// Returns S_FALSE rather than the internal-error code when the item manager does not
        /// exist.
        /// </summary>
        GeneralCodes IApplet.StartFormbyRef(ref IView objViewClass, string sViewname)
        {
            if (objAppItemManagerInst != null)
                return objAppItemManagerInst.fncStartFormbyRef(ref objViewClass, sViewname);
            return GeneralCodes.S_FALSE;
        }

        

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the record manager and the item manager once, guarded by blnDisposed. It does
        /// not call Destroy, so to run both teardowns, call Destroy and Dispose separately.
        /// </summary>
        public void Dispose()
        {
            if (!blnDisposed)
            {
                if (objRecordManag != null) objRecordManag.Dispose();
                if (objAppItemManagerInst != null) ((AppletItemManager)objAppItemManagerInst).Dispose();
                blnDisposed = true;
            }
        }

        #endregion

        #region + Events
        /// <summary>
        /// Drop event for Progress
        /// </summary>
        public event EventHandler<EventProgressEventArgs> eventProgress;
        #endregion

    }


    #endregion
}
