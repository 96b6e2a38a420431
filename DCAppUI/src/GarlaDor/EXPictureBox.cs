/*
 * Draws a signal-strength map of list view items onto a fixed 1000 by 1000 bitmap that this
 * picture box displays, and lets the user hover, click and zoom it. drawMap must run first,
 * because it stores the list view that the other methods read. It then paints the zone rings and
 * the base station, and places each item through GetItemPosition, which turns the item's
 * EXPosition into a map rectangle via ConvertToCoordiatePoint. The mouse handlers scale client
 * coordinates into bitmap units, hit-test those rectangles, redraw the clicked item highlighted
 * and show its tool tip.
 */
using System;
using System.Management;
using System.Drawing;

using System.Windows.Forms;
using System.Net.NetworkInformation;



namespace GarlaDor
{
    public class EXPictureBox : PictureBox
    {

        //	Defines the number of zones used in strength based Map
		private const int MAP_ZONES = 4;
      

        //	Used to draw on the Bitmap
        private Graphics bmpGraphics;

        // Used to display a Map
        private Bitmap mapBmp;

        //	Tip displays description of Wifi network
        private ToolTip tip;

       
        //	Size of internal bitmap used to draw map
        private int bmpWidth = 1000;
        /// <summary>
        /// All map geometry is in these bitmap units: mouse positions are scaled into them, and
        /// Zoom caps the control at five times them.
        /// </summary>
        private int bmpHeight = 1000;

        //	Network items to be displayed Listview
        EXListView listview = null;

        //	Name of base station ie. Me and image
        string nameBaseStation = "Me";
        /// <summary>
        /// When null, drawMap writes only the name, at the base station point itself.
        /// </summary>
        Image imgBaseStation = null;

        //	Selected item used for repositioning tip description
        int itemLastSelected = -1;
        /// <summary>
        /// Both are indexes into listview.Items and can go stale when the list changes, so readers
        /// check them against the current count; itemLastSelected is the item drawn highlighted,
        /// itemCurrentSelected the item last clicked, or -1 after a click on empty map.
        /// </summary>
        int itemCurrentSelected = -1;


        //	How large the Map rings are based on size of internal bitmap
        double[] mapPerc = { 0.96, 0.90, 0.70, 0.45, 0.10 };

        //	Description of each zone used in Map
        public string[] ZoneText = { "Weak", "Good", "Strong", "Excellent", "Signal" };



        public EXPictureBox()
        {
            mapBmp = new Bitmap(bmpWidth, bmpHeight);
            // One Graphics object is kept for the life of the control, and all drawing goes
            // through it into mapBmp.
            bmpGraphics = Graphics.FromImage(mapBmp);

            tip = new ToolTip();

            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this_MouseMove);
        }

        /// <summary>
        /// Draws at the top-left of the item's EXMapRect: an optional image, then text 2 pixels
        /// right of it, both centred on the item's list view row height; nothing is erased first,
        /// and drawing it selected records it as itemLastSelected. Needs listview set by drawMap.
        /// </summary>
        private void DrawMapItem(EXListViewItem item, bool bSelected)
        {
            int x, y;
            string txt;
            EXImageListViewItem imgItem;
            Image imgItemImage;
            int imgY, textY;

            //	Get position and description for draw item
            x = item.EXMapRect.X;
            y = item.EXMapRect.Y;
            txt = item.Text;


            //	If EXImageListViewItem get image and its position, then draw image first
            if (item.GetType() == typeof(EXImageListViewItem))
            {
                imgItem = (EXImageListViewItem)item;
                if (imgItem.MyImage != null)
                {
                    imgItemImage = imgItem.MyImage;

                    // Example: row height 20 and image height 16 give imgY = y + (10 - 8) + 2 = y
                    // + 4.
                    imgY = y + ((item.Bounds.Height / 2) - (imgItemImage.Height / 2)) + 2;

                    bmpGraphics.DrawImage(imgItemImage, x, imgY, imgItemImage.Width, imgItemImage.Height + 1);

                    x += imgItemImage.Width + 2;
                }
            }

            // Position description relative to draw item eg. center
            textY = y + ((item.Bounds.Height / 2) - (listview.Font.Height / 2));

            //	Draw relevant on item selected description
            if (bSelected)
            {
                bmpGraphics.DrawString(txt, listview.Font, SystemBrushes.Highlight, x, textY);
                itemLastSelected = item.Index;
            }
            else
            {
                using (SolidBrush textBrush = new System.Drawing.SolidBrush(listview.ForeColor))
                    bmpGraphics.DrawString(txt, listview.Font, textBrush, x, textY);
            }

        }

