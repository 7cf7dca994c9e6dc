// Stand-in for the PC/SC library: the resource manager context of pcsc-lite.
using System.Runtime.InteropServices;
using System.Text;

namespace PCSC;

/// <summary>
/// The library's ISCardContext also has members such as Release and IsValid; this stub offers only
/// the handle, the reader names and the status change.
/// </summary>
public interface ISCardContext : IDisposable
{
    nint Handle { get; }

    string[] GetReaders();

    SCardError GetStatusChange(nint timeout, SCardReaderState[] readerStates);
}

public class ContextFactory
{
    public static ContextFactory Instance { get; } = new();

    public ISCardContext Establish(SCardScope scope) => new SCardContext(scope);
}

internal sealed class SCardContext : ISCardContext
{
    public SCardContext(SCardScope scope)
    {
        Native.Check(Native.SCardEstablishContext((nint)scope, IntPtr.Zero, IntPtr.Zero, out var handle), "SCardEstablishContext");
        Handle = handle;
    }

    public nint Handle { get; private set; }

    public string[] GetReaders()
    {
        nint length = 0;
        var rc = Native.SCardListReaders(Handle, IntPtr.Zero, null, ref length);
        if ((SCardError)(uint)(long)rc == SCardError.NoReadersAvailable)
            return [];
        Native.Check(rc, "SCardListReaders");
        var buffer = new byte[length];
        Native.Check(Native.SCardListReaders(Handle, IntPtr.Zero, buffer, ref length), "SCardListReaders");
        // A multi-string: names separated by NUL, ended by an empty one.
        return Encoding.UTF8.GetString(buffer, 0, (int)length).Split(['\0'], StringSplitOptions.RemoveEmptyEntries);
    }

    public unsafe SCardError GetStatusChange(nint timeout, SCardReaderState[] readerStates)
    {
        var states = new Native.ReaderState[readerStates.Length];
        try
        {
            for (int i = 0; i < states.Length; i++)
            {
                states[i].Reader = Marshal.StringToHGlobalAnsi(readerStates[i].ReaderName);
                states[i].CurrentState = readerStates[i].CurrentStateValue;
            }
            var error = Native.Check(Native.SCardGetStatusChange(Handle, timeout, states, states.Length), "SCardGetStatusChange");
            if (error == SCardError.Success)
            {
                for (int i = 0; i < states.Length; i++)
                {
                    readerStates[i].EventStateValue = states[i].EventState;
                    var atr = new byte[Math.Min((int)states[i].AtrLength, 33)];
                    fixed (byte* source = states[i].Atr)
                        Marshal.Copy((IntPtr)source, atr, 0, atr.Length);
                    readerStates[i].Atr = atr;
                }
            }
            return error;
        }
        finally
        {
            foreach (var state in states)
                Marshal.FreeHGlobal(state.Reader);
        }
    }

    public void Dispose()
    {
        if (Handle != 0)
            Native.SCardReleaseContext(Handle);
        Handle = 0;
    }
}
