/*
 * Shows the wireless networks reported by the API as rows of a list view or as icons on a map, and
 * lets an admin connect, disconnect or view properties. RefreshMe runs on load, on each timer
 * tick, from UpdatePage, after a disconnect and from the Refresh button. It stamps each network's
 * row with a cycling pass id through AddorUpdateOneRow, which matches rows by BSSID, and then
 * ClearObsoleteItems drops rows left unstamped. The connected SSID and BSSID and the per-band
 * ZoneCurrent counters are shared state: RefreshMe sets them, and AddorUpdateOneRow reads them to
 * mark the connected row and place map icons. On a right-click, MouseDown builds the view menu
 * first, then MouseClick (MouseUp on the map) appends the action items, and popup routes the
 * clicked item's text through HandleAction.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Pritebex.ObviZo;

using Message = System.Windows.Forms.Message;
using System.ServiceProcess;
using System.Threading;
using System.Text.RegularExpressions;
using DCAppUI.DalriRo;

namespace DCAppUI
{
    /// <summary>
    /// Gets its API object from the owning main form and reports profile activation and manual
    /// disconnects back to that form.
    /// </summary>
    public class FrmWirelessNetwokList : System.Windows.Forms.Form
    {
        /// <summary>
        /// NUM_ACTIONS is the exclusive upper bound of the context-menu loop, which starts at
        /// IND_CONNECT; IND_PROPERTY equals it and is added separately after that loop.
        /// </summary>
        private const int NUM_ACTIONS = 3;
        /// <summary>
        /// GetStringActionMenuName has no branch for this index, so it maps to an empty string.
        /// </summary>
        private const int IND_CONNECTWPS = 0;
        private const int IND_CONNECT = 1;
        private const int IND_DISCONNECT = 2;
        private const int IND_PROPERTY = 3;

        /// <summary>
        /// Bounds the loop in RefreshMe that zeroes ZoneCurrent before each pass.
        /// </summary>
        private const int NUM_ZONES = 5;

        /// <summary>
        /// Owning main form; the Api property reads through it on every access.
        /// </summary>
        private formMain _topParent;
       /// <summary>
       /// Copied from Api at the start of each RefreshMe and compared against each row's raw SSID
       /// string to find the connected network.
       /// </summary>
       private String _currentSSID;
       /// <summary>
       /// Compared against the row's formatted BSSID text, so it must use the same format as
       /// DCUIHelper.DCBytesToBSSIDString.
       /// </summary>
       private String _currentBSSID;
       /// <summary>
       /// Id of the current refresh pass; it starts at 0, so the first pass uses 1.
       /// </summary>
       private int _UpdateId;

	private System.ComponentModel.IContainer components; 
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Each row's Name is its BSSID text, which serves as the lookup key, and its Tag holds the
        /// DCNetwork it was built from; the map is drawn from these same items.
        /// </summary>
        private GarlaDor.EXListView listNetworksAvailable;

        private System.Windows.Forms.ColumnHeader clmName;
        private System.Windows.Forms.ColumnHeader clmBSSID;
        private System.Windows.Forms.ColumnHeader clmSecurityEnabled;
        private System.Windows.Forms.ColumnHeader clmSign;
        private System.Windows.Forms.ColumnHeader clmBand;
        private System.Windows.Forms.ColumnHeader clmChannel;

        
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripBtnDisconnect;
        private System.Windows.Forms.ToolStripButton toolStripBtnConnect;
        private System.Windows.Forms.ToolStripButton toolStripBtnProperty;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ImageList imageListMainLarge;
        /// <summary>
        /// Index 0 is the normal access-point icon and index 1 the connected one; AddorUpdateOneRow
        /// copies the chosen entry into each row's map thumbnail.
        /// </summary>
        private System.Windows.Forms.ImageList imageListMainSmall;
        private System.Windows.Forms.ImageList imageListSignal;
        private System.Windows.Forms.ImageList imageListOthers;
        private System.Windows.Forms.Panel panelPictureBox;
        /// <summary>
        /// Draws the list's items at their EXPosition and keeps its own selection, which
        /// GetCurrentSelectedItem uses in map view.
        /// </summary>
        private GarlaDor.EXPictureBox pictureBoxMap;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        /// <summary>
        /// Fires every 10000 ms, as set in InitializeComponent, and is started by the Load handler.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ColumnHeader clmType;
        private System.Windows.Forms.ColumnHeader clm11n;
        private System.Windows.Forms.ColumnHeader clmSuperG;
        private System.Windows.Forms.ColumnHeader clmXR;
        private System.Windows.Forms.ColumnHeader clmWPS;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;

        /// <summary>
        /// One stacking counter per strength band, indexed by the integer value of
        /// DCSignalStrength. It has NUM_ZONES + 1 slots.
        /// </summary>
        private int[] ZoneCurrent = new int[NUM_ZONES + 1];

        /// <summary>
        /// Initializing the list view needs the component container, so it must run after
        /// InitializeComponent.
        /// </summary>
        public FrmWirelessNetwokList(formMain topParent)
        {
            _topParent = topParent;	   
            InitializeComponent();
            listNetworksAvailable.Init(components);
             //For map view
            Image DefIconImg = Properties.Resources.notebook_48x48;
            pictureBoxMap.SetBaseStationImageAndName(DefIconImg, "Me");
        }

        /// <summary>
        /// Not cached, so a different API object held by the parent is picked up on the next call.
        /// </summary>
        private DCApiHelper Api
        {
            get { return _topParent.Api; }
        }

        /// <summary>
        /// Maps a strength band to its signal icon. Any value outside the five listed bands gets no
        /// image (null).
        /// </summary>
        private ArrayList SignalStrImage(DCSignalStrength ind)
        {
            // The index follows the key order of imageListSignal in InitializeComponent: none 0,
            // weak 1, good 2, strong 3, excellent 4. The single image is wrapped in an ArrayList
            // because the multi-image sub-item takes a list.
            if (ind == DCSignalStrength.None)
                return new ArrayList(new Image[]{imageListSignal.Images[0]});

            if (ind == DCSignalStrength.Weak)
                return new ArrayList(new Image[]{imageListSignal.Images[1]});

            if (ind == DCSignalStrength.Good)
                return new ArrayList(new Image[]{imageListSignal.Images[2]});

            if (ind == DCSignalStrength.Strong)
                return new ArrayList(new Image[]{imageListSignal.Images[3]});

            if (ind == DCSignalStrength.Excellent)
                return new ArrayList(new Image[]{imageListSignal.Images[4]});
            
            return null;
        }

        /// <summary>
        /// Returns no image (null) when the feature is off, so the cell shows no icon. The same
        /// holds for the other feature-icon helpers.
        /// </summary>
        private ArrayList LockImage(bool enabled)
        {        
            if (enabled)
                return new ArrayList(new Image[]{imageListOthers.Images[0]});

            return null;
        }

        /// <summary>
        /// The feature icons use imageListOthers keys in order: lock 0, n11 1, super 2, xr 3, wps
        /// 4.
        /// </summary>
        private ArrayList dot11nImage(bool enabled)
        {
            if (enabled)
                return new ArrayList(new Image[] { imageListOthers.Images[1] });

            return null;
        }

        private ArrayList superGImage(bool enabled)
        {
            if (enabled)
                return new ArrayList(new Image[] { imageListOthers.Images[2] });

            return null;
        }

        private ArrayList xrImage(bool enabled)
        {
            if (enabled)
                return new ArrayList(new Image[] { imageListOthers.Images[3] });

            return null;
        }

        private ArrayList wpsImage(bool enabled)
        {
            if (enabled)
                return new ArrayList(new Image[] { imageListOthers.Images[4] });

            return null;
        }

        /// <summary>
        /// Places a network on the map. X grows with signal level: (signalDB + 100) * 2, so -60 dB
        /// gives 80 and -100 dB gives 0. Y stacks networks of the same strength band 5 pixels
        /// apart.
        /// </summary>
        private Point LayoutZonePosition(DCSignal signal)
        {
            Point     position = new Point() ;
            // Nothing clamps X, so a level below -100 dB gives a negative X and one above 0 dB
            // gives more than 200.
            position.X   = (signal.signalDB + 100) * 2; 
            // The strength value indexes ZoneCurrent directly, so an integer value outside 0 to 5
            // throws IndexOutOfRangeException.
            int zone = (int)signal.strength;
            
            // After a value above 85 the counter resets to 0. Y therefore runs 5, 10, ..., 90, and
            // the 19th network in a band starts again at 5.
            ZoneCurrent[zone]+=5 ;
            position.Y=ZoneCurrent[zone];

            if (ZoneCurrent[zone] > 85) 
                ZoneCurrent[zone] = 0;

            return position;
        }

        /// <summary>
        /// Builds a row for a new network or refreshes an existing one. Pass null as ListItem to
        /// create and add a row. For an existing row, nothing is rebuilt unless the signal strength
        /// band changed. In every case the row is stamped with updateId so that ClearObsoleteItems
        /// keeps it.
        /// </summary>
        private void AddorUpdateOneRow(GarlaDor.EXImageListViewItem ListItem, DCNetwork data, int updateId)

        {   
            // The displayed name comes from the helper's conversion; the raw ssidStr is used only
            // for the connected-row test further down.
            String SSID = DCUIHelper.DCSsidToString(data.ssid); 
            // A single NUL character is the helper's result for this network's name; it is shown
            // as a readable placeholder instead.
            if (SSID == "\0") 
            {
                SSID = "<empty>";
            }

            GarlaDor.EXImageListViewItem item = ListItem;
            // A new item starts with the SSID as its text and is added to the list only after it
            // is fully built.
            if (ListItem == null) 
            {
               item = new GarlaDor.EXImageListViewItem(SSID);
            }
            else
            {
                // Compares against the DCNetwork stored when the row was last built. On the
                // unchanged-band path that Tag, the tooltip and the map position stay as they
                // were.
                DCNetwork shownData = (DCNetwork)ListItem.Tag;
                shownData.signal.ToString();
                if (shownData.signal.strength != data.signal.strength)
                {
                    // Old sub-items are dropped so that AddRange below does not add a second set
                    // after the first column.
                    item.SubItems.Clear();
                }
                else
                {
                    // Only UpdatePage and NetworkDisonnect reach this path, since the timer and
                    // the Refresh button clear the list before refreshing.
                    item.UpdateId = updateId;
                    return;
                }
            }
            
            item.Text = SSID;

            Bitmap imageSel = null;

            string BSSIDString = DCUIHelper.DCBytesToBSSIDString(data.bssid);

            // RefreshMe's IndexOfKey search relies on this key, so two reported networks with the
            // same BSSID share one row, and the later one updates it.
            item.Name = BSSIDString;
            item.UpdateId = updateId;

            // There is one sub-item per column except the first, whose value is the item text. So
            // availSubItems[k] fills column k+1. With 11 columns the array holds 10 entries,
            // indices 0 to 9.
            ListViewItem.ListViewSubItem[] availSubItems = new ListViewItem.ListViewSubItem[listNetworksAvailable.Columns.Count-1];

            // Fill order follows the designer's column order: 0 BSSID, 1 security, 2 signal, 3
            // band, 4 channel, 5 to 8 the feature flags, 9 network type.
            availSubItems[0] = new ListViewItem.ListViewSubItem(item,BSSIDString );

            bool securityEnable = data.securityEnabled;

            DCSignalStrength type = data.signal.strength;

            availSubItems[3] = new ListViewItem.ListViewSubItem(item, DCUIHelper.GetStringBandName(data.band));

            availSubItems[4] = new ListViewItem.ListViewSubItem(item, data.channel.ToString());

            availSubItems[9] = new ListViewItem.ListViewSubItem(item, DCUIHelper.GetStringNetworkType(data.type));

            // A secured network gets the lock icon with a one-space text; an open one gets no icon
            // and empty text.
            availSubItems[1] = new GarlaDor.EXMultipleImagesListViewSubItem(
                LockImage(securityEnable),securityEnable?" ":"");

            availSubItems[2] = new GarlaDor.EXMultipleImagesListViewSubItem(
                SignalStrImage(type),DCUIHelper.GetStringSignalStrength(type));
            availSubItems[2].Text = DCUIHelper.GetStringSignalStrength(type);
            // The raw strength and feature flags are kept in each sub-item's Tag alongside the
            // displayed icon or text.
            availSubItems[2].Tag = data.signal.strength;

            GarlaDor.EXMultipleImagesListViewSubItem dotSubItemImage = new GarlaDor.EXMultipleImagesListViewSubItem(
                dot11nImage(data.dot11n), "");
            dotSubItemImage.Tag = data.dot11n;
            availSubItems[5] = dotSubItemImage;

            GarlaDor.EXMultipleImagesListViewSubItem superGSubItemImage = new GarlaDor.EXMultipleImagesListViewSubItem(
                superGImage(data.athSuperG), "");
            superGSubItemImage.Tag = data.athSuperG;
            availSubItems[6] = superGSubItemImage;

            GarlaDor.EXMultipleImagesListViewSubItem xrSubItemImage = new GarlaDor.EXMultipleImagesListViewSubItem(
                xrImage(data.athXR), "");
            xrSubItemImage.Tag = data.athXR;
            availSubItems[7] = xrSubItemImage;

            GarlaDor.EXMultipleImagesListViewSubItem wpsSubItemImage = new GarlaDor.EXMultipleImagesListViewSubItem(
                wpsImage(data.wpsEnabled), "");
            wpsSubItemImage.Tag = data.wpsEnabled;
            availSubItems[8] = wpsSubItemImage;

            // Each tooltip label is the header of the column that holds the value. For example,
            // Columns[3] (signal) pairs with availSubItems[2].
            String tooltip =listNetworksAvailable.Columns[0].Text+":" + SSID + "\n" +
                listNetworksAvailable.Columns[1].Text + ":" + BSSIDString + "\n" +
                listNetworksAvailable.Columns[2].Text + ":" + (securityEnable?"yes":"No") + "\n" +
                listNetworksAvailable.Columns[3].Text + ":" + availSubItems[2].Text + "\n" +
                listNetworksAvailable.Columns[4].Text + ":" + availSubItems[3].Text + "\n" +
                listNetworksAvailable.Columns[5].Text + ":" + availSubItems[4].Text + "\n";

                // Feature lines appear only for enabled features. A network with only WPS gets the
                // six base lines, the WPS line and the type line.
                if(data.dot11n)
                    tooltip += listNetworksAvailable.Columns[6].Text + ":" + DcMainRes._strEnabled + "\n";
                if(data.athSuperG)
                    tooltip += listNetworksAvailable.Columns[7].Text + ":" + DcMainRes._strEnabled + "\n";
                if(data.athXR)
                    tooltip += listNetworksAvailable.Columns[8].Text + ":" + DcMainRes._strEnabled + "\n";
                if(data.wpsEnabled)
                    tooltip += listNetworksAvailable.Columns[9].Text + ":" + DcMainRes._strEnabled + "\n";

                // The type line comes last and has no trailing newline.
                tooltip += listNetworksAvailable.Columns[10].Text + ":" + availSubItems[9].Text;
            item.SubItems.AddRange(availSubItems);
            item.Tag = data;
            item.ToolTipText = tooltip;

            // EXText and EXPosition are what the map reads when it draws this row.
            item.EXText = item.Text;
            // Map position comes from the shared per-zone counters, so it depends on the order in
            // which rows are built during one refresh.
            item.EXPosition = LayoutZonePosition(data.signal);
            if (ListItem == null)
            {
                listNetworksAvailable.Items.Add(item);
            }

            // ImageIndex 1 marks the connected network, matched on both SSID and BSSID.
            // SetControlsButton and the context menu read this index to choose between Connect and
            // Disconnect.
            if (_currentSSID.Equals(data.ssid.ssidStr) && _currentBSSID.Equals(BSSIDString))
            {
                item.ImageIndex = 1;
                imageSel = new Bitmap(imageListMainSmall.Images[1]);
            }
            else
            {
                item.ImageIndex = 0;
                imageSel = new Bitmap(imageListMainSmall.Images[0]);
            }
            
            // The scaled 20x20 copy becomes the map icon. The full-size copy is disposed at once,
            // and the previous icon is disposed before it is replaced, so each rebuild releases
            // its GDI bitmaps.
            Bitmap myBitmap = new Bitmap(imageSel, new Size(20, 20));
            imageSel.Dispose();
            if (item.MyImage != null)
                item.MyImage.Dispose();
            item.MyImage = myBitmap;
            
        }
        private void SetViewChecked()
        {
            // Only one of the list and the map panel is visible. In map view the map is redrawn
            // from the list's current items after each refresh or view change.
            if (listNetworksAvailable.ExView == GarlaDor.EXView.Map)
            {
                if (listNetworksAvailable.Visible)
                    listNetworksAvailable.Visible = false;
                if (!panelPictureBox.Visible)
                    panelPictureBox.Visible = true;

                if (listNetworksAvailable != null)
                    pictureBoxMap.drawMap(listNetworksAvailable);
            }
            else
            {
                if (!listNetworksAvailable.Visible)
                    listNetworksAvailable.Visible = true; 
                if (panelPictureBox.Visible)
                    panelPictureBox.Visible = false;
            }
        }


        /// <summary>
        /// Disconnect requires an admin and the connected row. For an admin on any other row,
        /// Connect is enabled whether or not a profile exists.
        /// </summary>
        private void SetControlsButton()
        {
            ListViewItem item = GetCurrentSelectedItem();

            // With nothing selected, or more than one row selected in list view, both buttons are
            // disabled; the Properties button is never changed here.
            if (item == null)
            {
                toolStripBtnDisconnect.Enabled = false;
                toolStripBtnConnect.Enabled = false;
                return;
            }

            DCNetwork itemData = (DCNetwork)item.Tag;
            bool profileExisting = false;
            
            profileExisting = Api.isProfileExisting(itemData);

            // ImageIndex 1 is the connected mark set by AddorUpdateOneRow, or set directly by
            // NetworkConnect. A non-admin gets both buttons disabled.
            if (item.ImageIndex == 1 && LoginForm.admin)
            {
                toolStripBtnDisconnect.Enabled = true;
                toolStripBtnConnect.Enabled = false;
            }
            else
            {
                toolStripBtnDisconnect.Enabled = false;

                if (profileExisting == true && LoginForm.admin == true )
                {
                    toolStripBtnConnect.Enabled = true;
                }
		else if(LoginForm.admin == true)
                    toolStripBtnConnect.Enabled = true;
                else
                {
                    toolStripBtnConnect.Enabled = false;
                }
            }
        }

        private void SetViewMenuNames()
        {
        }

        /// <summary>
        /// The context-menu labels reuse the toolbar button texts, and HandleAction compares a
        /// clicked label against these same strings.
        /// </summary>
        private string GetStringActionMenuName(int ind)
        {
            if( ind == IND_CONNECT )
                return toolStripBtnConnect.Text;

            if( ind == IND_DISCONNECT )
                return toolStripBtnDisconnect.Text;

            if( ind == IND_PROPERTY )
                return toolStripBtnProperty.Text;
            return "";
        }

        /// <summary>
        /// The list always opens in details view, whatever view the designer sets.
        /// </summary>
        private void FrmWirelessNetwokList_Load(object sender, System.EventArgs e)
        {
            Icon = GarlaDor.CustomizeLib.GetIcon(Icon);
            // Saved column layout is loaded under the key "WirelessNetwok".
            listNetworksAvailable.LoadColumnSettings("WirelessNetwok");
            listNetworksAvailable.LargeImageList = imageListMainLarge;
            listNetworksAvailable.SmallImageList = imageListMainSmall;
            SetViewMenuNames();
            
            // Details view is set before the first RefreshMe, so SetViewChecked shows the list
            // rather than the map.
            listNetworksAvailable.ExView = GarlaDor.EXView.Details;
            listNetworksAvailable.OwnerDetail();
            Rectangle rc = listNetworksAvailable.ClientRectangle;
            // The list is filled at once; after that the timer refreshes it every 10 seconds.
            RefreshMe();
            StartTimer();
        }

        /// <summary>
        /// Refreshes without clearing the list, so existing rows go through the update path in
        /// AddorUpdateOneRow.
        /// </summary>
        public void UpdatePage()
        {
            RefreshMe();
        }

        public void StartTimer()
        {
            timer1.Enabled = true;
            timer1.Start();
        }

        public void StopTimer()
        {
            // While stopped, timer1_Tick no longer clears and rebuilds the list.
            timer1.Stop();
            timer1.Enabled = false;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // While a context menu is open, the list is not cleared. This keeps the selected item
            // that a menu action will act on.
            if (!listNetworksAvailable.ContextMenusOpened())
            {
                // Clearing first means every row is rebuilt as new on each tick; the timer
                // interval is 10 seconds.
                listNetworksAvailable.Items.Clear();
                RefreshMe();
            }
        }
        /// <summary>
        /// Only asks the API to scan; the rows change on the next RefreshMe.
        /// </summary>
        public void RescanList()
        {
                Api.ScanNetwork();
        }

        /// <summary>
        /// Reloads the network list and reconciles it with the rows by BSSID. Rows not seen in this
        /// pass are removed afterwards.
        /// </summary>
        private void RefreshMe()
        {
            // The pass id cycles through 1..86400; for example 86400 becomes 1. A row therefore
            // never carries the id of the current pass by accident unless it was touched in this
            // pass.
            _UpdateId = _UpdateId % 86400 + 1;

            // A null list returns before the cursor change, leaving the rows, the view and the
            // buttons as they were.
            DCNetwork[] networks = Api.GetNetworkList();

            // The current connection is read before the null check. It is still updated when no
            // network list is returned.
            _currentSSID = Api.currentSSID;
            _currentBSSID = Api.currentBSSID;

            if (networks == null) return;

            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Map stacking restarts at the top on every refresh.
            for (int i = 0; i < NUM_ZONES; i++)
                ZoneCurrent[i] = 0;

            foreach (DCNetwork network in networks)
            {
                string BSSIDString = DCUIHelper.DCBytesToBSSIDString(network.bssid);

                // IndexOfKey matches the item Name set by AddorUpdateOneRow and returns -1 when
                // there is no such row.
                int iElement = listNetworksAvailable.Items.IndexOfKey(BSSIDString);
                
                if (iElement < 0)
                {
                    AddorUpdateOneRow(null, network, _UpdateId);
                }
                else
                {
                    AddorUpdateOneRow((GarlaDor.EXImageListViewItem)listNetworksAvailable.Items[iElement], network, _UpdateId);
                }
            }
            // Removal must come after all rows are stamped. Otherwise rows updated later in the
            // loop would be dropped.
            ClearObsoleteItems();
            // The view and the button states are updated after removal, because the selected row
            // may have just been dropped.
            SetViewChecked();

            SetControlsButton();

             Cursor.Current = cursor;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift rows that have not yet been checked.
        /// </summary>
        private void ClearObsoleteItems()
        {
            // Example: with rows 0 to 2 and only row 1 stale, i = 2 is kept, i = 1 is removed and
            // i = 0 is kept.
            int num = listNetworksAvailable.Items.Count;
            for (int i = num - 1; i >= 0; i--)
            {
                GarlaDor.EXImageListViewItem item = (GarlaDor.EXImageListViewItem)listNetworksAvailable.Items[i];
                if (item.UpdateId != _UpdateId)
                    listNetworksAvailable.Items.RemoveAt(i);
            }
        }

        /// <summary>
        /// In map view, the map's own selection is used. In list view, an item is returned only
        /// when exactly one is selected; otherwise the result is null.
        /// </summary>
        private ListViewItem GetCurrentSelectedItem()
        {
            if (listNetworksAvailable.ExView == GarlaDor.EXView.Map)
               return pictureBoxMap.GetCurrentSelectedItem();
            
           ListView.SelectedListViewItemCollection selectedItemCol =
               listNetworksAvailable.SelectedItems;
                

           // The designer sets MultiSelect to false, so the foreach below yields the one selected
           // row and returns it.
           if (listNetworksAvailable.SelectedItems.Count == 1)
           {

               foreach (ListViewItem item in selectedItemCol)
               {
                   return item;
               }
           }
           
           return null;
        }

        private void btnConnectWPS_Click(object sender, EventArgs e)
        {
            // Shows a warning when nothing usable is selected; with a selection, this handler does
            // nothing further.
            ListViewItem itemSelected = GetCurrentSelectedItem();
            if (itemSelected == null || itemSelected.Tag == null)
                MessageBox.Show(DcError._strWarnMsg1, DcError._strWarnTitle);
        }

        private void ShowNetworkProperty()
        {
            ListViewItem itemSelected = GetCurrentSelectedItem();
            if (itemSelected == null || itemSelected.Tag == null) return;
            DCNetwork network = (DCNetwork)itemSelected.Tag;
            // The dialog is modal and disposed when it closes.
            using (FrmNetworkProperty frm = new FrmNetworkProperty(network))
                frm.ShowDialog();
        }

        /// <summary>
        /// The manual-disconnect flag is set before disconnecting so that the main form can tell
        /// this disconnect was requested by the user.
        /// </summary>
        private void NetworkDisonnect()
        {			       
            _topParent.setManualDisconnectFlag(true);
            Api.Disconnect();
            // The list form goes behind the main form, the parent's new-profile state is cleared,
            // and the rows are refreshed in place without clearing the list.
            this.SendToBack();
            _topParent.BringToFront();
                _topParent.DeactivateNewProfile();
                RefreshMe();
        }

        /// <summary>
        /// A new profile needs an admin and confirmation in the profile dialog; cancelling there
        /// aborts the connect. With a stored profile, the connect goes straight ahead.
        /// </summary>
        private void NetworkConnect()
        {
            ListViewItem itemSelected = GetCurrentSelectedItem();

            if (itemSelected == null || itemSelected.Tag == null)
                return;
            

            DCNetwork network = (DCNetwork)itemSelected.Tag;
            bool bNewProfile = false;
            // ConnectGetProfile reports through bNewProfile whether the profile has no stored copy
            // yet; a null profile ends the connect with nothing changed.
            DCProfile pro = Api.ConnectGetProfile(network, out bNewProfile);
            if (pro == null)
                return;

            if (bNewProfile)
            {
                if (LoginForm.admin)
                {
                    DialogResult result;
                    using (FrmNewProfile frm = new FrmNewProfile(pro,_topParent, true))
                        result = frm.ShowDialog();
                    if (result == DialogResult.Cancel)
                        return;
                }
                else
                {
                    // A non-admin cannot create a new profile, so the connect stops silently.
                    return;
                }
            }
            
            this.SendToBack();
            _topParent.BringToFront();

            // The row is marked as connected at once. The next refresh re-derives the mark from
            // the API's current SSID and BSSID.
            itemSelected.ImageIndex = 1;
	    
	    // Passed by ref, so pro may refer to a reloaded profile from here on, and its name is then
	    // used for the lookup below.
	    Api.ReloadProfile(ref pro);
	    string machineOS = DCUIHelper.GetMachineOS();
	    Regex.IsMatch(machineOS, "Windows 8");
	    DCProfile newProfile = null;
	    newProfile = Api.GetProfile(pro.profileName);
	    // When the profile cannot be found by name, the first profile with the same SSID and
	    // network type is recorded as the last activated one.
	    if(newProfile == null)
	    {
		DCProfile[] profileList = Api.GetProfileArray();
		if(profileList != null)
		{
		    foreach(DCProfile profile in profileList)
		    {
			if(profile.ssid.Equals(pro.ssid) && (profile.networkType == pro.networkType))
			{
			    _topParent.updateLastActivateProfile(profile.profileName, profile.autoConnect);
			    break;
			}
		    }
		}
	    }
	    else
	    {
		// A profile found by name is recorded with autoConnect true only when it has autoConnect
		// off.
		if(!newProfile.autoConnect)
		    _topParent.updateLastActivateProfile(newProfile.profileName, true);
	    }
            // Activation comes last, after the last-activated profile has been recorded with the
            // parent.
            _topParent.ActivateNewProfile(pro);

        }



        private void toolStripBtnDisconnect_Click(object sender, EventArgs e)
        {
            // The admin check sits here as well as in SetControlsButton, which already disables
            // the button for non-admins.
            if (LoginForm.admin)
            {
                NetworkDisonnect();
            }
        }

        


        private void toolStripBtnConnect_Click(object sender, EventArgs e)
        {
            // NetworkConnect checks for an admin only when the profile is new; for non-admins the
            // button is disabled by SetControlsButton.
            NetworkConnect();
        }

        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                // The view is chosen by the menu item's text, and SetViewChecked then swaps
                // between the list and the map panel.
                listNetworksAvailable.SetListViewViewStyle(item.Text);
                SetViewChecked();
            }
        }

        private void zoomStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
            }
        }

        private void popup(object sender, EventArgs e)
        {
            // Every action item added by the click handler uses this handler, so the action is
            // chosen by the item's text alone.
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            HandleAction(item.Text);
            this.Invalidate();
        }

        /// <summary>
        /// Dispatches on the menu text, so each action's label must differ from the others for the
        /// right action to run.
        /// </summary>
        private void HandleAction(string itemAct)
        {
            // IND_CONNECTWPS maps to an empty label, so no menu item can reach it here.
            if (itemAct.Equals(GetStringActionMenuName(IND_CONNECT)))
            {
                NetworkConnect();
            }
            else if (itemAct.Equals(GetStringActionMenuName(IND_PROPERTY)))
            {
                ShowNetworkProperty();
                
            }
            else if (itemAct.Equals(GetStringActionMenuName(IND_DISCONNECT)))
            {
                NetworkDisonnect();
            }
        }

        /// <summary>
        /// Also wired to the map's MouseUp. It runs after MouseDown has built the view menu, and
        /// then appends the action items.
        /// </summary>
        private void listNetworksAvailable_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ListViewItem item = GetCurrentSelectedItem();

                bool isConnectedRow = false;
                if (item != null && item.ImageIndex == 1)
                    isConnectedRow = true;

                bool profileExisting = false;
                if (item != null)
                {
                    // The Tag is cast without a check, so every row must carry a DCNetwork, which
                    // AddorUpdateOneRow guarantees.
                    DCNetwork itemData = (DCNetwork)item.Tag;
                    profileExisting = Api.isProfileExisting(itemData);
                }
                if (item != null
                    && listNetworksAvailable.ContextMenuStrip != null)
                {
                    // Covers IND_CONNECT and IND_DISCONNECT only, because the loop stops before
                    // NUM_ACTIONS.
                    for (int i = IND_CONNECT; i < NUM_ACTIONS; i++)
                    { // Loop for initial 2 actions.
                        ToolStripItem menuItem = listNetworksAvailable.ContextMenuStrip.Items.
                            Add(GetStringActionMenuName(i), null, new EventHandler(popup));
                        if (!LoginForm.admin)
                        {
                            // Non-admins still see Connect and Disconnect, but disabled.
                            menuItem.Enabled = false;
                        }
                        else
                        {
                            // Connect is disabled on the connected row, and Disconnect on any
                            // other row.
                            if (isConnectedRow && i == IND_CONNECT || !isConnectedRow && i == IND_DISCONNECT)
                            {
                                menuItem.Enabled = false;
                            }
                            // Without a stored profile, Connect stays enabled even on the
                            // connected row.
                            if (!profileExisting && i == IND_CONNECT)
                            {
                                menuItem.Enabled = true;
                            }
                        }
                    }
                    // Properties follows the two actions, for every user.
                    listNetworksAvailable.ContextMenuStrip.Items.Add(
                        GetStringActionMenuName(IND_PROPERTY), null, new EventHandler(popup));
                }
                // The map menu is updated after the actions are appended, so it includes them.
                if (sender.Equals(pictureBoxMap))
                    pictureBoxMap.SetUpdatedMenu();
            }
        }

        /// <summary>
        /// Builds the view menu on right-button down, before the click handler adds actions. On the
        /// map, the menu is shown again with different flags.
        /// </summary>
        private void listNetworksAvailable_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                listNetworksAvailable.BuildViewManageMenu();
                // The View items also switch between the list and the map panel.
                foreach (ToolStripItem viewItem in ((ToolStripMenuItem)listNetworksAvailable.ContextMenuStrip.Items[0]).DropDownItems)
                    viewItem.Click += new EventHandler(toolStripMenuItem_Click);
                listNetworksAvailable.ShowMenu(1, false, false);
                
                if (sender.Equals(pictureBoxMap))
                {
                    listNetworksAvailable.ShowMenu(1, true, true);
                    pictureBoxMap.SetUpdatedMenu();
                }
           }
        }

        private void listNetworksAvailable_DrawItem(object sender, DrawListViewItemEventArgs e)
        {

        }

        private void toolStripSplitBtnView_ButtonClick(object sender, EventArgs e)
        {
            
        }

        private void toolStripBtnProperty_Click(object sender, EventArgs e)
        {
            ShowNetworkProperty();
        }

        /// <summary>
        /// Button states follow the selection; in map view they are set after each refresh instead.
        /// </summary>
        private void listNetworksAvailable_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetControlsButton();
        }

        /// <summary>
        /// Admins only. Double-clicking the connected network, matched on SSID, BSSID and channel,
        /// asks to disconnect. Any other double-click, including one with nothing selected,
        /// attempts a connect.
        /// </summary>
        private void listNetworksAvailable_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!LoginForm.admin)
                return;

            // The map's double-click is wired to this same handler, so in map view the map's own
            // selection decides.
            ListViewItem itemSelected = GetCurrentSelectedItem();

            String sSSID = Api.currentSSID;
            String sBSSID = Api.currentBSSID;
            int sChannel = Api.currentChannel;
            if (itemSelected != null)
            {
                DCNetwork network = (DCNetwork)itemSelected.Tag;

                string sMySSID = network.ssid.ssidStr;
                string sMyBSSID = DCUIHelper.DCBytesToBSSIDString(network.bssid);
                // The connected test here adds the channel and reads the API directly, instead of
                // using ImageIndex 1 as the mark.
                if (sSSID.Equals(sMySSID) && sBSSID.Equals(sMyBSSID) && sChannel == network.channel)
                {
                    DialogResult res = MessageBox.Show(DcError._strWarnDisconnect,
                        DcError._strWarnTitle, MessageBoxButtons.OKCancel);
                    if (res != DialogResult.OK)
                        return;

                    NetworkDisonnect();
                    return;
                }
            }
            // With nothing selected, NetworkConnect returns at its own null check.
            NetworkConnect();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
           
        }

        private void combShow_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void toolStripBtnHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic "browse.html" for this form.
            DCUIHelper.OnHelp(this, "browse.html");
        }

        /// <summary>
        /// The map only grows to fill the panel; it is never shrunk, so a larger map keeps its
        /// size.
        /// </summary>
        private void panelPictureBox_Resize(object sender, EventArgs e)
        {
            if (pictureBoxMap.Width < panelPictureBox.Width)
                pictureBoxMap.Width = panelPictureBox.Width;

            if (pictureBoxMap.Height < panelPictureBox.Height)
                pictureBoxMap.Height = panelPictureBox.Height;
        }

        private void toolStripSplitBtnZoom_ButtonClick(object sender, EventArgs e)
        {

        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        private void pictureBoxMap_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clearing before the scan forces every row to be rebuilt from the fresh list.
        /// </summary>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            // Unlike UpdatePage, this rebuilds every row, so map positions and tooltips are
            // recomputed too.
            listNetworksAvailable.Items.Clear();
            Api.ScanNetwork();
            RefreshMe();
        }

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
            // components holds the image lists and the timer created in InitializeComponent, so
            // disposing it releases them together.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DCAppUI.FrmWirelessNetwokList));
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelPictureBox = new System.Windows.Forms.Panel();
            this.pictureBoxMap = new GarlaDor.EXPictureBox();
            this.listNetworksAvailable = new GarlaDor.EXListView();
            this.clmName = new System.Windows.Forms.ColumnHeader();
            this.clmBSSID = new System.Windows.Forms.ColumnHeader();
            this.clmSecurityEnabled = new System.Windows.Forms.ColumnHeader();
            this.clmSign = new System.Windows.Forms.ColumnHeader();
            this.clmBand = new System.Windows.Forms.ColumnHeader();
            this.clmChannel = new System.Windows.Forms.ColumnHeader();
            this.clm11n = new System.Windows.Forms.ColumnHeader();
            this.clmSuperG = new System.Windows.Forms.ColumnHeader();
            this.clmXR = new System.Windows.Forms.ColumnHeader();
            this.clmWPS = new System.Windows.Forms.ColumnHeader();
            this.clmType = new System.Windows.Forms.ColumnHeader();
            this.imageListMainSmall = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripBtnDisconnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnProperty = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.imageListMainLarge = new System.Windows.Forms.ImageList(this.components);
            this.imageListSignal = new System.Windows.Forms.ImageList(this.components);
            this.imageListOthers = new System.Windows.Forms.ImageList(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelPictureBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMap)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panelPictureBox);
            this.panel2.Controls.Add(this.listNetworksAvailable);
            this.panel2.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panelPictureBox
            // 
            resources.ApplyResources(this.panelPictureBox, "panelPictureBox");
            this.panelPictureBox.Controls.Add(this.pictureBoxMap);
            this.panelPictureBox.Name = "panelPictureBox";
            this.panelPictureBox.Resize += new System.EventHandler(this.panelPictureBox_Resize);
            // 
            // pictureBoxMap
            // 
            resources.ApplyResources(this.pictureBoxMap, "pictureBoxMap");
            this.pictureBoxMap.Name = "pictureBoxMap";
            this.pictureBoxMap.TabStop = false;
            this.pictureBoxMap.Click += new System.EventHandler(this.pictureBoxMap_Click);
            this.pictureBoxMap.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listNetworksAvailable_MouseDoubleClick);
            this.pictureBoxMap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listNetworksAvailable_MouseDown);
            this.pictureBoxMap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listNetworksAvailable_MouseClick);
            // 
            // listNetworksAvailable
            // 
            this.listNetworksAvailable.AutoArrange = false;
            this.listNetworksAvailable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmName,
            this.clmBSSID,
            this.clmSecurityEnabled,
            this.clmSign,
            this.clmBand,
            this.clmChannel,
            this.clm11n,
            this.clmSuperG,
            this.clmXR,
            this.clmWPS,
            this.clmType});
            this.listNetworksAvailable.ControlPadding = 4;
            resources.ApplyResources(this.listNetworksAvailable, "listNetworksAvailable");
            this.listNetworksAvailable.ExView = GarlaDor.EXView.LargeIcon;
            this.listNetworksAvailable.FullRowSelect = true;
            this.listNetworksAvailable.MultiSelect = false;
            this.listNetworksAvailable.Name = "listNetworksAvailable";
            this.listNetworksAvailable.SmallImageList = this.imageListMainSmall;
            this.listNetworksAvailable.UseCompatibleStateImageBehavior = false;
            this.listNetworksAvailable.View = System.Windows.Forms.View.Details;
            this.listNetworksAvailable.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listNetworksAvailable_MouseDoubleClick);
            this.listNetworksAvailable.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listNetworksAvailable_MouseClick);
            this.listNetworksAvailable.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listNetworksAvailable_DrawItem);
            this.listNetworksAvailable.SelectedIndexChanged += new System.EventHandler(this.listNetworksAvailable_SelectedIndexChanged);
            this.listNetworksAvailable.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listNetworksAvailable_MouseDown);
            // 
            // clmName
            // 
            resources.ApplyResources(this.clmName, "clmName");
            // 
            // clmBSSID
            // 
            resources.ApplyResources(this.clmBSSID, "clmBSSID");
            // 
            // clmSecurityEnabled
            // 
            resources.ApplyResources(this.clmSecurityEnabled, "clmSecurityEnabled");
            // 
            // clmSign
            // 
            resources.ApplyResources(this.clmSign, "clmSign");
            // 
            // clmBand
            // 
            resources.ApplyResources(this.clmBand, "clmBand");
            // 
            // clmChannel
            // 
            resources.ApplyResources(this.clmChannel, "clmChannel");
            // 
            // clm11n
            // 
            resources.ApplyResources(this.clm11n, "clm11n");
            // 
            // clmSuperG
            // 
            resources.ApplyResources(this.clmSuperG, "clmSuperG");
            // 
            // clmXR
            // 
            resources.ApplyResources(this.clmXR, "clmXR");
            // 
            // clmWPS
            // 
            resources.ApplyResources(this.clmWPS, "clmWPS");
            // 
            // clmType
            // 
            resources.ApplyResources(this.clmType, "clmType");
            // 
            // imageListMainSmall
            // 
            this.imageListMainSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMainSmall.ImageStream")));
            this.imageListMainSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListMainSmall.Images.SetKeyName(0, "Access_Point_24x24.tif");
            this.imageListMainSmall.Images.SetKeyName(1, "Access_Point_selected_24x24.tif");
            this.imageListMainSmall.Images.SetKeyName(2, "notebook_48x48.tif");
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStrip1.BackgroundImage = global::DCAppUI.Properties.Resources.BitmToolBarBack;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtnDisconnect,
            this.toolStripBtnConnect,
            this.toolStripBtnProperty,
            this.toolStripButtonRefresh});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripBtnDisconnect
            // 
            resources.ApplyResources(this.toolStripBtnDisconnect, "toolStripBtnDisconnect");
            this.toolStripBtnDisconnect.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnDisconnect.Image = global::DCAppUI.Properties.Resources.connect_32x32;
            this.toolStripBtnDisconnect.Margin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.toolStripBtnDisconnect.Name = "toolStripBtnDisconnect";
            this.toolStripBtnDisconnect.Click += new System.EventHandler(this.toolStripBtnDisconnect_Click);
            // 
            // toolStripBtnConnect
            // 
            resources.ApplyResources(this.toolStripBtnConnect, "toolStripBtnConnect");
            this.toolStripBtnConnect.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnConnect.Image = global::DCAppUI.Properties.Resources.disconnect_32x32;
            this.toolStripBtnConnect.Margin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.toolStripBtnConnect.Name = "toolStripBtnConnect";
            this.toolStripBtnConnect.Click += new System.EventHandler(this.toolStripBtnConnect_Click);
            // 
            // toolStripBtnProperty
            // 
            resources.ApplyResources(this.toolStripBtnProperty, "toolStripBtnProperty");
            this.toolStripBtnProperty.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnProperty.Image = global::DCAppUI.Properties.Resources.property_32x32;
            this.toolStripBtnProperty.Margin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.toolStripBtnProperty.Name = "toolStripBtnProperty";
            this.toolStripBtnProperty.Click += new System.EventHandler(this.toolStripBtnProperty_Click);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonRefresh.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // imageListMainLarge
            // 
            this.imageListMainLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMainLarge.ImageStream")));
            this.imageListMainLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListMainLarge.Images.SetKeyName(0, "Access_Point_48x48.tif");
            this.imageListMainLarge.Images.SetKeyName(1, "Access_Point_selected_48x48.tif");
            // 
            // imageListSignal
            // 
            this.imageListSignal.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSignal.ImageStream")));
            this.imageListSignal.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSignal.Images.SetKeyName(0, "signal_none.tif");
            this.imageListSignal.Images.SetKeyName(1, "signal_weak.tif");
            this.imageListSignal.Images.SetKeyName(2, "signal_good.tif");
            this.imageListSignal.Images.SetKeyName(3, "signal_strong.tif");
            this.imageListSignal.Images.SetKeyName(4, "signal_excellent.tif");
            // 
            // imageListOthers
            // 
            this.imageListOthers.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListOthers.ImageStream")));
            this.imageListOthers.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListOthers.Images.SetKeyName(0, "BitmLock.bmp");
            this.imageListOthers.Images.SetKeyName(1, "n11.ico");
            this.imageListOthers.Images.SetKeyName(2, "super.ico");
            this.imageListOthers.Images.SetKeyName(3, "xr.ico");
            this.imageListOthers.Images.SetKeyName(4, "wps.ico");
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // timer1
            // 
            this.timer1.Interval = 10000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrmWirelessNetwokList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "FrmWirelessNetwokList";
            this.Load += new System.EventHandler(this.FrmWirelessNetwokList_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panelPictureBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMap)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
