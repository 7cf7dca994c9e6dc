// Stand-in for the PC/SC library (namespaces PCSC and PCSC.Iso7816): only what the VellaRio card
// classes call, working through the system's libpcsclite.so.1 (pcscd). On 64-bit Linux the
// library's DWORD and LONG are 8 bytes wide, hence nint/nuint below.
using System.Runtime.InteropServices;

namespace PCSC;

internal static unsafe class Native
{
    private const string Lib = "libpcsclite.so.1";

    [StructLayout(LayoutKind.Sequential)]
    internal struct ReaderState
    {
        public IntPtr Reader;
        public IntPtr UserData;
        public nint CurrentState;
        public nint EventState;
        public nint AtrLength;
        public fixed byte Atr[33];
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct IoRequest
    {
        public nint Protocol;
        public nint PciLength;
    }

    [DllImport(Lib)] internal static extern nint SCardEstablishContext(nint scope, IntPtr reserved1, IntPtr reserved2, out nint context);
    [DllImport(Lib)] internal static extern nint SCardReleaseContext(nint context);
    [DllImport(Lib)] internal static extern nint SCardListReaders(nint context, IntPtr groups, byte[]? readers, ref nint length);
    [DllImport(Lib)] internal static extern nint SCardGetStatusChange(nint context, nint timeout, [In, Out] ReaderState[] states, nint count);
    [DllImport(Lib)] internal static extern nint SCardConnect(nint context, string reader, nint shareMode, nint preferredProtocols, out nint card, out nint activeProtocol);
    [DllImport(Lib)] internal static extern nint SCardReconnect(nint card, nint shareMode, nint preferredProtocols, nint initialization, out nint activeProtocol);
    [DllImport(Lib)] internal static extern nint SCardDisconnect(nint card, nint disposition);
    [DllImport(Lib)] internal static extern nint SCardTransmit(nint card, ref IoRequest sendPci, byte[] sendBuffer, nint sendLength, IntPtr receivePci, byte[] receiveBuffer, ref nint receiveLength);

    /// <summary>
    /// Turns a PC/SC return code into SCardError, throwing for anything but success, a time-out
    /// or a cancel.
    /// </summary>
    internal static SCardError Check(nint rc, string function)
    {
        var error = (SCardError)(uint)(long)rc;
        if (error != SCardError.Success && error != SCardError.Timeout && error != SCardError.Cancelled)
            throw new PCSCException(error, $"{function} : {error} (0x{(uint)error:X8})");
        return error;
    }
}

public class PCSCException(SCardError error, string message) : Exception(message)
{
    public SCardError SCardError { get; } = error;
}
