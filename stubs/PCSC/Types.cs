// Stand-in for the PC/SC library: the PC/SC enums and the reader state, with pcsc-lite's values.
namespace PCSC;

public enum SCardScope { User = 0 }

public enum SCardShareMode { Shared = 2 }

[Flags]
public enum SCardProtocol { Unset = 0, T0 = 1, T1 = 2, Any = T0 | T1 }

public enum SCardReaderDisposition { Leave = 0, Reset = 1, Unpower = 2 }

public enum SCardError : uint
{
    Success = 0,
    Cancelled = 0x80100002,
    Timeout = 0x8010000A,
    NoService = 0x8010001D,
    NoReadersAvailable = 0x8010002E,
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
