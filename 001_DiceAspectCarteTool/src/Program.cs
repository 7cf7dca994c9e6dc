namespace Dice.AspectCarte.Tool
{
    internal static class ApplicationConfiguration
    {
        /// <summary>
        /// Initialize.
        /// </summary>
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);
#if NET5_0_OR_GREATER
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
        }
    }

    internal static class Program
    {
        /// <summary>
        /// Point d'entrée : Velopack d'abord (mises à jour), puis l'éditeur.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Velopack.VelopackApp.Build().Run();
            ApplicationConfiguration.Initialize();
            Application.Run(new AspectCarteForm());
        }
    }
}
