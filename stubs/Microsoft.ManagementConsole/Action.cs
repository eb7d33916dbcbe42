// Stand-in for the Microsoft Management Console's snap-in library and host (Microsoft.ManagementConsole),
// written from this project's callers: actions shown in the actions pane and their Triggered handlers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("MmcHost")]

namespace Microsoft.ManagementConsole
{
    public delegate void ActionEventHandler(object sender, ActionEventArgs e);

    public class ActionEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Anything the actions pane lists.
    /// </summary>
    public abstract class ActionsPaneItem
    {
    }

    /// <summary>
    /// A command in the actions pane. Clicking it in the console runs its Triggered handlers.
    /// </summary>
    public class Action : ActionsPaneItem
    {
        // The snap-in hands Triggered handlers of this nested type as well as of the namespace-level one.
        public delegate void ActionEventHandler(object sender, ActionEventArgs e);

        public Action(string displayName, string description)
        {
            DisplayName = displayName;
            Description = description;
            ImageIndex = -1;
        }

        public Action(string displayName, string description, int imageIndex)
            : this(displayName, description)
        {
            ImageIndex = imageIndex;
        }

        public string DisplayName { get; set; }
        public string Description { get; set; }
        public int ImageIndex { get; set; }

        /// <summary>
        /// "action.Triggered += handler" takes either delegate type through ActionTriggered's operators.
        /// </summary>
        public ActionTriggered Triggered { get; set; }

        internal void Fire()
        {
            if (Triggered != null)
            {
                Triggered.Invoke(this, new ActionEventArgs());
            }
        }
    }

    /// <summary>
    /// The handlers of Action.Triggered. Like a delegate it is immutable: + and - give a new list.
    /// </summary>
    public sealed class ActionTriggered
    {
        private readonly Microsoft.ManagementConsole.ActionEventHandler m_handlers;

        private ActionTriggered(Microsoft.ManagementConsole.ActionEventHandler handlers)
        {
            m_handlers = handlers;
        }

        public static ActionTriggered operator +(ActionTriggered triggered, Microsoft.ManagementConsole.ActionEventHandler handler)
        {
            return Combine(triggered, handler);
        }

        public static ActionTriggered operator +(ActionTriggered triggered, Action.ActionEventHandler handler)
        {
            return Combine(triggered, handler);
        }

        public static ActionTriggered operator -(ActionTriggered triggered, Microsoft.ManagementConsole.ActionEventHandler handler)
        {
            return Remove(triggered, handler);
        }

        public static ActionTriggered operator -(ActionTriggered triggered, Action.ActionEventHandler handler)
        {
            return Remove(triggered, handler);
        }

        internal void Invoke(object sender, ActionEventArgs e)
        {
            if (m_handlers != null)
            {
                m_handlers(sender, e);
            }
        }

        private static ActionTriggered Combine(ActionTriggered triggered, Delegate handler)
        {
            Delegate current = triggered == null ? null : triggered.m_handlers;
            return new ActionTriggered((Microsoft.ManagementConsole.ActionEventHandler)Delegate.Combine(current, Convert(handler)));
        }

        private static ActionTriggered Remove(ActionTriggered triggered, Delegate handler)
        {
            Delegate current = triggered == null ? null : triggered.m_handlers;
            Delegate rest = Delegate.Remove(current, Convert(handler));
            return rest == null ? null : new ActionTriggered((Microsoft.ManagementConsole.ActionEventHandler)rest);
        }

        // The same target and method under the namespace-level type, so that - finds what + added.
        private static Delegate Convert(Delegate handler)
        {
            if (handler == null)
            {
                return null;
            }
            Delegate result = null;
            foreach (Delegate d in handler.GetInvocationList())
            {
                result = Delegate.Combine(result,
                    Delegate.CreateDelegate(typeof(Microsoft.ManagementConsole.ActionEventHandler), d.Target, d.Method));
            }
            return result;
        }
    }

    public class ActionsPaneItemCollection : IEnumerable<ActionsPaneItem>
    {
        private readonly List<ActionsPaneItem> m_items = new List<ActionsPaneItem>();

        // The console redraws the actions pane on this.
        internal event EventHandler Changed;

        public int Count
        {
            get { return m_items.Count; }
        }

        public ActionsPaneItem this[int index]
        {
            get { return m_items[index]; }
        }

        public void Add(ActionsPaneItem item)
        {
            m_items.Add(item);
            OnChanged();
        }

        public void RemoveAt(int index)
        {
            m_items.RemoveAt(index);
            OnChanged();
        }

        public void Clear()
        {
            m_items.Clear();
            OnChanged();
        }

        public IEnumerator<ActionsPaneItem> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    [Flags]
    public enum StandardVerbs
    {
        None = 0,
        Refresh = 1
    }
}
