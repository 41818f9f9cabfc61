using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace GDIDrawWPF
{
	/// <summary>
	/// Draws one grid cell in Element mode. Nothing is drawn until DrawIt has been called once,
	/// because bSetup starts false.
	/// </summary>
	internal class CustomElement : FrameworkElement
	{
		private int m_Row;
		private int m_Col;
        private string m_text;
        private FormattedText[] m_formattedtext;
        private bool bSetup;

		private int m_iBackColor;
		private int m_iTextColor;
	
		public void SetRowCol(int _row, int _col, Brush[] _brushes)
		{
			m_Row = _row;
			m_Col = _col;
	
            m_text = String.Format("{0},{1}", m_Row, m_Col);

            // The array always has exactly three slots. A brush array longer than three throws
            // here, and a shorter one leaves null entries that a later text color index could
            // select.
            m_formattedtext = new FormattedText[3];

            for (int i = 0; i < _brushes.GetLength(0); i++)
            {
                    m_formattedtext[i] = new FormattedText(m_text,
                                System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                                FlowDirection.LeftToRight,
                                new Typeface("Microsoft Sans Serif"),
                                11,
                                _brushes[i]);
            }

		}
        protected override void OnRender(DrawingContext _dc)
        {
            // The m_formattedtext check covers elements that are rendered before SetRowCol has
            // run.
            if (this.bSetup && this.m_formattedtext != null)
            {
                // With a border, the background is inset by one pixel on each side so the lines
                // stay visible. A 71x18 cell fills 69x16 at (1,1). With no border it fills the
                // whole 71x18.
                int _borderwidth = 1;

                int _x = 0;
                int _y = 0;

                if (Window1.DrawBorder)
                {
                    _dc.DrawLine(Window1.BlackPen, new Point(_x, _y), new Point(_x + Width, _y));
                    _dc.DrawLine(Window1.BlackPen, new Point(_x, _y + Height), new Point(_x + Width, _y + Height));
                    _dc.DrawLine(Window1.BlackPen, new Point(_x, _y), new Point(_x, _y + Height));
                    _dc.DrawLine(Window1.BlackPen, new Point(_x + Width, _y), new Point(_x + Width, _y + Height));
                }
                else 
                    _borderwidth = 0;

                if (Window1.DrawBackground)
                {
                    _dc.DrawRectangle(Window1.m_ColorBR[m_iBackColor], null,
                                new Rect(_x + _borderwidth, _y + _borderwidth, Width - (2 * _borderwidth), Height - (2 * _borderwidth)));
                }
                if (Window1.DrawText)
                {
                    // m_iTextColor selects one of the three prebuilt texts, so it must be 0..2.
                    _dc.DrawText(m_formattedtext[m_iTextColor], new Point(_x + 40, _y + 3));
                }
            }
        }
        /// <summary>
        /// Only records the color indexes and requests a redraw; OnRender does the drawing. Both
        /// indexes must be 0..2 to match m_ColorBR and m_formattedtext.
        /// </summary>
        public void DrawIt(int _number, int _backColor, int _textColor)
        {
            this.bSetup = true;
            this.m_iBackColor = _backColor;
            this.m_iTextColor = _textColor;
            this.InvalidateVisual();
        }
	}
}
