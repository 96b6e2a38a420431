using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace GarlaDor
{
    /// <summary>
    /// A list view row that also has a place on the map view: EXPosition is where the map puts it
    /// (distance by signal, stacking height), EXMapRect the rectangle the map last drew it in and
    /// hit-tests against.
    /// </summary>
    public class EXListViewItem : ListViewItem
    {
        private Rectangle _mapRect = Rectangle.Empty;
        private Point _position = Point.Empty;

        public EXListViewItem(string text)
            : base(text)
        {
        }

        public Rectangle EXMapRect
        {
            get { return _mapRect; }
            set { _mapRect = value; }
        }

        public Point EXPosition
        {
            get { return _position; }
            set { _position = value; }
        }
    }

    /// <summary>
    /// A map-capable row with its own small image (drawn before the text on the map), the refresh
    /// pass that last touched it, and the text shown on the map.
    /// </summary>
    public class EXImageListViewItem : EXListViewItem
    {
        private Image _image = null;
        private int _updateId = 0;
        private string _exText = "";

        public EXImageListViewItem(string text)
            : base(text)
        {
            _exText = text;
        }

        public Image MyImage
        {
            get { return _image; }
            set { _image = value; }
        }

        public int UpdateId
        {
            get { return _updateId; }
            set { _updateId = value; }
        }

        public string EXText
        {
            get { return _exText; }
            set { _exText = value; }
        }
    }

    /// <summary>
    /// A cell that shows a row of images (any number, possibly none) before its text. The list
    /// view draws it in details view once OwnerDetail has been called.
    /// </summary>
    public class EXMultipleImagesListViewSubItem : ListViewItem.ListViewSubItem
    {
        private ArrayList _images;

        /// <summary>
        /// A null image list means a cell without images.
        /// </summary>
        public EXMultipleImagesListViewSubItem(ArrayList images, string text)
        {
            _images = (images == null) ? new ArrayList() : images;
            this.Text = text;
        }

        internal ArrayList MyImages
        {
            get { return _images; }
        }
    }
}
