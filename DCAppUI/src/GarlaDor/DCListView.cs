using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GarlaDor
{
    /// <summary>
    /// An EXListView whose context menu is made of the submenus its owner registers (AddSubMenu,
    /// AddItemToSubMenu) instead of the built-in View and Zoom submenus, so the menu can carry the
    /// owner's own captions, the same as its toolbar.
    /// </summary>
    public class DCListView : EXListView
    {
        private class SubMenu
        {
            public string _text;
            public bool _needSelection;
            public EventHandler _handler;
            public List<KeyValuePair<EXView, string>> _items = new List<KeyValuePair<EXView, string>>();
        }

        private List<SubMenu> _subMenus = new List<SubMenu>();

        /// <summary>
        /// Registers a submenu and returns its index for AddItemToSubMenu. Its items call handler
        /// with themselves as sender; with needSelection the submenu is disabled while no item is
        /// selected.
        /// </summary>
        public int AddSubMenu(string text, bool needSelection, EventHandler handler)
        {
            SubMenu m = new SubMenu();
            m._text = text;
            m._needSelection = needSelection;
            m._handler = handler;
            _subMenus.Add(m);
            return _subMenus.Count - 1;
        }

        /// <summary>
        /// Adds a view item to a registered submenu. Its text becomes the view's text, so
        /// SetListViewViewStyle recognises the owner's caption; an unknown submenu index is
        /// ignored.
        /// </summary>
        public void AddItemToSubMenu(int subm, EXView view, string text)
        {
            if (subm < 0 || subm >= _subMenus.Count)
            {
                return;
            }

            _subMenus[subm]._items.Add(new KeyValuePair<EXView, string>(view, text));
            ViewText[(int)view] = text;
        }

        /// <summary>
        /// Rebuilds the context menu from the registered submenus, in the order they were added,
        /// with the current view checked.
        /// </summary>
        public override void BuildViewManageMenu()
        {
            if (this.ContextMenuStrip == null)
            {
                return;
            }

            this.ContextMenuStrip.Items.Clear();
            foreach (SubMenu m in _subMenus)
            {
                ToolStripMenuItem menu = new ToolStripMenuItem(m._text);
                foreach (KeyValuePair<EXView, string> kv in m._items)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(kv.Value, null, m._handler);
                    item.Tag = kv.Key;
                    item.Checked = (kv.Key == this.ExView);
                    menu.DropDownItems.Add(item);
                }

                menu.Enabled = !m._needSelection || this.SelectedItems.Count > 0;
                this.ContextMenuStrip.Items.Add(menu);
            }
        }
    }
}
