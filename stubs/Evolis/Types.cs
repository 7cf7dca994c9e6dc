// Stand-in for the Evolis printer SDK: the enums and records that the VellaRio printer files name.
namespace Evolis;

public enum ReturnCode
{
    ReturnCodeSuccess = 0,
    ReturnCodeWaitingEject = -1,
    ReturnCodeWaitingInsertion = -2,
    ReturnCodePrinterNotReady = -3,
    ReturnCodeTimeoutFailure = -4,
    ReturnCodeLibraryFailure = -5,
    ReturnCodeUnknownFailure = -6,
    ReturnCodeInvalidModel = -7,
    ReturnCodePrinterNoStatus = -8,
    ReturnCodePrinterBusy = -9,
    ReturnCodePrinterUsbInUse = -10,
    ReturnCodePrinterReplyError = -11,
    ReturnCodePrinterOffline = -12,
    ReturnCodeSystemFailure = -13,
    ReturnCodeSystemBusy = -14,
    ReturnCodeSystemFsFailure = -15,
    ReturnCodeSystemNetworkFailure = -16,
    ReturnCodeSystemInvalidCertificate = -17,
    ReturnCodeCardLoadFailure = -18,
    ReturnCodeCardMoveFailure = -19,
    ReturnCodeCardCarrierFailure = -20,
    ReturnCodePcscFailure = -21,
    ReturnCodePcscReset = -22,
    ReturnCodePcscNoCard = -23,
    ReturnCodePcscConnected = -24,
    ReturnCodeAuthNotConnected = -25,
    ReturnCodeAuthForbidden = -26,
    ReturnCodeAuthSessionExpired = -27,
    ReturnCodeAuthInvalidCredential = -28,
    ReturnCodeAuthInvalidLogin = -29,
    ReturnCodeSandboxFailure = -30,
    ReturnCodeSandboxBusy = -31,
    ReturnCodeSandboxNetworkFailure = -32,
    ReturnCodeSandboxSubProtocolFailure = -33,
    ReturnCodeSandboxResponseError = -34,
    ReturnCodeSandboxSendFailure = -35,
    ReturnCodeSandboxNoActiveEvents = -36,
    ReturnCodeSandboxEvtNotActive = -37,
    ReturnCodeSandboxEvtActionNotAvailable = -38,
    ReturnCodeLaminationNotAvailable = -39,
    ReturnCodeLaminationInvalidDevice = -40,
    ReturnCodeLaminationDeviceFailure = -41,
    ReturnCodeLaminationInvalidValue = -42,
    ReturnCodeMagCannotRead = -43,
    ReturnCodeMagWriteFailure = -44,
    ReturnCodeMagNoDataRead = -45,
    ReturnCodeHttpFailure = -46,
    ReturnCodeHttpBadFormat = -47,
    ReturnCodeHttpBadRequest = -48,
    ReturnCodeHttpFailureCode = -49,
    ReturnCodeMultipsSessionDisabled = -50,
    ReturnCodeMultipsAlreadyInUse = -51,
    ReturnCodeMultipsTimeout = -52,
    ReturnCodeMultipsError = -53,
    ReturnCodeMultipsNotAvailable = -54,
    ReturnCodeSessionUnknown = -55,
    ReturnCodeTaskUnknown = -56,
    ReturnCodeTaskUnreadableOverlayParam = -57,
    ReturnCodeTaskNoImage = -58,
    ReturnCodeTaskUnknownMediaFilename = -59,
    ReturnCodeTaskInvalidParams = -60,
    ReturnCodeTaskInvalidPrintData = -61,
    ReturnCodeTaskUnavailable = -62,
    ReturnCodeTaskUnsupported = -63,
    ReturnCodeTaskCanceled = -64,
}

public enum RibbonType { Ymcko, Ymcko315, KoK, KrK, K, IdCarteKo, Obverse1, IdCarteKoColor }

public enum InputTray { Il1 }

public enum OutputTray { Ol1, El1, El3 }

public enum CardFace { Recto, Verso }

public enum CardPos { Printing, Encoder }

public enum OpenMode { None }

public class Device
{
    public string name = "";
}

public class PrinterInfo
{
    public string name = "";
    /// <summary>
    /// Bit 8: the printer ejects failed cards at the back.
    /// </summary>
    public uint ejectionCaps;
    public bool hasFlip;
    public bool hasContactLessEnc;
    public bool hasSmartEnc;
}

public class RibbonInfo
{
    public RibbonType type;
    public int remaining;
}

public class State(State.MajorState major, State.MinorState minor)
{
    public enum MajorState { OFF, READY, WARNING, ERROR }

