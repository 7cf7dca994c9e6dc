using System.Text;

namespace VellaRio.Tests;

public class ExampleTests
{
    private static string Run(params string[] args)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Assert.Equal(0, PersonalizeCard.Program.Main(args));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void ExampleCreatesTheMadThenAddsASectorEachRun()
    {
        var printer = Evolis.Evolis.Printer = new Evolis.VirtualPrinter();
        // The card alone in the reader: the example's reader is the only one to use it.
        var card = new VirtualCard.VirtualMifareCard(VirtualCard.VirtualMifareCard.RandomUid(4));
        card.Start();
        try
        {
            var output = Run(CardSession.ReaderName, printer.Info.name, "Bonjour");
            Assert.Contains("MAD créée", output);
            Assert.Contains("Texte écrit dans le secteur 1", output);
            Assert.Equal(Encoding.UTF8.GetBytes("Bonjour").Concat(new byte[9]), card.Blocks[4]);
            Assert.Equal(0xC1, card.Blocks[3][9]);

            output = Run(CardSession.ReaderName, printer.Info.name, "Encore");
            Assert.DoesNotContain("MAD créée", output);
            Assert.Contains("Texte écrit dans le secteur 2", output);
            Assert.Equal(Encoding.UTF8.GetBytes("Encore").Concat(new byte[10]), card.Blocks[8]);
            Assert.Equal(2, printer.Printed);
            Assert.Equal([0x42, 0x42, 0x42, 0x42], card.Blocks[1].Skip(2).Take(4));
        }
        finally
        {
            card.Stop();
            var reader = new VellaRio.PcSc.PcScCardReader(CardSession.ReaderName, []);
            reader.Open();
            CardSession.Wait(reader, present: false);
            reader.Close();
        }
    }
}
