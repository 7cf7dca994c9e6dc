// Stand-in for the Evolis printer SDK: one virtual printer that answers like a ready one. Its
// ribbon, state, capabilities and errors are settable (Evolis.Printer). A print uses one card of
// the ribbon and, when the environment variable EVOLIS_PRINT_DIR names a folder, writes there
// each layer it received as a BMP file, face and layer in its name.
namespace Evolis;

public static class Evolis
{
    /// <summary>
    /// The one printer of this stand-in.
    /// </summary>
    public static VirtualPrinter Printer { get; set; } = new();

    public static Device[] GetDevices() => [new Device { name = Printer.Info.name }];
}

public class VirtualPrinter
{
    public PrinterInfo Info { get; set; } = new() { name = "Evolis Virtual Printer", ejectionCaps = 8, hasFlip = true, hasContactLessEnc = true, hasSmartEnc = true };

    public RibbonInfo Ribbon { get; set; } = new() { type = RibbonType.Ymcko315, remaining = 300 };

    public State State { get; set; } = new(State.MajorState.READY, State.MinorState.SUPERVISED);

    public ReturnCode LastError { get; set; } = ReturnCode.ReturnCodeSuccess;

    /// <summary>
    /// What Print returns.
    /// </summary>
    public ReturnCode PrintResult { get; set; } = ReturnCode.ReturnCodeSuccess;

    /// <summary>
    /// Names of the calls that fail, such as "SetBlack" or "EjectCard".
    /// </summary>
    public HashSet<string> Failing { get; } = [];

    public CardPos? CardPosition { get; set; }

    public InputTray? InputTray { get; set; }

    public OutputTray? OutputTray { get; set; }

    public OutputTray? ErrorTray { get; set; }

    public int Ejected { get; set; }

    public int Rejected { get; set; }

    public List<string> Commands { get; } = [];

    /// <summary>
    /// The layers of the last card printed, by face and layer name (Image, Black, Overlay).
    /// </summary>
    public Dictionary<(CardFace Face, string Layer), byte[]> LastCard { get; private set; } = [];

    public int Printed { get; private set; }

    internal bool Do(string call) => !Failing.Contains(call);

    internal ReturnCode Print(Dictionary<(CardFace, string), byte[]> layers)
    {
        if (!Do("Print"))
            return PrintResult == ReturnCode.ReturnCodeSuccess ? ReturnCode.ReturnCodePrinterReplyError : PrintResult;
        if (PrintResult != ReturnCode.ReturnCodeSuccess)
            return PrintResult;
        LastCard = layers;
        Printed++;
        if (Ribbon.remaining > 0)
            Ribbon.remaining--;
        var folder = Environment.GetEnvironmentVariable("EVOLIS_PRINT_DIR");
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
            foreach (var layer in layers)
                File.WriteAllBytes(Path.Combine(folder, $"carte{Printed:000}_{layer.Key.Item1}_{layer.Key.Item2}.bmp"), layer.Value);
        }
        return ReturnCode.ReturnCodeSuccess;
    }
}

/// <summary>
/// A connection to a printer by name; to any other name than the stand-in's, every call fails
/// and the last error is "offline".
/// </summary>
public class Connection(string name, OpenMode mode)
{
    private VirtualPrinter? Printer => Evolis.Printer.Info.name == name ? Evolis.Printer : null;

    private bool Do(string call) => Printer?.Do(call) ?? false;

    public bool GetInfo(out PrinterInfo info)
    {
        info = Printer?.Info ?? new PrinterInfo();
        return Do("GetInfo");
    }

    public bool GetRibbonInfo(out RibbonInfo info)
    {
        info = Printer?.Ribbon ?? new RibbonInfo();
        return Do("GetRibbonInfo");
    }

    public bool GetState(out State state)
    {
        state = Printer?.State ?? new State(State.MajorState.OFF, State.MinorState.NOT_CONNECTED);
        return Do("GetState");
    }

    public ReturnCode GetLastError() => Printer?.LastError ?? ReturnCode.ReturnCodePrinterOffline;

    public bool SetInputTray(InputTray tray) => Do("SetInputTray") && (Printer!.InputTray = tray) == tray;

    public bool SetOutputTray(OutputTray tray) => Do("SetOutputTray") && (Printer!.OutputTray = tray) == tray;

    public bool SetErrorTray(OutputTray tray) => Do("SetErrorTray") && (Printer!.ErrorTray = tray) == tray;

    public bool SetCardPos(CardPos position) => Do("SetCardPos") && (Printer!.CardPosition = position) == position;

    public bool EjectCard() => Do("EjectCard") && ++Printer!.Ejected > 0;

    public bool RejectCard() => Do("RejectCard") && ++Printer!.Rejected > 0;

    public string SendCommand(string command, int timeout, int secondTimeout)
    {
        if (!Do("SendCommand"))
            return "ERR";
        Printer!.Commands.Add(command);
        return "OK";
    }

    internal ReturnCode Print(Dictionary<(CardFace, string), byte[]> layers, bool autoEject)
    {
        var code = Printer?.Print(layers) ?? ReturnCode.ReturnCodePrinterOffline;
        if (code == ReturnCode.ReturnCodeSuccess && autoEject)
            EjectCard();
        return code;
    }

    internal bool Has(string call) => Do(call);
}

/// <summary>
/// One card to print: the layers of each face, then Print.
/// </summary>
public class PrintSession(ref Connection connection, RibbonType ribbon)
{
    private readonly Connection _connection = connection;
    private readonly Dictionary<(CardFace, string), byte[]> _layers = [];
    private bool _autoEject = true;

    /// <summary>
    /// The card is ejected after Print, or left in the printer.
    /// </summary>
    public void SetAutoEject(bool autoEject) => _autoEject = autoEject;

    public bool SetImage(CardFace face, byte[] bmp) => Set(face, "Image", bmp);

    public bool SetBlack(CardFace face, byte[] bmp) => Set(face, "Black", bmp);

    public bool SetOverlay(CardFace face, byte[] bmp) => Set(face, "Overlay", bmp);

    private bool Set(CardFace face, string layer, byte[] bmp)
    {
        if (!_connection.Has("Set" + layer) || bmp.Length < 2 || bmp[0] != 'B' || bmp[1] != 'M')
            return false;
        _layers[(face, layer)] = bmp;
        return true;
    }

    public ReturnCode Print() => _connection.Print(new(_layers), _autoEject);
}
