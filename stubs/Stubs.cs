// Stand-ins for NiceIO, Unity.Options, Unity.TinyProfiling and the IL to C++ converter.
using Mono.Cecil;
using NiceIO;

namespace NiceIO
{
    public class NPath(string path)
    {
        public static NPath CurrentDirectory => new(Directory.GetCurrentDirectory());
        public bool IsRelative => !Path.IsPathRooted(path);
        public NPath Combine(string other) => new(Path.Combine(path, other));
        public static NPath CreateTempDirectory(string prefix) => new(Directory.CreateTempSubdirectory(prefix).FullName);
        public override string ToString() => path;
        public static implicit operator string(NPath npath) => npath.ToString();
    }
}

namespace Unity.Options
{
    public class ProgramOptionsAttribute : Attribute;

    public static class OptionsParser
    {
        public static void Prepare(string[] args, Assembly assembly)
        {
            var fields = assembly.GetTypes().Where(t => t.IsDefined(typeof(ProgramOptionsAttribute))).SelectMany(t => t.GetFields()).ToList();
            foreach (var arg in args)
            {
                var parts = arg.Split('=', 2);
                var field = fields.Find(f => f.Name.ToLower() == parts[0].Replace("-", "").ToLower()) ?? throw new Exception("Unknown option: " + parts[0]);
                var value = parts.ElementAtOrDefault(1) ?? "true";
                field.SetValue(null, field.FieldType == typeof(string[]) ? value.Split(',') : field.FieldType == typeof(List<string>) ? value.Split(',').ToList() : Convert.ChangeType(value, field.FieldType));
            }
        }
    }
}

namespace Unity.TinyProfiling
{
    public static class TinyProfiler
    {
        static readonly List<string> Lines = new();
        static string _file;

        public static IDisposable Section(string name, string details)
        {
            var stopwatch = Stopwatch.StartNew();
            var section = new System.ComponentModel.Component();
            section.Disposed += (_, _) =>
            {
                Lines.Add($"{name}: {stopwatch.ElapsedMilliseconds} ms");
                if (_file != null)
                    File.WriteAllText(_file, $"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"800\"><text>{string.Concat(Lines.Select(line => $"<tspan x=\"5\" dy=\"20\">{line}</tspan>"))}</text></svg>");
            };
            return section;
        }

        public static void ConfigureOutput(string file, string title)
        {
            _file = file;
            Lines.Insert(0, title);
        }
    }
}

namespace Unity.IL2CPP
{
    public static class AssemblyConverter
    {
        public static void ConvertAssemblies(string[] assemblies, NPath outputDir, List<string> additionalCpp)
        {
            Directory.CreateDirectory(outputDir);
            // This stub writes only one comment line per method's full name, unlike IL2CPP's
            // converter, which emits translated C++ code.
            File.WriteAllLines(outputDir.Combine("Methods.cpp"), assemblies.SelectMany(a => AssemblyDefinition.ReadAssembly(a).MainModule.GetTypes()).SelectMany(t => t.Methods).Select(m => "// " + m.FullName));
            foreach (var cpp in additionalCpp)
                File.Copy(cpp, outputDir.Combine(Path.GetFileName(cpp)), true);
        }
    }
}
