/*
 * Contract for an undoable command: Excute performs it, and Undo reverts that effect.
 */
namespace com.sytelor
{
    public interface IUndoCommand
    {
        void Excute();
        void Undo();
    }
}
