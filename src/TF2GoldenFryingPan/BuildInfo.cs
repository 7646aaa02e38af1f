/*
 * Constant name, author, company and version strings that the assembly attributes in
 * AssemblyInfo.cs are built from.
 */
namespace TF2GoldenFryingPan
{
    public static class BuildInfo
    {
        public const string Name = "TF2 Golden Frying Pan";
        public const string Author = "Sample Coder (Scripts) Sample Modeler (Item)";
        public const string Company = "Example Studio";
        public const string Version = "1.0.0";
        public const string DownloadLink = null;
    }
}
