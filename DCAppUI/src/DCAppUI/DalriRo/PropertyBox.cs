/*
 * Shows a named group of property rows in a WinForms ListView inside a GroupBox, where each row's
 * value text comes from a delegate. The constructor splits a semicolon-separated string: the first
 * token becomes the group caption and the rest become row names, which AddRow hands out in call
 * order. ShowGroup rebuilds the list items with names and empty values and sizes the box. Fresh
 * then calls each delegate to fill the second column, so ShowGroup must run first. Until Init sets
 * the visible flag, ShowGroup hides the box and Fresh does nothing.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
namespace DCAppUI.DalriRo 
{
    /// <summary>
    /// Gives the value text of one property row; called again on every refresh.
    /// </summary>
    public delegate string PropertyFunction();

    /// <summary>
    /// One row: its shown name, the delegate that gives its value, and its position in the order
    /// AddRow was called.
    /// </summary>
    public class PropertyPair
    {
        public string Name;
        public PropertyFunction Function;
        public int index;
    }

    public class PropertyBox
    {
        private string _PropertyName = "";
        private string[] _ItemNames;
        /// <summary>
        /// Share of the total height that ShowGroup gives this group, compared against the totalper
        /// passed in.
        /// </summary>
        private int _Percent = 20;
        private bool _Visable = false;
        private List<PropertyPair> _PropertyPairs = new List<PropertyPair>();
        /// <summary>
        /// Reports the flag set by Init, not whether the group box is currently shown.
        /// </summary>
        public bool Visible
        {
            get { return _Visable; }
        }
        private ListView _MyListView;
        private GroupBox _MyGroupBox;

        public int Percent() { return _Percent; }

        public PropertyBox(ListView list, GroupBox group, string itemNames)
        { 
            _MyListView = list;
            _MyGroupBox = group;
            string[] tok = itemNames.Split(';');
            if (tok.Length > 0)
            {
                _PropertyName = tok[0];
            }
            // Split always returns at least one token, so this length is never negative;
            // "Status;SSID;IP" gives caption "Status" and names {"SSID","IP"}.
            _ItemNames = new string[tok.Length - 1];
            _MyGroupBox.Text = _PropertyName;
            int i = 0;
            foreach (string item in tok)
            {
                if (i != 0)  //the first item is group name item
                    _ItemNames[i - 1] = item;
                i++;
            }
        }

        public void Init(int per, bool visible)
        {
            _Percent = per;
            _Visable = visible;
        }

        int _CurInd = 0;
        public void AddRow(PropertyFunction function)
        {
            PropertyPair pair = new PropertyPair();
            // Rows added beyond the supplied names get an empty name, but the index keeps
            // counting.
            if (_CurInd >= _ItemNames.Length)
                pair.Name = "";
            else
                pair.Name = _ItemNames[_CurInd];
            pair.Function = function;
            pair.index = _CurInd++;
            _PropertyPairs.Add(pair);
        }

        public void ShowGroup(int totalper, int totalHeight) 
        {
            if ((!_Visable) || (_MyListView == null) || (_MyGroupBox == null) || (_Percent == 0))
            {
                if (_MyGroupBox != null)
                {
                    // A hidden group shrinks to height 1, so it takes almost no room in its
                    // container.
                    _MyGroupBox.Size = new Size(_MyGroupBox.Size.Width, 1);
                    _MyGroupBox.Visible = false;
                }
                return;
            }
            int count = _PropertyPairs.Count;
            _MyListView.Items.Clear();
            for (int i = 0; i < count; i++)
            {
                string [] s = new string[2];
                s[0] = _PropertyPairs[i].Name;
                s[1] = "";
                ListViewItem item = new ListViewItem(s, 0);
                _MyListView.Items.Add(item);
            }

            // A zero total would divide by zero, so the group's own percent is used and it gets
            // the full totalHeight.
            if (totalper == 0)
                totalper = _Percent;
            int height;
            // For example, _Percent 20, totalper 80 and totalHeight 400 give 100.
            height = _Percent * totalHeight / totalper;

            int fittedHeight = 0;
            if (_MyListView.Items.Count > 1)
            {
                // The second item's Y position plus 2 is used as the per-row height; with Y 17 and
                // 5 items this gives 19*5+60 = 155.
                fittedHeight = (_MyListView.Items[1].Position.Y + 2) * (_MyListView.Items.Count);
                fittedHeight += 60;
            }
            else if ( _MyListView.Items.Count == 1)
                fittedHeight = 80;
            
            // The fitted height is used only when it is smaller, so the box can shrink to fit its
            // rows but never grows past its share.
            if (fittedHeight > 0 && fittedHeight < height)
                height = fittedHeight;

            _MyGroupBox.Size = new Size(_MyGroupBox.Size.Width, height);
            _MyGroupBox.Visible = true;
        }

        public void Fresh()
        { 
            if ((!_Visable) || (_MyListView == null) || (_MyGroupBox == null) || (_Percent == 0)) 
                return;

            int count = _PropertyPairs.Count;
            for (int i = 0; i < count; i++)
            {
                // Rows added after the last ShowGroup have no list item yet, so they stay unfilled
                // until ShowGroup runs again.
                if (i >= _MyListView.Items.Count)
                    break;
                ListViewItem item = _MyListView.Items[i];
                // Index 1 exists because ShowGroup built every item from two strings.
                item.SubItems[1].Text = _PropertyPairs[i].Function();
            }
        }
    }
}
