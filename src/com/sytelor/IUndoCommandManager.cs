/*
 * Undo/redo manager contract: records commands and raises bool events when the undo or redo state
 * changes.
 */
using System;

namespace com.sytelor
{
    public interface IUndoCommandManager
    {
        void RecordCommand(IUndoCommand command);
        void Undo();
        void Redo();

        event Action<bool> onUndoStateChanged;
        event Action<bool> onRedoStateChanged;
    }
}
