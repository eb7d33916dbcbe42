// Stand-in for the Microsoft Management Console's snap-in library and host (Microsoft.ManagementConsole),
// written from this project's callers: the result pane's view of a node, its WinForms control and the
// selection whose actions the actions pane lists.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole
{
    public abstract class View
    {
        private readonly SelectionData m_SelectionData = new SelectionData();

        public ScopeNode ScopeNode { get; internal set; }

        public SelectionData SelectionData
        {
            get { return m_SelectionData; }
        }

        protected virtual void OnInitialize(AsyncStatus status)
        {
        }

        protected virtual void OnRefresh(AsyncStatus status)
        {
        }

        /// <summary>
        /// Called when one of the selection's actions (SelectionData.ActionsPaneItems) is clicked,
        /// after its Triggered handlers.
        /// </summary>
        protected virtual void OnSelectionAction(Action action, AsyncStatus status)
        {
        }

        /// <summary>
        /// Shows the selection's actions as a shortcut menu at a screen point; with
        /// includeStandardVerbs the enabled Refresh verb is listed too.
        /// </summary>
        public void ShowContextMenu(Point screenPoint, bool includeStandardVerbs)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (ActionsPaneItem item in SelectionData.ActionsPaneItems)
            {
                Action action = item as Action;
                if (action != null)
                {
                    menu.Items.Add(action.DisplayName, null,
                        delegate { RunSelectionAction(action); });
                }
            }
            if (includeStandardVerbs && (SelectionData.EnabledStandardVerbs & StandardVerbs.Refresh) != 0)
            {
                menu.Items.Add("&Refresh", null, delegate { Refresh(); });
            }
            if (menu.Items.Count > 0)
            {
                menu.Show(screenPoint);
            }
        }

        internal void Initialize(AsyncStatus status)
        {
            OnInitialize(status);
        }

        internal void Refresh()
        {
            AsyncStatus status = new AsyncStatus();
            OnRefresh(status);
            status.CallReturned();
        }

        internal void RunSelectionAction(Action action)
        {
            AsyncStatus status = new AsyncStatus();
            action.Fire();
            OnSelectionAction(action, status);
            status.CallReturned();
        }
    }

    /// <summary>
    /// A view that shows a WinForms control (FormViewDescription.ControlType).
    /// </summary>
    public class FormView : View
    {
        public Control Control { get; internal set; }
    }

    /// <summary>
    /// A form view's control implements this to learn its view.
    /// </summary>
    public interface IFormViewControl
    {
        void Initialize(FormView view);
    }

    /// <summary>
    /// What is selected in a view: its name and the actions the actions pane lists for it.
    /// </summary>
    public sealed class SelectionData
    {
        private readonly ActionsPaneItemCollection m_ActionsPaneItems = new ActionsPaneItemCollection();
        private readonly ActionsPaneItemCollection m_ActionsPaneHelpItems = new ActionsPaneItemCollection();
        private string m_strDisplayName;

        internal SelectionData()
        {
        }

        // The console redraws the selection's part of the actions pane on this.
        internal event EventHandler Changed;

        public string DisplayName
        {
            get { return m_strDisplayName; }
            set
            {
                m_strDisplayName = value;
                OnChanged();
            }
        }

        public StandardVerbs EnabledStandardVerbs { get; set; }

        public ActionsPaneItemCollection ActionsPaneItems
        {
            get { return m_ActionsPaneItems; }
        }

        public ActionsPaneItemCollection ActionsPaneHelpItems
        {
            get { return m_ActionsPaneHelpItems; }
        }

        internal object SelectionObject { get; private set; }

        public void Update(object selectionObject, bool multiSelection)
        {
            SelectionObject = selectionObject;
            OnChanged();
        }

        /// <summary>
        /// The callers pass null for the last two arguments; they are not used.
        /// </summary>
        public void Update(object selectionObject, bool multiSelection, object unused1, object unused2)
        {
            Update(selectionObject, multiSelection);
        }

        /// <summary>
        /// Nothing is selected any more: no name, verbs or actions.
        /// </summary>
        public void Clear()
        {
            SelectionObject = null;
            m_strDisplayName = null;
            EnabledStandardVerbs = StandardVerbs.None;
            m_ActionsPaneItems.Clear();
            m_ActionsPaneHelpItems.Clear();
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}

namespace Microsoft.ManagementConsole.Advanced
{
    // SMSQLNodes.cs imports this namespace and uses nothing from it; a namespace exists only
    // through a type in it.
    internal static class NamespaceMarker
    {
    }
}
