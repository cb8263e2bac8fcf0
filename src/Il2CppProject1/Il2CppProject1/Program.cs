/*
 * Runs a command-line conversion of assemblies. Main wraps Run in a profiler section; it prints
 * and rethrows any escaping exception, and otherwise returns 0. Run sets up an IoC container,
 * resets the option defaults, parses the arguments into IL2CPPOptions and resolves an output
 * directory. It then converts the listed assemblies into that directory while timing the work,
 * optionally prints stats, and hands the output to a builder. Defaults must be reset before
 * OptionsParser.Prepare, or the reset would overwrite the parsed values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Unity.IL2CPP.Building;
using Unity.IL2CPP.IoCServices;
using NiceIO;
using Unity.IL2CPP;
using Unity.IL2CPP.IoC;
using Unity.Options;
using Unity.TinyProfiling;

namespace il2cpp
{
    public class Program
    {
        /// <summary>
        /// Filled by the container once this assembly is installed, so it is only usable inside Run
        /// after the Install calls.
        /// </summary>
        [Inject]
        public static IStatsService StatsService;
        public static int Main(string[] args)
        {
            try
            {
                using (TinyProfiler.Section("il2cpp.exe", ""))
                {
                    Run(args);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("il2cpp.exe didn't catch exception: " + e);
                // A bare throw keeps the original stack trace, and the process fails instead of
                // returning 0.
                throw;
            }

            return 0;
        }

        static void Run(string[] args)
        {
            using (var container = new Container())
            {
                CommonModuleBinding.Bind(container);

                // Install objects from this assembly (for looking at [Inject]).
                container.Install(typeof(Program).Assembly);
                container.Install(typeof(AssemblyConverter).Assembly);

                CodeGenOptions.SetToDefaults();
                IL2CPPOptions.SetToDefaults();

                OptionsParser.Prepare(args, typeof(Program).Assembly);

                // With no generatedcppdir option, output goes to a fresh temp directory. A
                // relative path is made absolute below, so "out" becomes "out" under the current
                // directory.
                NPath outputDirectory = IL2CPPOptions.Generatedcppdir == null ? NPath.CreateTempDirectory("il2cpp_generatedcpp") : new NPath(IL2CPPOptions.Generatedcppdir);

                if (outputDirectory.IsRelative)
                    outputDirectory = NPath.CurrentDirectory.Combine(outputDirectory);

                if (IL2CPPOptions.ProfilerReport)
                {
                    // The report title uses the first assembly, and First() throws if the assembly
                    // list is empty.
                    TinyProfiler.ConfigureOutput(outputDirectory.Combine("profile.svg"), "IL2CPP " + IL2CPPOptions.Assembly.First());
                }

                // Builder defaults to "native"; if this returns null, only the conversion runs.
                var builder = IL2CPPOutputBuilder.BuilderFor(IL2CPPOptions.Builder);

                var stopWatch = new Stopwatch();
                stopWatch.Start();
                using (TinyProfiler.Section("ConvertAssemblies", ""))
                {
                    AssemblyConverter.ConvertAssemblies(IL2CPPOptions.Assembly, outputDirectory, IL2CPPOptions.AdditionalCpp);
                }
                stopWatch.Stop();
                // The timing covers only ConvertAssemblies, not the later build.
                StatsService.ConversionMilliseconds = stopWatch.ElapsedMilliseconds;

                if (CodeGenOptions.EnableStats)
                    StatsService.WriteStats(Console.Out);

                if (builder != null)
                {
                    using (TinyProfiler.Section("Build", ""))
                    {
                        builder.Build(IL2CPPOptions.Out, outputDirectory, IL2CPPOptions.IgnoreOldObjectFiles);
                    }
                }
            }
        }

        [ProgramOptions]
        public static class IL2CPPOptions
        {
            public static string[] Assembly;
            public static string Generatedcppdir;
            public static string Builder;
            public static string Out;
            public static List<string> AdditionalCpp = new List<string>();
            public static bool IgnoreOldObjectFiles = false;
            public static bool ProfilerReport;

            /// <summary>
            /// Resets every option except ProfilerReport, which keeps its previous value.
            /// </summary>
            public static void SetToDefaults()
            {
                Out = null;
                Builder = "native";
                Generatedcppdir = null;
                Assembly = null;
                AdditionalCpp = new List<string>();
                IgnoreOldObjectFiles = false;
            }
        }
    }
}
