/*
 * Makes a transparent, borderless flat button with white text. On hover it shows a gray 1-pixel
 * border, an underlined font and a hand cursor. The hover handler first saves the border size,
 * border color and cursor, and the leave handler puts them back. The font style kept in _font
 * comes from whichever handler runs first, so it is the style from before any underline.
 */
namespace DCAppUI
{
  
    using System.Windows.Forms;
    using System.Drawing;
    public class MyFlatButton : Button
    {
        private Font _font;
        private int _bSize;
        private Color _bColor = Color.LightBlue;
        /// <summary>
        /// The defaults let a leave with no hover before it set an arrow cursor, border size 0 and
        /// a light blue border color.
        /// </summary>
        private Cursor saved = Cursors.Arrow;

        public MyFlatButton()
        {
            this.BackColor = Color.Transparent;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.ForeColor = Color.White;
            this.UseVisualStyleBackColor = false;

            // MouseHover fires only after the pointer rests on the button, so a quick pass
            // triggers only the leave handler.
            this.MouseHover += new System.EventHandler(this.this_mouseOver);
            this.MouseLeave += new System.EventHandler(this.this_mouseLeave);
        }

        void this_mouseOver(object sender, System.EventArgs e)
        {
            if(_font == null)
                _font = (Font)this.Font.Clone();
                
            _bSize = this.FlatAppearance.BorderSize;
            _bColor = this.FlatAppearance.BorderColor;
            this.FlatAppearance.BorderSize = 1;
            this.FlatAppearance.BorderColor = Color.Gray;
            
            this.Font = new Font(this.Font, FontStyle.Underline);
            saved = this.Cursor;
            this.Cursor = Cursors.Hand;
            

        }

        void this_mouseLeave(object sender, System.EventArgs e)
        {
            if(_font == null)
                _font = (Font)this.Font.Clone();
                
            this.FlatAppearance.BorderSize = _bSize;
            this.FlatAppearance.BorderColor = _bColor;    
            // The style of the font saved before the first hover comes back.
            this.Font = new Font(this.Font, _font.Style);
            
            this.Cursor = saved;
        }
    }
}
