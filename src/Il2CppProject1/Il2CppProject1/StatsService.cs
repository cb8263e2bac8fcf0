/*
 * Binds a new StatsService as IStatsService; WriteStats prints ConversionMilliseconds and is
 * reachable only through an IStatsService reference, since StatsService inherits the interface's
 * default body.
 */
namespace Unity.IL2CPP.IoCServices
{
    public interface IStatsService
    {
        long ConversionMilliseconds { get; set; }

        void WriteStats(TextWriter writer) => writer.WriteLine($"Conversion time: {ConversionMilliseconds} ms");
    }

    public class StatsService : IStatsService
    {
        public long ConversionMilliseconds { get; set; }
    }

    public static class CommonModuleBinding
    {
        public static void Bind(IoC.Container container) => container.Bind<IStatsService>(new StatsService());
    }
}
