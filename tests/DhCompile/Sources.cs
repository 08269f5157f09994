using System;
using System.IO;

namespace LORDELIX.Tests.DhCompile
{
    /// <summary>
    /// A source tree under the temp path (&lt;dir&gt;/a/b/src): the C++ projects Lib (static library)
    /// and App, each with its sources, as a VS2008 solution (.vcproj) or a VS2012 one (.vcxproj,
    /// where App is "App_init" and references Lib). Deleted on Dispose.
    /// </summary>
    internal sealed class Sources : IDisposable
    {
        /// <summary>
        /// Lib's GUID, written with braces into Lib's project file and the solution; the VS2012
        /// App's ProjectReference repeats it in lower case.
        /// </summary>
        public const string LibGuid = "{11111111-1111-1111-1111-111111111111}";
        /// <summary>
        /// Unique per instance, so tests running in parallel never share a tree. Src lies two
        /// levels below it, so Dispose removes a and b as well.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "dhcompile_" + Guid.NewGuid().ToString("N"));
        public readonly string Src;

        public Sources(bool vs2012)
        {
            Src = Path.Combine(_root, "a", "b", "src");
            // Only the VS2012 App is named App_init. The project file name and the solution entry
            // are both built from this value.
            string app = vs2012 ? "App_init" : "App";
            string ext = vs2012 ? ".vcxproj" : ".vcproj";
            Write("Lib/lib.cpp", "int f() { return 1; }");
            Write("Lib/lib.h", "int f();");
            Write("App/main.cpp", "int main() { return 0; }");
            // Lib is type 4 in the .vcproj form, which selects VCLibrarianTool, and StaticLibrary
            // in the .vcxproj form.
            Write("Lib/Lib" + ext, vs2012 ? Vcxproj(LibGuid, "StaticLibrary", "lib.cpp", "lib.h", null) : Vcproj("Lib", LibGuid, 4, "lib.cpp", "lib.h"));
            // Only the .vcxproj form of App carries a reference to Lib; the .vcproj App has none.
            Write("App/" + app + ext, vs2012 ? Vcxproj("{22222222-2222-2222-2222-222222222222}", "Application", "main.cpp", null, "..\\Lib\\Lib.vcxproj") : Vcproj(app, "{22222222-2222-2222-2222-222222222222}", 1, "main.cpp", null));
            // Doubled braces are literal braces in the format. LibGuid already carries its own
            // braces, so {3} is inserted as it is.
            Write("App.sln", string.Format(
                "Microsoft Visual Studio Solution File, Format Version {0}\r\n# Visual Studio {1}\r\n" +
                "Project(\"{{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}}\") = \"Lib\", \"Lib\\Lib{2}\", \"{3}\"\r\nEndProject\r\n" +
                "Project(\"{{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}}\") = \"{4}\", \"App\\{4}{2}\", \"{{22222222-2222-2222-2222-222222222222}}\"\r\nEndProject\r\n" +
                "Global\r\nEndGlobal\r\n", vs2012 ? "12.00" : "10.00", vs2012 ? "2012" : "2008", ext, LibGuid, app));
        }

        public string this[string name] => Path.Combine(Src, name);

        public void Write(string name, string text)
        {
            // Creates the parent folders first, so files can be written in any order.
            Directory.CreateDirectory(Path.GetDirectoryName(this[name]));
            File.WriteAllText(this[name], text);
        }

        private static string Vcproj(string name, string guid, int type, string source, string header)
        {
            // This is itself a format string, with {0} the configuration name and {1} the extra
            // define. The type and tool name are concatenated in before formatting, so they must
            // not contain braces.
            string conf = "<Configuration Name=\"{0}|Win32\" OutputDirectory=\"$(SolutionDir)$(ConfigurationName)\" ConfigurationType=\"" + type + "\" CharacterSet=\"1\">" +
                "<Tool Name=\"VCCLCompilerTool\" PreprocessorDefinitions=\"WIN32;{1}\" AdditionalIncludeDirectories=\"..\\inc\"/>" +
                "<Tool Name=\"" + (type == 4 ? "VCLibrarianTool" : "VCLinkerTool") + "\" AdditionalDependencies=\"ws2_32.lib user32.lib\"/></Configuration>";
            // The source sits in the "Source Files" filter with a ".\" prefix. The header, if any,
            // is a direct child of Files.
            return "<?xml version=\"1.0\" encoding=\"Windows-1252\"?><VisualStudioProject ProjectType=\"Visual C++\" Version=\"9.00\" Name=\"" + name +
                "\" ProjectGUID=\"" + guid + "\" RootNamespace=\"" + name + "\"><Platforms><Platform Name=\"Win32\"/></Platforms><Configurations>" +
                string.Format(conf, "Debug", "_DEBUG") + string.Format(conf, "Release", "NDEBUG") + "</Configurations><Files><Filter Name=\"Source Files\">" +
                "<File RelativePath=\".\\" + source + "\"/></Filter>" + (header == null ? "" : "<File RelativePath=\"" + header + "\"/>") + "</Files></VisualStudioProject>";
        }

        private static string Vcxproj(string guid, string type, string source, string header, string reference)
        {
            string text = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Project DefaultTargets=\"Build\" ToolsVersion=\"4.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">" +
                "<ItemGroup Label=\"ProjectConfigurations\"><ProjectConfiguration Include=\"Debug|Win32\"><Configuration>Debug</Configuration><Platform>Win32</Platform></ProjectConfiguration>" +
                "<ProjectConfiguration Include=\"Release|Win32\"><Configuration>Release</Configuration><Platform>Win32</Platform></ProjectConfiguration></ItemGroup>" +
                "<PropertyGroup Label=\"Globals\"><ProjectGuid>" + guid + "</ProjectGuid></PropertyGroup>";
            // Debug and Release each get their own conditioned PropertyGroup and
            // ItemDefinitionGroup.
            foreach (string conf in new[] { "Debug", "Release" })
            {
                text += "<PropertyGroup Condition=\"'$(Configuration)|$(Platform)'=='" + conf + "|Win32'\" Label=\"Configuration\"><ConfigurationType>" + type + "</ConfigurationType></PropertyGroup>" +
                    "<ItemDefinitionGroup Condition=\"'$(Configuration)|$(Platform)'=='" + conf + "|Win32'\"><ClCompile><PreprocessorDefinitions>WIN32;%(PreprocessorDefinitions)</PreprocessorDefinitions></ClCompile></ItemDefinitionGroup>";
            }
            text += "<ItemGroup><ClCompile Include=\"" + source + "\" />" + (header == null ? "" : "<ClInclude Include=\"" + header + "\" />") + "</ItemGroup>";
            if (reference != null)
            {
                // The referenced GUID is written in lower case, unlike the upper-case entry in the
                // solution.
                text += "<ItemGroup><ProjectReference Include=\"" + reference + "\"><Project>" + LibGuid.ToLower() + "</Project></ProjectReference></ItemGroup>";
            }
            return text + "</Project>";
        }

        public void Dispose()
        {
            // Only IOException is ignored. Any other exception from the delete propagates out of
            // Dispose.
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }
    }
}
