using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: ComVisible( false )]
[assembly: AssemblyTitle( "Framework Aos" )]
[assembly: AssemblyDescription( "Aos UI view model implementations for WPF platform" )]
[assembly: AssemblyConfiguration( "" )]
[assembly: AssemblyCompany( "Sistemas Gálac, C.A." )]
[assembly: AssemblyProduct( "Éxito Empresarial" )]
[assembly: AssemblyCopyright( "Copyright © Sistemas Cyretra, C.A.\r\nPublication date: 20/04/2017" )]
[assembly: AssemblyTrademark( "" )]
[assembly: AssemblyCulture( "" )]
[assembly: AssemblyVersion( "5.4.0.0" )]
[assembly: AssemblyFileVersion( "5.4.0.0" )]
[assembly: NeutralResourcesLanguage( "es" )]
