// Stand-in for the PC/SC library: the PC/SC enums and the reader state, with pcsc-lite's values.
namespace PCSC;

public enum SCardScope { User = 0, Terminal = 1, System = 2 }

public enum SCardShareMode { Exclusive = 1, Shared = 2, Direct = 3 }

[Flags]
public enum SCardProtocol { Unset = 0, T0 = 1, T1 = 2, Raw = 4, Any = T0 | T1 }

public enum SCardReaderDisposition { Leave = 0, Reset = 1, Unpower = 2, Eject = 3 }

public enum SCardError : uint
{
    Success = 0,
    Cancelled = 0x80100002,
    InvalidHandle = 0x80100003,
    UnknownReader = 0x80100009,
    Timeout = 0x8010000A,
    SharingViolation = 0x8010000B,
    NoSmartcard = 0x8010000C,
    ProtocolMismatch = 0x8010000F,
    NoService = 0x8010001D,
    ServiceStopped = 0x8010001E,
    NoReadersAvailable = 0x8010002E,
    UnresponsiveCard = 0x80100066,
    UnpoweredCard = 0x80100067,
    RemovedCard = 0x80100069,
}

/// <summary>
/// The state of one reader as GetStatusChange reads and updates it.
/// </summary>
public class SCardReaderState
{
    public string ReaderName { get; set; } = "";

    public nint CurrentStateValue { get; set; }

    public nint EventStateValue { get; set; }

    public byte[] Atr { get; set; } = [];
}
