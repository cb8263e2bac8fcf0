/*
 * Holds the static EnableStats flag, which starts false and is reset to false by SetToDefaults.
 */
using Unity.Options;

namespace Unity.IL2CPP
{
    [ProgramOptions]
    public static class CodeGenOptions
    {
        public static bool EnableStats;

        public static void SetToDefaults() => EnableStats = false;
    }
}
