// Stand-in for the lock-hacking toolkit's LHSafeLock: the safe dial puzzle.
namespace LHToolkit
{
    public class LHSafeLock : LHLockPuzzle
    {
        public int requiredToolIndex;

        protected override int ToolIndex { get { return requiredToolIndex; } }
    }
}
