// Stand-in for Syncfusion's GridControl, which no registry here serves: a plain grid that draws
// each cell of its Model at the default sizes, with the style that QueryCellInfo and
// OnPrepareRenderCell give it; no scrolling, selection or editing. Only the members that
// GDIDrawWPF uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Syncfusion.Windows.Controls.Cells;

namespace Syncfusion.Windows.Controls.Cells
{
    public struct RowColumnIndex
    {
        public RowColumnIndex(int _rowIndex, int _columnIndex)
        {
            RowIndex = _rowIndex;
            ColumnIndex = _columnIndex;
        }

        public int RowIndex { get; }
        public int ColumnIndex { get; }
    }
}

namespace Syncfusion.Windows.Controls.Grid
{
    public class GridStyleInfo
    {
        public GridStyleInfo(int _rowIndex, int _columnIndex)
        {
            RowIndex = _rowIndex;
            ColumnIndex = _columnIndex;
        }

        public int RowIndex { get; }
        public int ColumnIndex { get; }
        public string Text { get; set; }
        public Brush Foreground { get; set; }
        public Brush Background { get; set; }
    }

    public class GridQueryCellInfoEventArgs : EventArgs
    {
        public GridQueryCellInfoEventArgs(GridStyleInfo _style)
        {
            Style = _style;
        }

        public GridStyleInfo Style { get; }
    }

    public delegate void GridQueryCellInfoEventHandler(object sender, GridQueryCellInfoEventArgs e);

    public class GridPrepareRenderCellEventArgs : EventArgs
    {
        public GridPrepareRenderCellEventArgs(RowColumnIndex _cell, GridStyleInfo _style)
        {
            Cell = _cell;
            Style = _style;
        }

        public RowColumnIndex Cell { get; }
        public GridStyleInfo Style { get; }
    }

    // the size of every row, or of every column
    public class GridLineSizes
    {
        private GridControl m_Grid;
        private double m_DefaultLineSize = 20;

        internal GridLineSizes(GridControl _grid)
        {
            m_Grid = _grid;
        }

        public double DefaultLineSize
        {
            get { return m_DefaultLineSize; }
            set
            {
                m_DefaultLineSize = value;
                m_Grid.InvalidateVisual(true);
            }
        }
    }

    public class GridModel
    {
        private GridControl m_Grid;
        private int m_RowCount;
        private int m_ColumnCount;

        internal GridModel(GridControl _grid)
        {
            m_Grid = _grid;
            RowHeights = new GridLineSizes(_grid);
            ColumnWidths = new GridLineSizes(_grid);
        }

        public int RowCount
        {
            get { return m_RowCount; }
            set
            {
                m_RowCount = value;
                m_Grid.InvalidateVisual(true);
            }
        }

        public int ColumnCount
        {
            get { return m_ColumnCount; }
            set
            {
                m_ColumnCount = value;
                m_Grid.InvalidateVisual(true);
            }
        }

        public GridLineSizes RowHeights { get; }
        public GridLineSizes ColumnWidths { get; }
    }

    public class GridControl : FrameworkElement
    {
        private List<DrawingVisual> m_Cells = new List<DrawingVisual>();
        private bool m_bCellsChanged;

        public event GridQueryCellInfoEventHandler QueryCellInfo;

        public GridControl()
        {
            Model = new GridModel(this);
        }

        public GridModel Model { get; }

        // _invalidateMeasure: the Model's counts or sizes changed, so every cell is made and drawn anew
        public void InvalidateVisual(bool _invalidateMeasure)
        {
            if (_invalidateMeasure)
            {
                m_bCellsChanged = true;
                InvalidateMeasure();
            }
            InvalidateVisual();
        }

        public void InvalidateCell(RowColumnIndex _cell)
        {
            int _index = _cell.RowIndex * Model.ColumnCount + _cell.ColumnIndex;
            if (!m_bCellsChanged && _index < m_Cells.Count)
                RenderCell(_index);
        }

        protected virtual void OnPrepareRenderCell(GridPrepareRenderCellEventArgs e)
        {
        }

        protected override Size MeasureOverride(Size _availableSize)
        {
            if (m_bCellsChanged)
            {
                m_bCellsChanged = false;
                foreach (DrawingVisual _cell in m_Cells)
                    RemoveVisualChild(_cell);
                m_Cells.Clear();
                for (int i = 0; i < Model.RowCount * Model.ColumnCount; i++)
                {
                    m_Cells.Add(new DrawingVisual());
                    AddVisualChild(m_Cells[i]);
                    RenderCell(i);
                }
            }
            return new Size(Model.ColumnCount * Model.ColumnWidths.DefaultLineSize,
                            Model.RowCount * Model.RowHeights.DefaultLineSize);
        }

        protected override int VisualChildrenCount
        {
            get { return m_Cells.Count; }
        }

        protected override Visual GetVisualChild(int _index)
        {
            return m_Cells[_index];
        }

        private void RenderCell(int _index)
        {
            int _row = _index / Model.ColumnCount;
            int _col = _index % Model.ColumnCount;
            double _width = Model.ColumnWidths.DefaultLineSize;
            double _height = Model.RowHeights.DefaultLineSize;

            GridStyleInfo _style = new GridStyleInfo(_row, _col);
            if (QueryCellInfo != null)
                QueryCellInfo(this, new GridQueryCellInfoEventArgs(_style));
            OnPrepareRenderCell(new GridPrepareRenderCellEventArgs(new RowColumnIndex(_row, _col), _style));

            using (DrawingContext _dc = m_Cells[_index].RenderOpen())
            {
                Rect _rect = new Rect(_col * _width, _row * _height, _width, _height);
                _dc.DrawRectangle(_style.Background, null, _rect);
                if (!string.IsNullOrEmpty(_style.Text))
                {
                    FormattedText _text = new FormattedText(_style.Text, CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight, new Typeface("Microsoft Sans Serif"), 11,
                        _style.Foreground ?? Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
                    _dc.DrawText(_text, new Point(_rect.X + 3, _rect.Y + 2));
                }
            }
        }
    }
}
