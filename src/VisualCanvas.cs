/*
 * Lays out a fixed number of drawing visuals as a grid of cells and repaints any one of them on
 * request. SetCellCount must run first: it discards the old cells and positions new ones row by
 * row from Window1's static sizes and spacing. DrawIt then replaces one cell's content with its
 * border, background and text, as Window1's draw flags select. The two overrides expose the cell
 * array to WPF as visual children, so its rendering sees every cell.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GDIDrawWPF
{
    class VisualCanvas : FrameworkElement
    {
        VisualCell[] m_Cells;

        public VisualCanvas()
        {

        }

        /// <summary>
        /// Cells fill rows left to right; with a column count of 10, cell 23 sits at row 2, column
        /// 3, at y = 2 × (cell height + spacer).
        /// </summary>
        public void SetCellCount(int _cellcount)
        {
            //  remove old ones
            if (m_Cells != null)
            {
                // Old cells are detached from the visual tree before the array is dropped, so
                // stale cells are not left parented to this element.
                for (int i = 0; i < m_Cells.GetLength(0); i++)
                {
                    this.RemoveVisualChild(m_Cells[i]);
                    m_Cells[i] = null;
                }
                m_Cells = null;
            }

            //  initialize new array
            m_Cells = new VisualCell[_cellcount];

            //  create cells
            for (int i = 0; i < m_Cells.GetLength(0); i++)
            {
                int _row = i / Window1.m_ColumnCount;
                int _col = i % Window1.m_ColumnCount;

                int _y = _row * (Window1.m_CellHeight + Window1.m_iSpacers);
                int _x = _col * (Window1.m_CellWidth + Window1.m_iSpacers);

                VisualCell _cell = new VisualCell(_row, _col, Window1.m_BrushTX);
                _cell.Location = new Point(_x, _y);
                m_Cells[i] = _cell;
                this.AddVisualChild(_cell);
            }
        }

        /// <summary>
        /// RenderOpen discards the cell's previous drawing, so each call fully redraws that cell;
        /// _number must be below the count from SetCellCount.
        /// </summary>
        public void DrawIt(int _number, int _backColor, int _textColor)
        {
            DrawingContext dc = m_Cells[_number].RenderOpen();

            double _startX = m_Cells[_number].Location.X;
            double _startY = m_Cells[_number].Location.Y;

            int borderWidth = 1;
            if (Window1.DrawBorder == true)
            {
                // use a border
                dc.DrawLine(Window1.BlackPen,
                new Point(_startX, _startY),
                new Point(_startX + Window1.m_CellWidth, _startY));
                dc.DrawLine(Window1.BlackPen,
                    new Point(_startX, (_startY + Window1.m_CellHeight)),
                    new Point((_startX + Window1.m_CellWidth), (_startY + Window1.m_CellHeight)));
                dc.DrawLine(Window1.BlackPen,
                    new Point(_startX, _startY),
                    new Point(_startX, (_startY + Window1.m_CellHeight)));
                dc.DrawLine(Window1.BlackPen,
                    new Point((_startX + Window1.m_CellWidth), _startY),
                    new Point((_startX + Window1.m_CellWidth), (_startY + Window1.m_CellHeight)));
            }
            else
            {
                // Without borders the background fills the whole cell instead of being inset.
                borderWidth = 0;
            }

            if (Window1.DrawBackground)
            {
                // The background is inset by the border width on every side, so a 60-wide cell
                // with borders gets a 58-wide fill; _backColor indexes Window1.m_ColorBR.
                dc.DrawRectangle(Window1.m_ColorBR[_backColor],
                null,
                 new Rect(_startX + borderWidth,
                          _startY + borderWidth,
                          Window1.m_CellWidth - (2 * borderWidth),
                          Window1.m_CellHeight - (2 * borderWidth))
                          );
            }


            if (Window1.DrawText)
            {
                // Text starts at a fixed offset of 10 right and 3 down from the cell's corner.
                dc.DrawText(m_Cells[_number].GetFormattedText(_textColor), new Point(_startX + 10, _startY + 3));
            }

            // Close commits the drawing; the cell does not show the new content before this.
            dc.Close();
        }



        /// <summary>
        /// Before the first SetCellCount the array is null, so WPF sees no children.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                int _retVal = 0;
                if (m_Cells != null)
                {
                    _retVal = m_Cells.GetLength(0);
                }
                return _retVal;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            return m_Cells[index];
        }

    }
}
