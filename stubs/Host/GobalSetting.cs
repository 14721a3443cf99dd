/*
 * Stand-in for the host program's global setting: the margin format that the main window's
 * menu chooses.
 */
using Puzzle.Predefine.Enums.Services;
using Puzzle.Predefine.Interfaces.Services;

namespace RealtimeFundHost
{
    public class GobalSetting : IGobalSetting
    {
        public MarginIsIntegerType MarginIsIntegerType { get; set; }
    }
}
