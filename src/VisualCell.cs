/*
 * Holds one cell's row and column, its "row,col" label and a location, with the label preformatted
 * once in each text brush.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace GDIDrawWPF
{
	internal class VisualCell: DrawingVisual
	{
		private int m_Row;
		private int m_Col;
	
		private string m_text;
	
		private FormattedText[] m_formattedtext;
	
		private Point m_location;
	
	public VisualCell(int _row, int _col, Brush[] _brushes)
	{
		m_Row = _row;
		m_Col = _col;
	
		m_text = String.Format("{0},{1}",m_Row,m_Col);

    	// One FormattedText is stored for each brush index, so GetFormattedText takes the same
    	// index as the text color.
    	m_formattedtext = new FormattedText[3];
	
        for (int i=0; i < _brushes.GetLength(0); i++)
        {
    		m_formattedtext[i]  = new FormattedText(m_text,
                                System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                                FlowDirection.LeftToRight,
                                new Typeface("Microsoft Sans Serif"),
                                11,
                                _brushes[i]);
		}
	}
	public int RowNumber
	{
		get { return m_Row; }
	}
	public int ColumnNumber
	{
		get { return m_Col; }
	}
	
	public FormattedText GetFormattedText(int _index)
	{
		return m_formattedtext[_index];
	}
	public Point Location
	{
		 get {return m_location; }
		 set {m_location = value; }
	}
}
}
