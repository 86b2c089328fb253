using System;
using System.Collections.Generic;

namespace com.sytelor
{
    /// <summary>
    /// 铺贴操作的撤销与重做
    /// </summary>
    public class UndoCommandManager : Singleton<UndoCommandManager>, IUndoCommandManager
    {
        private Stack<IUndoCommand> _undoCommands = new Stack<IUndoCommand>();
        private Stack<IUndoCommand> _redoCommands = new Stack<IUndoCommand>();

        public event Action<bool> onUndoStateChanged;
        public event Action<bool> onRedoStateChanged;

        /// <summary>
        /// 记录一步操作，新的操作会清空重做记录
        /// </summary>
        public void RecordCommand(IUndoCommand command)
        {
            if (command == null)
            {
                return;
            }
            _undoCommands.Push(command);
            _redoCommands.Clear();
            _NotifyStateChanged();
        }

        public void Undo()
        {
            if (_undoCommands.Count <= 0)
            {
                return;
            }
            IUndoCommand command = _undoCommands.Pop();
            command.Undo();
            _redoCommands.Push(command);
            _NotifyStateChanged();
        }

        public void Redo()
        {
            if (_redoCommands.Count <= 0)
            {
                return;
            }
            IUndoCommand command = _redoCommands.Pop();
            command.Excute();
            _undoCommands.Push(command);
            _NotifyStateChanged();
        }

        /// <summary>
        /// 清空所有记录（切换场景时调用）
        /// </summary>
        public void Clear()
        {
            _undoCommands.Clear();
            _redoCommands.Clear();
            _NotifyStateChanged();
        }

        private void _NotifyStateChanged()
        {
            if (onUndoStateChanged != null)
            {
                onUndoStateChanged(_undoCommands.Count > 0);
            }
            if (onRedoStateChanged != null)
            {
                onRedoStateChanged(_redoCommands.Count > 0);
            }
        }
    }
}