    public enum MinorState
    {
        UNKNOWN,
        NOT_CONNECTED,
        STATUS_OFF,
        STATUS_INIT,
        STATUS_DISABLE,
        UNSUPERVISED,
        SUPERVISED,
        FLIP_DISABLE,
        EXT_RESOLUTION_ENABLE,
        FLIP_ENABLE,
        MAGNETIC_OPTION_ENABLE,
        BUSY,
        PRINTING,
        ENCODING,
        TRANSFERING,
        LAMINATING,
        PREHEATING,
        STANDBAY,
        DEEP_STANDBY,
        WAIT_PRINT_CARD,
        COOLING,
        FEEDER_OPEN,
        AVANSYA_FEEDER_OPEN,
        AVANSYA_CARDSTOCK_COVER_OPEN,
        AVANSYA_CARDSTORK_COVER_OPEN,
        RECEPTACLE_OPEN,
        EJECTOR_OPEN,
        AVANSYA_EJECT_COVER_OPEN,
        NO_CARD,
        AVANSYA_CARDSTOCK_NO_CARD,
        AVANSYA_CARDSTOCK_ALMOST_NO_CARD,
        CARD_JAM,
        AVANSYA_EJECT_JAM,
        NO_CARD_INSERTED,
        AVANSYA_CARD_JAM,
        RECEPTACLE_FULL,
        AVANSYA_RECEPTACLE_FULL,
        EJECTOR_FULL,
        AVANSYA_EJECT_FULL,
        NO_RIBBON,
        RIBBON_COMPLETED,
        AVANSYA_RIBBON_NO_COMPLETED,
        WRONG_RIBBON,
        EJECT_RIBBON,
        RIBBON_COUNT_LAST,
        UNKNOWN_RIBBON1,
        UNKNOWN_RIBBON2,
        BAD_RIBBON,
        AVANSYA_RIBBON_ERROR,
        VARNISH_COUNT_LAST,
        UNKNOWN_VARNISH,
        VARNISH_COMPLETED,
        WRONG_VARNISH,
        NO_VARNISH,
        BAD_VARNISH,
        AVANSYA_VARNISH_NO_COMPLETED,
        AVANSYA_VARNISH_ERROR,
        AVANSYA_LAM_CLEANING,
        LAMINATOR_CLEANING,
        LAM_COUNT_LAST,
        LAM_UNKNOWN_FILM,
        LAM_COVER_OPEN,
        AVANSYA_LAM_COVER_OPEN,
        LAM_AREA_FULL,
        LAM_COMPLETED,
        AVANSYA_LAM_FILM_NO_COMPLETED,
        LAM_WRONG,
        LAM_NO,
        LAM_MECA_FAILURE,
        LAM_BAD_TEMPERATURE,
        LAM_FAILURE,
        LAMINATOR_NOT_READY,
        CLEANING_IN_PROGRESS,
        CLEANING_REQUIRED,
        CLEANING_DONE,
        CLEANING_ADVANCED_DONE,
        LAST_CLEANING_EXPIRED,
        LAST_CLEANING_OVER,
        HEAD_BAD_TEMPERATURE,
        AVANSYA_RETRANSFER_BAD_TEMP,
        MAGNETIC_EMPTY,
        MAGNETIC_BAD_DATA,
        AVANSYA_MAGENTIC_READ_FAILURE,
        AVANSYA_MAGENTIC_WRITE_FAILURE,
        BAD_COMMAND,
        OPTION_NOT_AVAILABLE,
        POWER_FAILURE,
        LOCK,
        FEEDER_FAILURE,
        MECA_FAILURE,
        INTERNAL_FAILURE,
        FIRMWARE_UPDATE,
        LAMINATOR_FIRMWARE_UPDATE,
        WRONG_AREA,
        WRONG_VARNISH_AREA,
        WRONG_VARNISH_AREA_ALERT,
        VARNISH_AREA_END,
        WRONG_RIBBON_AREA,
        AREA_END,
        AVANSYA_CARDSTOCK_EMPTY,
        AVANSYA_CARDSTORK_EMPTY,
        AVANSYA_CARDSTOCK_COVER_FAILURE,
        AVANSYA_CARDSTORK_COVER_FAILURE,
        AVANSYA_CARDSTOCK_TEMPERATURE_FAILURE,
        AVANSYA_RIBBON_COMPLETED,
        AVANSYA_RIBBON_READ_ERROR,
        AVANSYA_RIBBON_ERROR_INFO,
        AVANSYA_FILM_NO_COMPLETED,
        AVANSYA_FILM_COMPLETED,
        AVANSYA_FILM_READ_ERROR,
        AVANSYA_FILM_ERROR_INFO,
        AVANSYA_BOTH_END,
        AVANSYA_BOTH_END_INFO,
        AVANSYA_REQUIRE_SERVICE_CALL,
        AVANSYA_MAGENTIC_READ_ERROR,
        AVANSYA_MAGENTIC_WRITE_ERROR,
        AVANSYA_ERROR_IC,
        AVANSYA_UNKOWN_RIBBON,
        AVANSYA_REQUEST_MANUAL,
        AVANSYA_MAGNETIC_OPTION,
        AVANSYA_MAGNETIC_OPTION_JIS2,
    }

    public MajorState GetMajorState() => major;

    public MinorState GetMinorState() => minor;
}
