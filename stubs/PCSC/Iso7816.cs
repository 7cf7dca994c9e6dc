// Stand-in for the PC/SC library: ISO 7816-4 APDUs and a reader connection that exchanges them
// through pcsc-lite.
namespace PCSC.Iso7816;

/// <summary>
/// Which parts a short command APDU carries: 1 header only, 2 with Le, 3 with data, 4 with both.
/// </summary>
public enum IsoCase { Case1, Case2Short, Case3Short, Case4Short }

/// <summary>
/// Instruction byte; callers cast their own values, such as (InstructionCode)0xCA.
/// </summary>
public enum InstructionCode : byte
{
}

/// <summary>
/// A short command APDU; the protocol is the connection's, so the one given here is not kept.
/// </summary>
public class CommandApdu(IsoCase isoCase, SCardProtocol protocol)
{
    public IsoCase Case { get; } = isoCase;

    public byte CLA { get; set; }

    public InstructionCode Instruction { get; set; }

    public byte P1 { get; set; }

    public byte P2 { get; set; }

    /// <summary>
    /// Expected answer length; 0 asks for up to 256 bytes.
    /// </summary>
    public int Le { get; set; }

    public byte[]? Data { get; set; }

    public byte[] ToArray()
    {
        var apdu = new List<byte> { CLA, (byte)Instruction, P1, P2 };
        if (Case == IsoCase.Case3Short || Case == IsoCase.Case4Short)
        {
            var data = Data ?? [];
            if (data.Length == 0 || data.Length > 255)
                throw new ArgumentException($"Longueur de données invalide pour {Case} : {data.Length}");
            apdu.Add((byte)data.Length);
            apdu.AddRange(data);
        }
        if (Case == IsoCase.Case2Short || Case == IsoCase.Case4Short)
            apdu.Add((byte)Le);
        return [.. apdu];
    }

    public override string ToString() => BitConverter.ToString(ToArray()).Replace("-", " ");
}

/// <summary>
/// A response APDU: data followed by the two status bytes.
/// </summary>
public class Response
{
    private readonly byte[] _data;

    public Response(byte[] bytes)
    {
        if (bytes.Length < 2)
            throw new ArgumentException("Réponse APDU trop courte");
        _data = bytes.Take(bytes.Length - 2).ToArray();
        SW1 = bytes[bytes.Length - 2];
        SW2 = bytes[bytes.Length - 1];
    }

    public byte SW1 { get; }

    public byte SW2 { get; }

    public byte[] GetData() => _data;

    public override string ToString() => BitConverter.ToString([.. _data, SW1, SW2]).Replace("-", " ");
}

/// <summary>
/// A connection to the card of one reader; the constructor connects and throws when it cannot.
/// </summary>
public class IsoReader : IDisposable
{
    private readonly ISCardContext _context;
    private readonly SCardShareMode _shareMode;
    private readonly bool _releaseContextOnDispose;
    private nint _card;

    public IsoReader(ISCardContext context, string readerName, SCardShareMode shareMode, SCardProtocol protocol, bool releaseContextOnDispose)
    {
        _context = context;
        _shareMode = shareMode;
        _releaseContextOnDispose = releaseContextOnDispose;
        Native.Check(Native.SCardConnect(context.Handle, readerName, (nint)shareMode, (nint)protocol, out _card, out var active), "SCardConnect");
        ActiveProtocol = (SCardProtocol)(int)active;
    }

    public SCardProtocol ActiveProtocol { get; private set; }

    public Response Transmit(CommandApdu command)
    {
        var send = command.ToArray();
        var pci = new Native.IoRequest { Protocol = (nint)ActiveProtocol, PciLength = 2 * IntPtr.Size };
        var receive = new byte[258];
        nint length = receive.Length;
        Native.Check(Native.SCardTransmit(_card, ref pci, send, send.Length, IntPtr.Zero, receive, ref length), "SCardTransmit");
        return new Response(receive.Take((int)length).ToArray());
    }

    /// <summary>
    /// Connects again, the card being reset or powered down and up as initialization says.
    /// </summary>
    public void Reconnect(SCardReaderDisposition initialization)
    {
        Native.Check(Native.SCardReconnect(_card, (nint)_shareMode, (nint)SCardProtocol.Any, (nint)initialization, out var active), "SCardReconnect");
        ActiveProtocol = (SCardProtocol)(int)active;
    }

    public void Disconnect(SCardReaderDisposition disposition)
    {
        if (_card != 0)
            Native.Check(Native.SCardDisconnect(_card, (nint)disposition), "SCardDisconnect");
        _card = 0;
    }

    public void Dispose()
    {
        if (_card != 0)
            Native.SCardDisconnect(_card, (nint)SCardReaderDisposition.Leave);
        _card = 0;
        if (_releaseContextOnDispose)
            _context.Dispose();
    }
}
