using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GarlaDor
{
    /// <summary>
    /// A list view with the suite's view styles (EXView, including a map that the owning form
    /// draws in an EXPictureBox), a context menu holding a View submenu and a Zoom submenu, column
    /// widths and order kept in the registry, sorting by a clicked column and cells with images.
    /// </summary>
    public class EXListView : ListView
    {
        protected const int IND_MENU_VIEW = 0;
        protected const int IND_MENU_ZOOM = 1;

        //	Texts of the view styles, indexed by EXView; SetListViewViewStyle matches on them
        public string[] ViewText = { "Large Icons", "Details", "Small Icons", "List", "Tiles", "Map" };

        //	Texts of the zoom items, indexed by EXZoom
        public string[] ZoomText = { "Zoom In", "Zoom Out" };

        //	Captions of the context submenus, indexed by IND_MENU_VIEW and IND_MENU_ZOOM
        public string[] MenuText = { "View", "Zoom" };

        private EXView _exView = EXView.LargeIcon;
        private int _controlPadding = 2;
        private bool _menuOpened = false;
        private string _columnSettingsName = null;
        private ListViewColumnSorter _columnSorter = null;

        /// <summary>
        /// Builds the context menu inside the owner's container, so it is disposed with the owner.
        /// Must run after the owner's InitializeComponent.
        /// </summary>
        public void Init(IContainer components)
        {
            this.ContextMenuStrip = new ContextMenuStrip(components);
            this.ContextMenuStrip.Opened += new EventHandler(ContextMenuStrip_Opened);
            this.ContextMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(ContextMenuStrip_Closed);
        }

        /// <summary>
        /// The view style. Map leaves the list view's own View as it is: the owner hides the list
        /// and shows its map instead.
        /// </summary>
        [DefaultValue(EXView.LargeIcon)]
        public EXView ExView
        {
            get { return _exView; }
            set
            {
                _exView = value;
                switch (value)
                {
                    case EXView.LargeIcon: this.View = View.LargeIcon; break;
                    case EXView.Details: this.View = View.Details; break;
                    case EXView.SmallIcon: this.View = View.SmallIcon; break;
                    case EXView.List: this.View = View.List; break;
                    case EXView.Tile: this.View = View.Tile; break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Pixels between the images of a cell and between the images and the text.
        /// </summary>
        [DefaultValue(2)]
        public int ControlPadding
        {
            get { return _controlPadding; }
            set { _controlPadding = value; }
        }

        /// <summary>
        /// True while the context menu is up, so a refresh does not pull the selection from under
        /// a menu action.
        /// </summary>
        public bool ContextMenusOpened()
        {
            return _menuOpened;
        }

        /// <summary>
        /// Picks the view whose text (ViewText) equals the given menu text; any other text leaves
        /// the view as it is.
        /// </summary>
        public void SetListViewViewStyle(string viewText)
        {
            int ind = Array.IndexOf(ViewText, viewText);
            if (ind < 0)
            {
                return;
            }

            ExView = (EXView)ind;
        }

        /// <summary>
        /// Rebuilds the context menu from scratch: the View submenu (the current view checked) and
        /// the Zoom submenu for the map. The owner may append its own actions afterwards.
        /// </summary>
        public virtual void BuildViewManageMenu()
        {
            if (this.ContextMenuStrip == null)
            {
                return;
            }

            this.ContextMenuStrip.Items.Clear();

            ToolStripMenuItem viewMenu = new ToolStripMenuItem(MenuText[IND_MENU_VIEW]);
            for (int i = 0; i < ViewText.Length; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(ViewText[i], null, new EventHandler(ViewMenuItem_Click));
                item.Tag = (EXView)i;
                item.Checked = ((EXView)i == _exView);
                viewMenu.DropDownItems.Add(item);
            }
            this.ContextMenuStrip.Items.Add(viewMenu);

            ToolStripMenuItem zoomMenu = new ToolStripMenuItem(MenuText[IND_MENU_ZOOM]);
            for (int i = 0; i < ZoomText.Length; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(ZoomText[i], null, new EventHandler(ZoomMenuItem_Click));
                item.Tag = (EXZoom)i;
                zoomMenu.DropDownItems.Add(item);
            }
            this.ContextMenuStrip.Items.Add(zoomMenu);
        }

        /// <summary>
        /// Shows or hides, enables or disables one entry of the context menu by its position.
        /// </summary>
        public void ShowMenu(int index, bool visible, bool enabled)
        {
            if (this.ContextMenuStrip == null || index < 0 || index >= this.ContextMenuStrip.Items.Count)
            {
                return;
            }

            this.ContextMenuStrip.Items[index].Visible = visible;
            this.ContextMenuStrip.Items[index].Enabled = enabled;
        }

        /// <summary>
        /// Reads each column's width and display order from the registry under the list's name
        /// (RegLib.GetColInfo; the designer's values are the defaults), and from then on writes
        /// them back whenever a column is resized or moved.
        /// </summary>
        public void LoadColumnSettings(string listname)
        {
            _columnSettingsName = null;

            int num = this.Columns.Count;
            int[] order = new int[num];
            for (int i = 0; i < num; i++)
            {
                int wid;
                int displayOrder;
                RegLib.GetColInfo(listname, i, this.Columns[i].Width, out wid, out displayOrder);
                this.Columns[i].Width = wid;
                order[i] = displayOrder;
            }

            // Display indexes are given in ascending order, so that each assignment moves a column
            // to its final place without disturbing the ones placed before it.
            List<int> byOrder = new List<int>();
            for (int i = 0; i < num; i++)
            {
                byOrder.Add(i);
            }
            byOrder.Sort(delegate(int a, int b) { return order[a].CompareTo(order[b]); });
            for (int d = 0; d < num; d++)
            {
                this.Columns[byOrder[d]].DisplayIndex = d;
            }

            _columnSettingsName = listname;
        }

        /// <summary>
        /// Details view cells that hold images (EXMultipleImagesListViewSubItem) are drawn here;
        /// everything else keeps the default drawing.
        /// </summary>
        public void OwnerDetail()
        {
            this.OwnerDraw = true;
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // In details view the cells are drawn one by one in OnDrawSubItem.
            if (this.View != View.Details)
            {
                e.DrawDefault = true;
            }
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            EXMultipleImagesListViewSubItem sub = e.SubItem as EXMultipleImagesListViewSubItem;
            if (sub == null)
            {
                e.DrawDefault = true;
                base.OnDrawSubItem(e);
                return;
            }

            Rectangle r = e.Bounds;
            bool selected = e.Item.Selected && (this.FullRowSelect || e.ColumnIndex == 0);
            using (Brush back = new SolidBrush(selected ? SystemColors.Highlight : this.BackColor))
            {
                e.Graphics.FillRectangle(back, r);
            }

            // Images are scaled down to the row height when they are taller.
            int x = r.X + _controlPadding;
            foreach (object o in sub.MyImages)
            {
                Image img = o as Image;
                if (img == null)
                {
                    continue;
                }

                int h = Math.Min(img.Height, r.Height - 2);
                int w = (img.Height == 0) ? 0 : img.Width * h / img.Height;
                e.Graphics.DrawImage(img, x, r.Y + (r.Height - h) / 2, w, h);
                x += w + _controlPadding;
            }

            Rectangle textRect = new Rectangle(x, r.Y, Math.Max(0, r.Right - x), r.Height);
            TextRenderer.DrawText(e.Graphics, sub.Text, this.Font, textRect,
                selected ? SystemColors.HighlightText : this.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

            base.OnDrawSubItem(e);
        }

        /// <summary>
        /// A click on a header sorts by that column, ascending first and reversed by a second click
        /// on the same column. The sorter is set only then, so the list keeps the order its
        /// items were added in until the user asks for a sort.
        /// </summary>
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            if (_columnSorter == null)
            {
                _columnSorter = new ListViewColumnSorter();
            }

            if (e.Column == _columnSorter.SortColumn && _columnSorter.Order == SortOrder.Ascending)
            {
                _columnSorter.Order = SortOrder.Descending;
            }
            else
            {
                _columnSorter.SortColumn = e.Column;
                _columnSorter.Order = SortOrder.Ascending;
            }

            if (this.ListViewItemSorter != _columnSorter)
            {
                this.ListViewItemSorter = _columnSorter;
            }

            this.Sort();
            base.OnColumnClick(e);
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            SaveColumnSettings(null, -1);
        }

        protected override void OnColumnReordered(ColumnReorderedEventArgs e)
        {
            base.OnColumnReordered(e);
            // The display indexes change only after this event, so the new order is worked out
            // from the moved header and its new place.
            if (!e.Cancel)
            {
                SaveColumnSettings(e.Header, e.NewDisplayIndex);
            }
        }

        private void SaveColumnSettings(ColumnHeader moved, int newDisplayIndex)
        {
            if (_columnSettingsName == null)
            {
                return;
            }

            List<ColumnHeader> display = new List<ColumnHeader>();
            foreach (ColumnHeader c in this.Columns)
            {
                display.Add(c);
            }
            display.Sort(delegate(ColumnHeader a, ColumnHeader b) { return a.DisplayIndex.CompareTo(b.DisplayIndex); });
            if (moved != null)
            {
                display.Remove(moved);
                display.Insert(Math.Min(newDisplayIndex, display.Count), moved);
            }

            for (int i = 0; i < this.Columns.Count; i++)
            {
                RegLib.SetColInfo(_columnSettingsName, i, this.Columns[i].Width, display.IndexOf(this.Columns[i]));
            }
        }

        private void ViewMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            SetListViewViewStyle(item.Text);
        }

        /// <summary>
        /// The zoom items act on the map the menu was opened on (EXPictureBox shares this menu
        /// through SetUpdatedMenu); opened on the list they do nothing.
        /// </summary>
        private void ZoomMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            EXPictureBox map = this.ContextMenuStrip.SourceControl as EXPictureBox;
            if (map == null)
            {
                return;
            }

            if ((EXZoom)item.Tag == EXZoom.ZoomIn)
            {
                map.ZoomIn();
            }
            else
            {
                map.ZoomOut();
            }
        }

        private void ContextMenuStrip_Opened(object sender, EventArgs e)
        {
            _menuOpened = true;
        }

        private void ContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            _menuOpened = false;
        }
    }
}
