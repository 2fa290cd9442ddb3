// Stand-in for the lock-hacking toolkit's LHBombLock: the bomb wire puzzle.
namespace LHToolkit
{
    public class LHBombLock : LHLockPuzzle
    {
        public int requiredToolIndex;

        protected override int ToolIndex { get { return requiredToolIndex; } }
    }
}
