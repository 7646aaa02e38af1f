using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TF2GoldenFryingPan;

[assembly: AssemblyTitle(BuildInfo.Name + " - ModThatIsNotMod Version")]
[assembly: AssemblyCompany(BuildInfo.Company)]
[assembly: AssemblyProduct(BuildInfo.Name)]
[assembly: AssemblyCopyright("Created by " + BuildInfo.Author)]
[assembly: AssemblyTrademark(BuildInfo.Company)]
[assembly: AssemblyVersion(BuildInfo.Version)]
[assembly: AssemblyFileVersion(BuildInfo.Version)]
[assembly: Guid("f43fd95c-5b54-48f4-a62d-03795a04bb6c")]
