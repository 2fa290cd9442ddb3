// Stand-in for the lock-hacking toolkit's LHLock: the lock-pick puzzle.
namespace LHToolkit
{
    public class LHLock : LHLockPuzzle
    {
        public static int requiredToolIndex;

        protected override int ToolIndex { get { return requiredToolIndex; } }
    }
}