        /// <summary>
        /// Returns the first item in list order whose map rectangle contains the point, so where
        /// rectangles overlap the lower index wins; returns null when nothing matches.
        /// </summary>
        private EXListViewItem FindNearestItem(int x, int y)
        {
            int i;
            EXListViewItem item;
            int Xmap, Ymap;
            System.Drawing.Rectangle rect;

            if (listview != null)
            {

                // Example: x = 250 in a 500-wide control maps to 500 in the 1000-wide bitmap.
                Xmap = x * bmpWidth / this.ClientRectangle.Width;
                Ymap = y * bmpHeight / this.ClientRectangle.Height;


                for (i = 0; i < listview.Items.Count; i++)
                {
                    item = (EXListViewItem)listview.Items[i];
                    rect = item.EXMapRect;

                    if (rect.Contains(Xmap, Ymap))
                    {
                        return item;
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// Reads listview, so drawMap must already have run with a non-null list view.
        /// </summary>
        public void SetUpdatedMenu()
        {
            //	Hide tip as clientcontext menu will be displayed
            tip.Hide(this);

            //	ClientSize Context menu may be different to listview context menu
            if (this.ContextMenuStrip != listview.ContextMenuStrip)
            {
                this.ContextMenuStrip = listview.ContextMenuStrip;
            }

        }


        #region Events
        /// <summary>
        /// Repaints the previous highlight in the normal colour before highlighting the newly
        /// clicked item.
        /// </summary>
        private void this_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            EXListViewItem item;
            EXListViewItem lastDrawnItem;

            itemCurrentSelected = -1;

            if (listview != null)
            {
                item = FindNearestItem(e.X, e.Y);
                if (item != null)
                {
                    itemCurrentSelected = item.Index;


                    //	If last selected item i.e. from Map, and still in the list
                    if (itemLastSelected >= 0 && itemLastSelected < listview.Items.Count)
                    {
                        lastDrawnItem = (EXListViewItem)listview.Items[itemLastSelected];
                        DrawMapItem(lastDrawnItem, false);
                    }

                    //	Draw current on which was selected on Map
                    DrawMapItem(item, true);

                    // Drawing went only into the bitmap; Refresh makes the control repaint so the
                    // change shows.
                    this.Refresh();
                }
            }

            tip.Hide(this);
        }


        /// <summary>
        /// Hides the tip when nothing is under the cursor or the item's ToolTipText is empty; skips
        /// Show when the text already equals what GetToolTip returns.
        /// </summary>
        private void this_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            string strText = "";
            System.Windows.Forms.ListViewItem item;


            if (listview != null)
            {
                item = FindNearestItem(e.X, e.Y);
                if (item != null)
                {
                    strText = item.ToolTipText;
                }
            }

            if (strText != "")
            {
                if (strText != tip.GetToolTip(this))
                {
                    tip.Show(strText, this, e.X, e.Y);
                }
            }
            else
            {
                tip.Hide(this);
            }

        }

        #endregion Events


        /// <summary>
        /// Turns a signal value into an x distance from the left edge and a 0 to 100 value into y.
        /// Every 20 units of signal is one zone: zones 0 and 1 share the band between rings 0.96
        /// and 0.90, zones 2 to 4 use the band between rings zone-1 and zone, and the remainder
        /// moves the point inward by range/20 per unit.
        /// </summary>
        private System.Drawing.Point ConvertToCoordiatePoint(int signalDB, int RandomAngle)
        {
            int zone;
            int ring1;
            int ring2;
            double outer;
            double inner;
            double range;
            double center;
            double angle;


            zone = signalDB / 20;

            if (zone <= 1)
            {
                zone = 0;
            }

            // For zones 0 and 1 the remainder is the whole value, e.g. 30 stays 30 and lands at
            // 940 - 30 = 910.
            signalDB = signalDB - (zone * 20);

            ring1 = MAP_ZONES;
            ring2 = 0;


            if (zone > MAP_ZONES)
            {
                // Above zone 4 both edges come from ring 4 (outer 80, inner 120), so range is -40
                // and x = 80 + 2 × remainder.
                ring2 = MAP_ZONES;
            }
            else if (zone <= 0)
            {
                ring1 = 1;
            }
            else
            {
                ring1 = zone;
                ring2 = zone - 1;
            }

            // Each band is narrowed by 20 bitmap units at both edges. Example for signal 65: zone
            // 3, remainder 5, outer 680, inner 470, x = 680 - 5 × 210 / 20 = 627.
            outer = bmpWidth * (mapPerc[ring2] - 0.02);
            inner = bmpWidth * (mapPerc[ring1] + 0.02);
            range = outer - inner;

            center = inner + range - (signalDB * range / 20);
            // y is measured upward: 30 gives 1000 - 300 = 700, 0 gives the bottom edge and 100 the
            // top.
            angle = bmpHeight - (RandomAngle * bmpHeight / 100);

            return new System.Drawing.Point((int)center, (int)angle);
        }


        /// <summary>
        /// Estimates the rectangle that FindNearestItem hit-tests and DrawMapItem draws at. Width
        /// is the image width + 2 plus text length × font size in points, height is the taller of
        /// image and font, and 1 is added to each; e.g. 5 characters at 9 points with no image give
        /// width 46.
        /// </summary>
        public void GetItemPosition(EXListViewItem item)
        {
            int w;
            int h;


            if (item == null)
            {
                return;
            }

            System.Drawing.Point p = ConvertToCoordiatePoint(item.EXPosition.X, item.EXPosition.Y);

            w = 0;
            h = 0;
            if (item.GetType() == typeof(EXImageListViewItem))
            {
                EXImageListViewItem imgItem;
                Image imgItemImage;

                imgItem = (EXImageListViewItem)item;
                if (imgItem.MyImage != null)
                {
                    imgItemImage = imgItem.MyImage;

                    w += imgItemImage.Width + 2;
                    h = imgItemImage.Height;
                }
            }

            w += (int)(item.Text.Length * item.Font.SizeInPoints);

            if (h < item.Font.Height)
            {
                h = item.Font.Height;
            }

            System.Drawing.Rectangle r = new System.Drawing.Rectangle(p.X, p.Y, w + 1, h + 1);

            if (r != item.EXMapRect)
            {
                item.EXMapRect = r;
            }
        }

        /// <summary>
        /// An empty name keeps the current one; the image is always replaced, so null removes it.
        /// </summary>
        public void SetBaseStationImageAndName(Image imgBaseStation, string nameBaseStation)
        {
            if (nameBaseStation != "")
            {
                this.nameBaseStation = nameBaseStation;
            }

            this.imgBaseStation = imgBaseStation;
        }


        /// <summary>
        /// With an empty list the background and rings are not repainted and Image is not assigned,
        /// though the base station name still goes into the bitmap; a null list view only clears
        /// the stored one.
        /// </summary>
        public void drawMap(EXListView listview)
        {
            int i;
            Color []penColor = {Color.Gray, Color.Red, Color.Yellow, Color.Green, Color.Black, Color.Black};
			Color [] brushColor = {Color.FromArgb(0xCF, 0xCF, 0xCF), Color.FromArgb(0xFF, 0xB7, 0xB7), 
						   Color.FromArgb(0xFF, 0xFF, 0x95), Color.FromArgb(0xD3, 0xF9, 0xBC), Color.White, Color.Black};
            Pen pen;
            SolidBrush brush;
            Rectangle r;

            int x, y;
            System.Drawing.Point p;
            EXListViewItem item;

            this.listview = listview;

            if (listview == null)
            {
                return;
            }
            SolidBrush textBrush = new System.Drawing.SolidBrush(listview.ForeColor);

            if (listview != null && listview.Items.Count > 0)
            {
				pen = new Pen(penColor[0]);

				brush = new SolidBrush(brushColor[0]);

                r = new Rectangle(0, 0, bmpWidth, bmpHeight);
                bmpGraphics.FillRectangle(brush, r);


                pen.Color = System.Drawing.Color.Green;


				for(i = 1; i <= MAP_ZONES; i++)
				{
					pen.Color = penColor[i];
					brush.Color = brushColor[i];

					// Each ring is an ellipse centred on the left edge at half height; for 0.90
					// the rectangle is at (-900, -900), 1800 by 2800, centred on (0, 500). Rings
					// are filled largest first, so inner zones sit on top.
					r = new Rectangle((int)(-bmpWidth * mapPerc[i]), (int)(-bmpWidth * mapPerc[i]), (int)(2 * bmpHeight * mapPerc[i]), (int)(bmpHeight + ((bmpWidth * mapPerc[i]) * 2)));
					bmpGraphics.FillEllipse(brush, r);

					bmpGraphics.DrawEllipse(pen, r);

                    // Each zone name goes at the top, just right of its ring's outer edge, e.g.
                    // Weak at x 901.
                    bmpGraphics.DrawString(ZoneText[i - 1], listview.Font, textBrush, (float)(bmpWidth * mapPerc[i] + 1), 1);
				}
                // The picture box shows mapBmp itself, so later drawing into it appears on the
                // next repaint.
                Image = mapBmp;
                
                r = new Rectangle(0, 0, bmpWidth + 2, listview.Font.Height + 4);
                bmpGraphics.DrawRectangle(pen, r);
                bmpGraphics.DrawString(ZoneText[4], listview.Font, textBrush, 1, 1);
                pen.Dispose();
                brush.Dispose();
            }


            // Half the innermost ring radius from the left at mid-height, i.e. (50, 500); an image
            // is centred there and the name goes 2 pixels to its right.
            x = (int)(bmpWidth * mapPerc[4] / 2);
            y = bmpHeight / 2;

            if (imgBaseStation != null)
            {
                x = x - (imgBaseStation.Width / 2);
                y = y - (imgBaseStation.Height / 2);
                p = new System.Drawing.Point(x, y);
                bmpGraphics.DrawImage(imgBaseStation, p);

                x = x + (imgBaseStation.Width) + 2;
                y = y + (imgBaseStation.Height / 2);

            }

            bmpGraphics.DrawString(nameBaseStation, listview.Font, textBrush, x, y);
            textBrush.Dispose();

            for (i = 0; i < listview.Items.Count; i++)
            {
                item = (EXListViewItem)listview.Items[i];
                GetItemPosition(item);

                DrawMapItem(item, item.Selected);
            }
            
        }


        /// <summary>
        /// Zooming in adds 20% and zooming out removes 16.66%, so in then out nearly restores the
        /// size: 1000 becomes 1200, then 1200 - 199 = 1001. The control is resized only if both the
        /// width and height checks pass.
        /// </summary>
        private bool Zoom(bool ZoomIncrease)
        {
            int w;
            int h;



            w = 0;
            if (ZoomIncrease)
            {
                w = this.ClientSize.Width * 20 / 100;
                w = this.ClientSize.Width + w;

                // Zooming in fails once a side would exceed five times the bitmap size, 5000.
                if (w > bmpWidth * 5)
                {
                    return false;
                }
            }
            else
            {
                w = (int)(this.ClientSize.Width * 16.66 / 100);
                w = this.ClientSize.Width - w;

                // Zooming out may not go below the parent's size. A result within 10 pixels of it
                // on either side snaps to the parent size (e.g. 1001 against 1000 gives 1000), and
                // anything further below fails.
                if (w < this.Parent.Width)
                {
                    if (this.Parent.Width - w <= 10)
                    {
                        w = this.Parent.Width;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (w - this.Parent.Width <= 10)
                {
                    w = this.Parent.Width;
                }
            }


            h = 0;
            if (ZoomIncrease)
            {
                h = this.ClientSize.Height * 20 / 100;
                h = this.ClientSize.Height + h;

                if (h > bmpHeight * 5)
                {
                    return false;
                }
            }
            else
            {
                h = (int)(this.ClientSize.Height * 16.66 / 100);
                h = this.ClientSize.Height - h;

                if (h < this.Parent.Height)
                {
                    if (this.Parent.Height - h <= 10)
                    {
                        h = this.Parent.Height;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (h - this.Parent.Height <= 10)
                {
                    h = this.Parent.Height;
                }
            }


			this.Width = w;
			this.Height = h;

			this.Refresh();
            
			return true;
        }


        public bool ZoomOut()
        {
            return Zoom(false);
        }

        public bool ZoomIn()
        {
            return Zoom(true);
        }


        /// <summary>
        /// Returns null if no item was clicked, if drawMap has not supplied a list view, or if the
        /// stored index is past the end of the current list.
        /// </summary>
        public System.Windows.Forms.ListViewItem GetCurrentSelectedItem()
        {
            if (listview == null || itemCurrentSelected < 0 || itemCurrentSelected >= listview.Items.Count)
            {
                return null;
            }
            return listview.Items[itemCurrentSelected];
        }
    }
}
