using System.Reflection;
using System.Runtime.InteropServices;

// General information about the add-in assembly.
[assembly: AssemblyTitle("TelveZa")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Brabefen Software")]
[assembly: AssemblyProduct("PAM4Exchange")]
[assembly: AssemblyCopyright("Copyright © Brabefen Software")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// The types Office calls (RibbonConnector, AddInUtilities and their interfaces) set ComVisible(true)
// themselves; the others stay hidden from COM.
[assembly: ComVisible(false)]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]

// log4net reads its section from the add-in's configuration file (TelveZa.dll.config, which VSTO
// makes the AppDomain's configuration file) when Logging.Log first asks for a logger.
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
