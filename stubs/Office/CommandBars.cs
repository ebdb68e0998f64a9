// Stand-in for Office's command bars (Microsoft.Office.Core): an explorer's toolbars and menus,
// in memory. Execute() on a button raises its Click as a user's click does.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoBarPosition { msoBarLeft = 0, msoBarTop = 1, msoBarRight = 2, msoBarBottom = 3, msoBarFloating = 4, msoBarPopup = 5, msoBarMenuBar = 6 }
    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }
    public enum MsoButtonStyle { msoButtonAutomatic = 0, msoButtonIcon = 1, msoButtonCaption = 2, msoButtonIconAndCaption = 3 }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars
    {
        private readonly List<CommandBar> m_bars = new List<CommandBar>();

        public CommandBars()
        {
            ActiveMenuBar = Add("Menu Bar", MsoBarPosition.msoBarMenuBar);
        }

        public CommandBar ActiveMenuBar { get; private set; }

        /// <summary>
        /// A name that no bar has gives null in this stub, where Office raises an error.
        /// </summary>
        public CommandBar this[object Index] { get { return m_bars.Find(b => b.Name == (string)Index); } }

        public CommandBar Add(object Name = null, object Position = null, object MenuBar = null, object Temporary = null)
        {
            CommandBar bar = new CommandBar { Name = Name as string };
            m_bars.Add(bar);
            return bar;
        }
    }

    public class CommandBar
    {
        public string Name { get; set; }
        public bool Visible { get; set; }
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    public class CommandBarControls : IEnumerable
    {
        private readonly List<CommandBarControl> m_controls = new List<CommandBarControl>();

        public CommandBarControl this[object Index] { get { return m_controls[(int)Index - 1]; } }

        /// <summary>
        /// Id, Parameter, Before and Temporary are ignored: the control always goes last, where
        /// Office inserts it ahead of position Before.
        /// </summary>
        public CommandBarControl Add(object Type = null, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
        {
            CommandBarControl control = Type is MsoControlType && (MsoControlType)Type == MsoControlType.msoControlPopup
                ? (CommandBarControl)new CommandBarPopup() : new CommandBarButton();
            m_controls.Add(control);
            return control;
        }

        public IEnumerator GetEnumerator() { return m_controls.GetEnumerator(); }
    }

    public class CommandBarControl
    {
        public string Caption { get; set; }
        public string Tag { get; set; }
        public bool Visible { get; set; }
    }

    public class CommandBarButton : CommandBarControl
    {
        public MsoButtonStyle Style { get; set; }
        public stdole.IPictureDisp Picture { get; set; }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>Runs the button as a user's click does.</summary>
        public void Execute()
        {
            bool cancel = false;
            if (Click != null) { Click(this, ref cancel); }
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }
}
