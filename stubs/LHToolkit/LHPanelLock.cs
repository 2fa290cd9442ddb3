// Stand-in for the lock-hacking toolkit's LHPanelLock: the electric panel puzzle.
namespace LHToolkit
{
    public class LHPanelLock : LHLockPuzzle
    {
        public static int requiredToolIndex;

        protected override int ToolIndex { get { return requiredToolIndex; } }
    }
}
