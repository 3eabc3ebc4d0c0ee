/*
 * Gathers C# sources, writes them out as an editable solution, and compiles them in memory with
 * Roslyn into a loaded assembly. ReadSolution keeps each source path relative to its project, and
 * CreateProject writes those relative paths back under a new folder. Every Compile overload ends
 * in the SyntaxTree version. That version references the bundled .NET 8 reference assemblies plus
 * extra caller assemblies, emits the assembly and a PDB with embedded source, and loads both. A
 * failed build raises CompileException with the error diagnostics.
 */
using Basic.Reference.Assemblies;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Lanbedex.Importers.Common.Misc
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal static class RoslynScripting
    {
        /// <summary>
        /// Scans the folder that holds path, and every subfolder, for .csproj files and reads each
        /// one as XML. Each element named Compile, in any letter case, that has an Include
        /// attribute adds that file, read relative to its project folder. A closing Compile tag has
        /// no attributes, so the null check skips it. Two projects that list the same relative path
        /// give two entries with the same Path.
        /// </summary>
        public static IReadOnlyList<CodeFile> ReadSolution(string path)
        {
            var files = new List<CodeFile>();
            var dir = new DirectoryInfo(Path.GetDirectoryName(path));
            var projFiles = dir.EnumerateFiles("*.csproj", SearchOption.AllDirectories);

            foreach (var proj in projFiles)
            {
                var projDir = proj.Directory.FullName;
                using (var projReader = new FileStream(proj.FullName, FileMode.Open, FileAccess.Read))
                using (var reader = XmlReader.Create(projReader))
                {
                    while (reader.Read())
                    {
                        if (reader.Name.Equals("Compile", StringComparison.OrdinalIgnoreCase))
                        {
                            var include = reader["Include"];
                            if (include != null)
                            {
                                var code = File.ReadAllText(Path.Combine(projDir, include));
                                files.Add(new CodeFile(include, code));
                            }
                        }
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Carries the diagnostics that failed a build; Message puts one diagnostic on each line.
        /// </summary>
        public class CompileException : Exception
        {
            public IEnumerable<Diagnostic> Diagnostics { get; }
            public CompileException(IEnumerable<Diagnostic> diagnostics) => Diagnostics = diagnostics;

            public override string Message => string.Join("\n", Diagnostics.Select(x => $"{x}"));
        }

        /// <summary>
        /// Writes Extension.sln and Extension.csproj into folder, replacing any existing copies. It
        /// then writes each code file to folder plus its relative Path, creating subfolders first.
        /// The project GUID is generated once and used both in the solution's project entry and in
        /// ProjectGuid, which links the two; the other GUIDs are new on each call.
        /// </summary>
        public static string CreateProject(string folder, IEnumerable<CodeFile> files, IEnumerable<Assembly> referenceAssemblies)
        {
            var slnPath = Path.Combine(folder, "Extension.sln");
            var projPath = Path.Combine(folder, "Extension.csproj");
            var projGuid = Guid.NewGuid();

            using (var writer = File.CreateText(slnPath))
            {
                writer.WriteLine("Microsoft Visual Studio Solution File, Format Version 12.00");
                writer.WriteLine("# Visual Studio Version 16");
                writer.WriteLine("VisualStudioVersion = 16.0.31112.23");
                writer.WriteLine("MinimumVisualStudioVersion = 10.0.40219.1");
                writer.WriteLine("Project(\"{0:B}\") = \"Extension\", \"Extension.csproj\", \"{1:B}\"", Guid.NewGuid(), projGuid);
                writer.WriteLine("EndProject");
                writer.WriteLine("Global");
                writer.WriteLine("\tGlobalSection(SolutionConfigurationPlatforms) = preSolution");
                writer.WriteLine("\t\tDebug|Any CPU = Debug|Any CPU");
                writer.WriteLine("\t\tRelease|Any CPU = Release|Any CPU");
                writer.WriteLine("\tEndGlobalSection");
                writer.WriteLine("\tGlobalSection(ProjectConfigurationPlatforms) = postSolution");
                writer.WriteLine("\t\t{0:B}.Debug|Any CPU.ActiveCfg = Debug|Any CPU", projGuid);
                writer.WriteLine("\t\t{0:B}.Debug|Any CPU.Build.0 = Debug|Any CPU", projGuid);
                writer.WriteLine("\t\t{0:B}.Release|Any CPU.ActiveCfg = Release|Any CPU", projGuid);
                writer.WriteLine("\t\t{0:B}.Release|Any CPU.Build.0 = Release|Any CPU", projGuid);
                writer.WriteLine("\tEndGlobalSection");
                writer.WriteLine("\tGlobalSection(SolutionProperties) = preSolution");
                writer.WriteLine("\t\tHideSolutionNode = FALSE");
                writer.WriteLine("\tEndGlobalSection");
                writer.WriteLine("\tGlobalSection(ExtensibilityGlobals) = postSolution");
                writer.WriteLine("\t\tSolutionGuid = {0:B}", Guid.NewGuid());
                writer.WriteLine("\tEndGlobalSection");
                writer.WriteLine("EndGlobal");
            }

            var xmlSettings = new XmlWriterSettings { Encoding = Encoding.UTF8, Indent = true };
            using (var writer = XmlWriter.Create(projPath, xmlSettings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Project", "http://schemas.microsoft.com/developer/msbuild/2003");
                writer.WriteAttributeString("ToolsVersion", "12.0");
                writer.WriteAttributeString("DefaultTargets", "Build");
                writer.WriteStartElement("Import");
                writer.WriteAttributeString("Project", @"$(MSBuildExtensionsPath)\$(MSBuildToolsVersion)\Microsoft.Common.props");
                writer.WriteAttributeString("Condition", @"Exists('$(MSBuildExtensionsPath)\$(MSBuildToolsVersion)\Microsoft.Common.props')");
                writer.WriteEndElement();
                writer.WriteStartElement("PropertyGroup");
                writer.WriteStartElement("Configuration");
                writer.WriteAttributeString("Condition", "'$(Configuration)' == ''");
                writer.WriteValue("Debug");
                writer.WriteEndElement();
                writer.WriteStartElement("Platform");
                writer.WriteAttributeString("Condition", "'$(Platform)' == ''");
                writer.WriteValue("AnyCPU");
                writer.WriteEndElement();
                writer.WriteElementString("ProjectGuid", projGuid.ToString("B"));
                writer.WriteElementString("OutputType", "Library");
                writer.WriteElementString("OutputPath", @"bin\$(Configuration)\");
                writer.WriteElementString("TargetFrameworkVersion", "v4.7.2");
                writer.WriteElementString("RootNamespace", "Extension");
                writer.WriteEndElement(); // PropertyGroup
                writer.WriteStartElement("ItemGroup");
                // Each assembly is referenced by its simple name. Assemblies outside the global
                // assembly cache also get a HintPath to their loaded location.
                foreach (var assem in referenceAssemblies)
                {
                    writer.WriteStartElement("Reference");
                    writer.WriteAttributeString("Include", assem.GetName().Name);
                    if (!assem.GlobalAssemblyCache)
                        writer.WriteElementString("HintPath", assem.Location);
                    writer.WriteEndElement(); // Reference
                }
                writer.WriteEndElement(); // ItemGroup
                writer.WriteStartElement("ItemGroup");
                foreach (var file in files)
                {
                    var path = Path.Combine(folder, file.Path);
                    var dir = Path.GetDirectoryName(path);
                    if (dir != null)
                        Directory.CreateDirectory(dir);
                    File.WriteAllText(path, file.Code);
                    writer.WriteStartElement("Compile");
                    writer.WriteAttributeString("Include", file.Path);
                    writer.WriteEndElement(); // Compile
                }
                writer.WriteEndElement(); // ItemGroup
                writer.WriteStartElement("Import");
                writer.WriteAttributeString("Project", @"$(MSBuildToolsPath)\Microsoft.CSharp.targets");
                writer.WriteEndElement(); // Import
                writer.WriteEndElement(); // Project
                writer.WriteEndDocument();
                writer.Flush();
            }

            return slnPath;
        }

        /// <summary>
        /// Returns null for in-memory assemblies, for assemblies with no location and for any
        /// failure to read the file, so callers must drop null results.
        /// </summary>
        private static MetadataReference TryCreateReference(Assembly assembly)
        {
            try
            {
                if (assembly.IsDynamic || string.IsNullOrEmpty(assembly.Location))
                    return null;

                return MetadataReference.CreateFromFile(assembly.Location);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Starts from the full bundled .NET 8 reference set, then adds caller assemblies that are
        /// on disk and whose simple name is not already covered. Only names from the bundled set
        /// and the running core library are checked, without regard to case. A caller's
        /// System.Runtime is therefore left out in favour of the bundled one.
        /// </summary>
        internal static IReadOnlyList<MetadataReference> GetMetadataReferences(IEnumerable<Assembly> referenceAssemblies)
        {
            var references = new List<MetadataReference>();
            references.AddRange(Net80.References.All);
            var loadedAssemblyNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var metadataReference in Net80.References.All)
            {
                // The simple name comes from the file path, or else from the display string:
                // System.Runtime.dll gives System.Runtime, which matches AssemblyName.Name.
                var assemblyFileName = metadataReference?.FilePath ?? metadataReference.Display;
                if (!string.IsNullOrEmpty(assemblyFileName))
                    loadedAssemblyNames.Add(Path.GetFileNameWithoutExtension(assemblyFileName));
            }
            // Adds the running core library's name so that library is never added next to the
            // bundled set.
            loadedAssemblyNames.Add(typeof(object).Assembly.GetName().Name);

            foreach (var assemblyRef in referenceAssemblies)
            {
                if (assemblyRef.IsDynamic || string.IsNullOrEmpty(assemblyRef.Location))
                    continue;
                if (loadedAssemblyNames.Contains(assemblyRef.GetName().Name))
                    continue;

                var asm = TryCreateReference(assemblyRef);
                if (asm != null)
                    references.Add(asm);
            }

            return references;
        }

        public static Assembly Compile(IEnumerable<CodeFile> codes, IEnumerable<Assembly> referenceAssemblies, bool optimize = false)
        {
            // Read into a list once because it is enumerated twice, for syntax trees and for
            // embedded texts, and a lazy source could yield different items on each pass.
            var codeFiles = codes.ToList();
            return Compile(
                codeFiles
                    .Select(s => s.ToSyntaxTree()),
                referenceAssemblies,
                codeFiles
                    .Select(s => s.ToEmbeddedText()),
                optimize);
        }

        /// <summary>
        /// Pairs a relative path with its source text. The protobuf-net member numbers 1 and 2
        /// identify the fields when serialised, so changing them stops earlier data from reading
        /// back.
        /// </summary>
        [ProtoBuf.ProtoContract]
        public class CodeFile
        {
            [ProtoBuf.ProtoMember(1)]
            public string Path { get; set; }
            [ProtoBuf.ProtoMember(2)]
            public string Code { get; set; }

            /// <summary>
            /// Gives the serializer a parameterless way to create an instance before it sets Path
            /// and Code.
            /// </summary>
            private CodeFile() { }
            public CodeFile(string path, string code)
            {
                Path = path;
                Code = code;
            }

            public SyntaxTree ToSyntaxTree() => CSharpSyntaxTree.ParseText(Code, encoding: Encoding.UTF8, path: Path);
            /// <summary>
            /// Encodes the code as UTF-8 and marks the text embeddable, so it can go into the PDB
            /// and a debugger can show the source without a copy on disk.
            /// </summary>
            public EmbeddedText ToEmbeddedText()
            {
                var data = Encoding.UTF8.GetBytes(Code);
                return EmbeddedText.FromSource(Path, Microsoft.CodeAnalysis.Text.SourceText.From(data, data.Length, canBeEmbedded: true));
            }
        }

        /// <summary>
        /// Builds a library under a random name, so each call yields a differently named assembly.
        /// Release optimisation is used only when optimize is true and no debugger is attached at
        /// call time; otherwise the code is built as Debug. The assembly and PDB go to memory
        /// streams and are loaded together, so nothing is written to disk.
        /// </summary>
        public static Assembly Compile(IEnumerable<SyntaxTree> sts, IEnumerable<Assembly> referenceAssemblies, IEnumerable<EmbeddedText> embedded = null, bool optimize = false)
        {
            var references = GetMetadataReferences(referenceAssemblies);

            var compilation = CSharpCompilation.Create(System.IO.Path.GetRandomFileName(),
                sts,
                references,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
                    optimizationLevel: optimize && !System.Diagnostics.Debugger.IsAttached ? OptimizationLevel.Release : OptimizationLevel.Debug));

            using (var pdb = new MemoryStream())
            using (var ms = new MemoryStream())
            {
                var emitResult = compilation.Emit(ms, pdb, embeddedTexts: embedded);

                // Warnings and informational diagnostics are left out of the exception unless a
                // warning was raised to an error.
                if (!emitResult.Success)
                {
                    // if not successful get all diagnostics to get the compiler error
                    throw new CompileException(emitResult.Diagnostics.Where(diagnostic =>
                        diagnostic.IsWarningAsError ||
                        diagnostic.Severity == DiagnosticSeverity.Error));
                }

                ms.Seek(0, SeekOrigin.Begin);
                pdb.Seek(0, SeekOrigin.Begin);
                // An assembly loaded from bytes has an empty Location, so GetMetadataReferences
                // skips it if it is later passed in as a reference.
                var assembly = System.Reflection.Assembly.Load(ms.ToArray(), pdb.ToArray());
                return assembly;
            }
        }

        /// <summary>
        /// Wraps each string as a CodeFile named by its position: two strings become Script0.cs and
        /// Script1.cs.
        /// </summary>
        public static Assembly Compile(IEnumerable<string> codes, IEnumerable<Assembly> referenceAssemblies, bool optimize = false) =>
            Compile(codes
                .Select((c, idx) => new CodeFile($"Script{idx}.cs", c)), referenceAssemblies, optimize);
    }
}
