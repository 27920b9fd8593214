using System;

namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// Return codes of the library; each file of DTM500 uses its own names, names of the same meaning share one value
    /// </summary>
    public enum GeneralCodes : int
    {
        OK = 0,
        S_OK = OK,
        NO_ERROR = OK,
        S_FALSE = 1,
        FAILED = unchecked((int)0x80004005),        //GENERAL_MEMORY_FAILED
        E_FAIL = FAILED,
        AlarmCritical = FAILED,
        E_INVALIDARG = unchecked((int)0x80070057),
        APP_E_NO_DB_INSTANCE_AVAILABLE = unchecked((int)0x80040001),
        eCMUTOBJMNGR_INTERNALERROR = unchecked((int)0x80040002),
        E_CAO_NAME_INVALID = unchecked((int)0x80040003),
        E_CSV_NOT_AVAILABLE = unchecked((int)0x80040004),
        E_DEVICE_LOCKED = unchecked((int)0x80040005),
        INT_INVALID_ARG = unchecked((int)0x80040006),
        INVALID_ARGUMENT_LENGTH = unchecked((int)0x80040007),
        INVALID_ARGUMENT_VALUE = unchecked((int)0x80040008),
        INVALID_CONVERSION = unchecked((int)0x80040009),
        LIMIT_ERROR = unchecked((int)0x8004000A),
        NO_READACCESS = unchecked((int)0x8004000B),
        VALUE_OVERFLOW = unchecked((int)0x8004000C),
        AppletItemNotFoundInCollection = unchecked((int)0x8004000D),
        ReceiveMessageBufferEmpty = unchecked((int)0x8004000E)
    }

    /// <summary>
    /// Five levels of a debug message, under the names of each file
    /// </summary>
    internal enum Severity
    {
        Error = 0,
        CRITICAL_ERROR = Error,
        ERROR = Error,
        E_ERROR = Error,
        SEV_ISSUE_INTERN = Error,
        AlarmCritical = Error,
        Warning = 1,
        WARNING = Warning,
        E_WARNINGS = Warning,
        SEV_ISSUE_GENERAL = Warning,
        AlarmMinor = Warning,
        Notice = 2,
        E_NOTICE = Notice,
        InfoLevel2 = Notice,
        Info = 3,
        E_INFORMATIONAL = Info,
        SEV_DEBUG_RECORDS = Info,
        InfoLevel3 = Info,
        Debug = 4,
        Verbose = Debug,
        DEBUG = Debug,
        E_DETAILED = Debug,
        SEV_DEBUG_OBJECTS = Debug,
        SEV_DEBUG_HALT = Debug
    }

    /// <summary>
    /// State of a record (item &&Record_State&&R) and of the connection (item &&private&&Connect)
    /// </summary>
    internal enum RecordState
    {
        IDLE = 0,
        Idle = IDLE,
        REQUEST_SEND = 1,           // read trigger
        Read = REQUEST_SEND,
        RESPONSE_RECIEVED = 2,      // write trigger
        Activate = RESPONSE_RECIEVED,
        ERROR_RESPONSE_RECIEVED = 4,
        READ_DATA_RECIEVED = 8,
        ERROR_IN_PROC = 16,
        ERROR_RECIEVED = 32,
        READ_DATA_TOO_SHORT = 64,
        ReadDone = 128,             // read request sent, answer awaited
        ActivationDone = 256,       // write request sent, answer awaited
        ReadFailure = 512,
        WriteFailure = 1024,

        NotConnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3
    }

    internal enum DataTypeId
    {
        Float = 1,
        FLOAT_PARM = Float,
        Double = 2,
        EFLOAT_PARM = Double,
        String = 3,
        STRING_PARM = String,
        Integer = 4,
        INTEGER_PARM = Integer,
        Unsigned = 5,
        UNSIGNED_PARM = Unsigned,
        Bcd = 6,
        BCD_PARM = Bcd,
        PackedString = 7,           // HART packed ASCII, 6 bits a character
        OCTETS_PARM = PackedString,
        HartDate = 8,
        HARTDATE_PARM = HartDate,
        Boolean = 9,
        BOOLEAN_PARM = Boolean,
        Octets = 10,
        OCTETSTRING_T = Octets
    }

    public enum ViewResult
    {
        OK = 0,
        S_OK = OK,
        ERROR = 1,
        S_FALSE = ERROR
    }

    public enum RecSeqStatus
    {
        StatusOk = 0,
        InvalidInput,
        InvalidRecord,
        DoesnotExist,
        NotReady,
        InternalError,
        BUSNOTAVAILABLE
    }

    internal enum FormatId
    {
        DECIMAL_T = 0,
        HEX_T,
        BINARY_LONG_T,
        TIME_T,
        ASCII_T,
        ENUMERATION
    }

    internal enum Limit
    {
        value_LIMIT = 0,            // plain range
        ARRAY_LIMIT,                // set of allowed values
        CURRENT_LIMIT               // bounds held by the items &&CurrentLimitMin&&NAME and &&CurrentLimitMax&&NAME
    }

    /// <summary>
    /// Access flags of an object: bit 0 read, bit 1 write, bit 2 local (AppletItem.IsReadable/IsWriteable)
    /// </summary>
    [Flags]
    internal enum Flags
    {
    }

    public enum SingleDataAccessType
    {
        SDA_NoneAccess = 0
    }

    public enum SequenceType
    {
        Read = 0,
        Write
    }

    public enum AppletProgress
    {
        AP_NoProgress = 0,
        AP_RecordProgress,
        AP_SequenceProgress
    }

    internal enum ParseMethod
    {
        pfSVDFile = 0
    }

    internal enum RecordTypeId
    {
        SIMPLE = 0,
        READ,
        WRITE
    }

    /// <summary>
    /// State bits of an AppletItem that a record reads and sets (AppletHelper.APPLETITEM_STATE_*)
    /// </summary>
    internal enum AppItemStates
    {
        SAME_VALUE = AppletHelper.APPLETITEM_STATE_SHADOW_2DEVICE_OK,      // shadow holds the device's value
        INITALIZED = AppletHelper.APPLETITEM_STATE_VALUE_2DEVICE_OK        // value is the device's value
    }

    /// <summary>
    /// Bits of a notification's state info
    /// </summary>
    internal enum AppletItemState
    {
        VS_WRITE_PROTECTED = 0x10,
        VS_NOT_ACCESSIBLE = 0x20
    }

    internal enum ViewEvent
    {
        Update = 0x01,
        NotifyOther = 0x02
    }

    internal static class SequenceHw
    {
        internal enum StateMachine
        {
            SEQUENCE_STATE_READY = 0,
            SEQUENCE_STATE_SEARCH_SLAVE,
            SEQUENCE_STATE_FINE_POS,
            SEQUENCE_STATE_IN_POSITION,
            SEQUENCE_STATE_DISPL_ERROR,
            SEQUENCE_STATE_SELF_TEST,
            SEQUENCE_STATE_STICK,
            SEQUENCE_STATE_WAIT_FOR_TERM,
            SEQUENCE_STATE_TERM_DONE,
            SEQUENCE_STATE_AWAKE,
            SEQUENCE_STATE_SEARCH_CDL,
            SEQUENCE_STATE_WAIT_FOR_COMMIT,
            SEQUENCE_STATE_SUSPENDED,
            SEQUENCE_STATE_SUSPEND1,
            SEQUENCE_STATE_SUSPEND2
        }
    }
}
