// Stand-in for the WPF control suite's rich text engine (see DevExpress.Xpf.Core.v21.2.csproj): the
// editor commands the callers run. The stand-in editor keeps no edit history and no selection, so
// undo and redo find nothing to undo or redo and select all has nothing to mark.
namespace DevExpress.XtraRichEdit.Commands
{
    public abstract class RichEditCommand
    {
        protected RichEditCommand(IRichEditControl control)
        {
            Control = control;
        }

        public IRichEditControl Control { get; }

        public virtual void Execute()
        {
        }
    }

    public class UndoCommand : RichEditCommand
    {
        public UndoCommand(IRichEditControl control) : base(control)
        {
        }
    }

    public class RedoCommand : RichEditCommand
    {
        public RedoCommand(IRichEditControl control) : base(control)
        {
        }
    }

    public class SelectAllCommand : RichEditCommand
    {
        public SelectAllCommand(IRichEditControl control) : base(control)
        {
        }
    }
}
