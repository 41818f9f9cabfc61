/*
 * Runs a redraw benchmark that repaints a block of cells on a DispatcherTimer using one of three
 * display surfaces: a drawing canvas, a panel of CustomElement controls, or a VisualGrid. Settings
 * come from an INI file named as the first command-line argument, and from the check boxes and
 * up-down controls. Each tick updates UpdatesPerInterval cells, stepping through the cell indexes
 * by a prime stride modulo m_gridSize. After every m_gridSize updates the colors rotate, the
 * stride changes and the cycle time is measured. After any change of mode or cell count,
 * ChangeVisualElements must run to rebuild the active surface and empty the others. Static flags
 * and brushes are shared with VisualGrid.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Controls;
using System.Globalization;

using INIReader;

namespace GDIDrawWPF
{
	public partial class Window1: Window
	{
		/// <summary>
		/// Total number of cells, laid out m_ColumnCount to a row with each cell m_CellWidth by
		/// m_CellHeight pixels, plus m_iSpacers pixels of gap.
		/// </summary>
		public static int m_gridSize = 877;
		public static int m_ColumnCount = 18;
		public static int m_CellWidth = 71;
		public static int m_CellHeight = 18;
		public static int m_iSpacers = 0;
	
		/// <summary>
		/// Background and text palettes, indexed by m_iBackColor and m_iTextColor (0 to 2).
		/// </summary>
		public static Brush[] m_ColorBR = { Brushes.PowderBlue, Brushes.RosyBrown, Brushes.Salmon };
		public static Brush[] m_BrushTX = { Brushes.White, Brushes.Black, Brushes.Yellow };
	
		private static Pen m_BlackPen = new Pen(Brushes.Black, 1);
	
		private static bool m_bRotateBkColor = true;
		private static bool m_bRotateTextColor = true;
		private static bool m_bRunTimer = false;

		private enum eDisplayObject
		{
			Element,
			Visual,
			Grid
		}
	
		/// <summary>
		/// Selects which surface m_Timer_Tick draws into and which surface ChangeVisualElements
		/// shows.
		/// </summary>
		private static eDisplayObject m_DisplayObject = eDisplayObject.Visual;

		private static bool m_bDrawText = true;
		private static bool m_bDrawBorder = true;
		private static bool m_bDrawBackground = true;

        private static bool m_bRender = true;

		// instance variables
		private int m_iBackColor;
		private int m_iTextColor;
	
		/// <summary>
		/// m_DrawCount is the index of the next cell to redraw, m_Updates counts every cell update
		/// since the last reset, and m_UpdateStep is the stride added to m_DrawCount after each
		/// update.
		/// </summary>
		private int m_DrawCount;
		private int m_Updates;
		private int m_UpdateStep = 571;
	
		private Color[] m_ColorTX = {Colors.White, Colors.Black, Colors.Yellow};
		/// <summary>
		/// Strides chosen in turn by SetupColors, one for each full pass over the cells.
		/// </summary>
		private int[] m_Primes = {101, 179, 257, 313, 449};

		/// <summary>
		/// m_CycleTime is the tick count between two SetupColors calls, which is the time taken to
		/// make m_gridSize updates.
		/// </summary>
		private int m_CycleStartTick;
		private int m_CycleTime;

        private CustomElement[] m_CustomEntryArray;	// array of custom elements

        private DispatcherTimer m_Timer;	// repeating call to Tick

        private static TimeSpan m_Interval;	// time between calls to Tick

        private static int m_UpdatesPerInterval;	// cell updates made on each Tick
		
		public Window1()
		{
            InitializeComponent();
			
	        string[] sCommandArgs = System.Environment.GetCommandLineArgs();
	
	        INIReader.eModes eMode = INIReader.eModes.unknown;
			// Settings are read from the INI file only when a path is given on the command line;
			// otherwise the field defaults and the XAML control values are used.
			if (sCommandArgs.GetLength(0) > 1)
			{
		        INIReader.ReaderINI iniOptions = new INIReader.ReaderINI(sCommandArgs[1]);
	
				m_bRunTimer = iniOptions.Run;
                m_bRender = iniOptions.Render;
				m_bRotateBkColor = iniOptions.ChangeBK;
				m_bRotateTextColor = iniOptions.ChangeTX;
				m_bDrawBackground = iniOptions.DrawBK;
				m_bDrawText = iniOptions.DrawTX;
				m_bDrawBorder = iniOptions.DrawBorders;
				m_iSpacers = 0;
				if (iniOptions.UseSpacers)
					m_iSpacers = 3;
				// m_Timer is still null here, so this only stores the TimeSpan; the assignment
				// after the timer is created applies it.
				Interval = iniOptions.Interval;
				m_UpdatesPerInterval = iniOptions.UpdatesPerInterval;
				m_gridSize = iniOptions.CellCount;

		        eMode = iniOptions.SelectedMode;
				
				m_CheckRun.IsChecked = m_bRunTimer;
                m_CheckRender.IsChecked = m_bRender;
				m_CheckBack.IsChecked = m_bRotateBkColor;
				m_CheckText.IsChecked = m_bRotateTextColor;
				m_CheckDrawBK.IsChecked = m_bDrawBackground;
				m_CheckDrawTX.IsChecked = m_bDrawText;
				m_CheckBorder.IsChecked = m_bDrawBorder;
				m_CheckSpacer.IsChecked = (m_iSpacers != 0);

				m_IntervalUD.Value = TimespanMilliseconds;
				m_UpdatesUD.Value = m_UpdatesPerInterval;
				m_CellsUD.Value = m_gridSize;
		
		        switch (eMode)
		        {
		        case INIReader.eModes.elements:
			        m_RadioElement.IsChecked = true;
			        m_DisplayObject = eDisplayObject.Element;
			        break;
		        case INIReader.eModes.visuals:
		        default:
			        m_RadioVisual.IsChecked = true;
			        m_DisplayObject = eDisplayObject.Visual;
			        break;
		        case INIReader.eModes.grid:
			        m_RadioGrid.IsChecked = true;
			        m_DisplayObject = eDisplayObject.Grid;
			        break;
		        }
		        // Builds the chosen surface now so it is ready before the timer starts.
		        ChangeVisualElements();
				if (iniOptions.FullScreen)
					this.WindowState = WindowState.Maximized;
			}
	
			// CurrentInfo is read-only, so a clone is made before the decimal digits are set to
			// zero for the up-down controls.
			NumberFormatInfo nInfo = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
	        nInfo.NumberDecimalDigits = 0;
	
	        m_IntervalUD.NumberFormatInfo = nInfo;
	        m_UpdatesUD.NumberFormatInfo = nInfo;
	        m_CellsUD.NumberFormatInfo =  nInfo;
	
	        // Send is the highest dispatcher priority, so ticks are handled ahead of other queued
	        // work.
	        m_Timer = new DispatcherTimer(DispatcherPriority.Send);
	        m_Timer.Tick += new EventHandler(m_Timer_Tick);

            m_grid.QueryCellInfo += new Syncfusion.Windows.Controls.Grid.GridQueryCellInfoEventHandler(m_grid_QueryCellInfo);
	
	        // Reapplies the interval now that m_Timer exists, so the timer gets the value from the
	        // INI file or the control.
	        Interval = (int) m_IntervalUD.Value;
	        UpdatesPerInterval  = (int) m_UpdatesUD.Value;
	
	        UpdateSummary();
		}
        /// <summary>
        /// Removes any earlier elements from m_CustomControl, then adds one element per cell,
        /// placed by margin. For example, with 18 columns, cell 20 is at row 1 and column 2, which
        /// gives x = 2*(71+0) = 142 and y = 18; with spacers of 3, x = 148 and y = 21. A count of 0
        /// just empties the panel.
        /// </summary>
        private void SetupCustomArray(int _cellcount)
        {
            if (m_CustomEntryArray != null)
            {
                for (int i=0; i < m_CustomEntryArray.GetLength(0); i++)
                {
                    m_CustomControl.Children.Remove(m_CustomEntryArray[i]);
                }
                m_CustomEntryArray = null;
            }
            m_CustomEntryArray = new CustomElement[_cellcount];
	
	        for (int i=0; i < _cellcount; i++)
	        {
		        int _row = i/m_ColumnCount;
		        int _col = i%m_ColumnCount;
		
				int _x = _col*(m_CellWidth+m_iSpacers);
                int _y = _row * (m_CellHeight + m_iSpacers);
		
                CustomElement aCustomElement = new CustomElement();
				
		        aCustomElement.SetRowCol(_row,_col,m_BrushTX);
				aCustomElement.Height = m_CellHeight;
				aCustomElement.Width =  m_CellWidth;
                aCustomElement.Margin = new Thickness(_x, _y, 0, 0);
				
		        m_CustomControl.Children.Add(aCustomElement);
		
		        m_CustomEntryArray[i] = aCustomElement;
	        }
        }
        private void m_CheckRun_Click(object sender, RoutedEventArgs e)
        {
	        if (m_CheckRun.IsChecked.Value)
                SetRunState(true);
	        else
		        SetRunState(false);
        }

        private void m_CheckBack_Click(object sender, RoutedEventArgs e)
        {
	        if (m_bRotateBkColor != m_CheckBack.IsChecked.Value)
		        m_bRotateBkColor = m_CheckBack.IsChecked.Value;
        }

        private void m_CheckText_Click(object sender, RoutedEventArgs e)
        {
	        if (m_bRotateTextColor != m_CheckText.IsChecked.Value)
		        m_bRotateTextColor = m_CheckText.IsChecked.Value;
        }

        private void m_CheckDrawBK_Click(object sender, RoutedEventArgs e)
        {
	        if (DrawBackground != m_CheckDrawBK.IsChecked.Value)
		        DrawBackground = m_CheckDrawBK.IsChecked.Value;
        }

        private void m_CheckDrawTX_Click(object sender, RoutedEventArgs e)
        {
	        if (DrawText != m_CheckDrawTX.IsChecked.Value)
	        {
		        DrawText = m_CheckDrawTX.IsChecked.Value;
			
		        // The handler is attached or detached with the flag, so the grid stops requesting
		        // cell text while text drawing is off.
		        if (m_CheckDrawTX.IsChecked.Value)
                    m_grid.QueryCellInfo += new Syncfusion.Windows.Controls.Grid.GridQueryCellInfoEventHandler(m_grid_QueryCellInfo);
		        else
                    m_grid.QueryCellInfo -= new Syncfusion.Windows.Controls.Grid.GridQueryCellInfoEventHandler(m_grid_QueryCellInfo);
	        }
        }

        private void m_CheckBorder_Click(object sender, RoutedEventArgs e)
        {
	        DrawBorder = m_CheckBorder.IsChecked.Value;
        }

        private void m_IntervalUD_ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
	        Interval = (int) m_IntervalUD.Value;
	        UpdateSummary();
        }

        private void m_UpdatesUD_ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
	        UpdatesPerInterval = (int) m_UpdatesUD.Value;
	        UpdateSummary();
        }

        private void UpdateSummary()
        {
	        string sOut = String.Format("{0} updates every {1} mSec {2} cells {3} mSecs",
		        UpdatesPerInterval,Interval,m_gridSize, m_CycleTime);

            // m_summary can be null when this is called, so the label is written only once it
            // exists.
            if (m_summary != null)
                m_summary.Content = sOut;
        }

        private void Canvas_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Starting rebuilds the active surface and resets the counters and colors before the first
        /// tick.
        /// </summary>
        public void SetRunState(bool _on)
        {
	        m_bRunTimer = _on;
	
	        if (m_bRunTimer)
	        {
		        ChangeVisualElements();
		        m_Timer.Start();
	        }
	        else
		        m_Timer.Stop();

        }

        /// <summary>
        /// Packs milliseconds into a TimeSpan and reads them back from its Seconds and Milliseconds
        /// parts; for example, 1500 becomes 1 s 500 ms and reads back as 1500.
        /// </summary>
        private int TimespanMilliseconds
        {
	        get { return m_Interval.Seconds*1000 + m_Interval.Milliseconds; }
	        set 
	        {
		        m_Interval = new TimeSpan(0,0,0,value/1000,value%1000);
	        }
        }

        public int Interval
        {
	        get { return TimespanMilliseconds; }
	        // The timer is stopped while its Interval changes, and restarted only if the run flag
	        // is set.
	        set
	        {
				TimespanMilliseconds = value;
				
		        if (m_Timer != null)
		        {
			        m_Timer.Stop();
			        m_Timer.Interval = m_Interval;
			        if (m_bRunTimer)
				        m_Timer.Start();
		        }
	        }
        }

        public int UpdatesPerInterval
        {
	        get { return m_UpdatesPerInterval; }
	        set { m_UpdatesPerInterval = value; }
        }
        /// <summary>
        /// Each tick draws UpdatesPerInterval cells, starting at m_DrawCount. m_Updates is counted
        /// even when m_bRender is off.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
	        for (int i=0; i < m_UpdatesPerInterval; i++)
	        {
		        switch (m_DisplayObject)
		        {
		        case eDisplayObject.Visual:
			        if (m_bRender)
                        m_Canvas.DrawIt(m_DrawCount,m_iBackColor, m_iTextColor);
			        break;
		        case eDisplayObject.Element:
				{
				// Element mode indexes the array by m_DrawCount, so the array must have been built
				// for the current m_gridSize.
				CustomElement aCustomElement = m_CustomEntryArray[m_DrawCount];
			        if (m_bRender)
						 aCustomElement.DrawIt(m_DrawCount,m_iBackColor,m_iTextColor);
				}
			        break;
		        case eDisplayObject.Grid:
			        if (m_bRender)
			        {
						m_grid.UpdateGrid(m_DrawCount);
			        }
			        break;
		        default: 
			        break;
		        }
		        m_Updates += 1;
		
	        // if we have visited every cell... switch to a different pattern
		        if (m_Updates % m_gridSize == 0)
			        SetupColors(m_Updates);
		
		        // When the stride and m_gridSize share no factor, as 571 and 877 do, each cell is
		        // visited once per m_gridSize updates. For example, starting from 0: 571, then
		        // 1142 % 877 = 265, then 836.
		        m_DrawCount += m_UpdateStep;
		
		        if (m_DrawCount >= m_gridSize)
			        m_DrawCount = (m_DrawCount%m_gridSize);
			
	        }

        }
        /// <summary>
        /// Picks the color pair from the number of full passes modulo 3. For example, with 1754
        /// updates and 877 cells there are 2 passes, which gives background 2 and text 0. The
        /// stride becomes m_Primes[2] = 257. Each flag stops its own color from rotating.
        /// </summary>
        private void SetupColors(int _value)
        {
	        int _newback = m_iBackColor;
	        int _newtext = m_iTextColor;
	        switch((_value/m_gridSize)%3)
	        {
	        case 0:
		        _newback=0;
		        _newtext = 1;
		        break;
	        case 1:
		        _newback = 1;
		        _newtext = 2;
		        break;
	        case 2:
		        _newback = 2;
		        _newtext = 0;
		        break;
	        default:
		        break;
	        }
	        if (m_bRotateBkColor)
		        m_iBackColor = _newback;
	        if(m_bRotateTextColor)
		        m_iTextColor = _newtext;
	        m_UpdateStep = m_Primes[(m_Updates/m_gridSize)%m_Primes.GetLength(0)];
	        // The cycle time is measured from the previous call to this one.
	        m_CycleTime = System.Environment.TickCount - m_CycleStartTick;
	        m_CycleStartTick = System.Environment.TickCount;
	        UpdateSummary();
        }

        public static bool DrawText
        {
	        get { return m_bDrawText; }
	        set { m_bDrawText = value; }
        }

        public static bool DrawBorder
        {
            get { return m_bDrawBorder; }
	        set { m_bDrawBorder = value; }
        }

        public static bool DrawBackground
        {
            get { return m_bDrawBackground; }
	        set { m_bDrawBackground = value; }
        }
        
        public static Pen BlackPen
        {
	        get { return m_BlackPen; }
        }


        private void m_RadioVisual_Click(object sender, RoutedEventArgs e)
        {
            if (m_DisplayObject != eDisplayObject.Visual)
            {
                m_DisplayObject = eDisplayObject.Visual;
	            ChangeVisualElements();
            }
        }

        private void m_RadioElement_Click(object sender, RoutedEventArgs e)
        {
            if (m_DisplayObject != eDisplayObject.Element)
            {
                m_DisplayObject = eDisplayObject.Element;
	            ChangeVisualElements();
            }
        }

        private void m_RadioGrid_Click(object sender, RoutedEventArgs e)
        {
            if (m_DisplayObject != eDisplayObject.Grid)
            {
                m_DisplayObject = eDisplayObject.Grid;
	            ChangeVisualElements();
            }
        }
        /// <summary>
        /// Counters are reset first, so m_DrawCount starts at 0 for the new cell count. Only the
        /// selected surface is sized and shown; the others are collapsed and emptied so they hold
        /// no cells.
        /// </summary>
        private void ChangeVisualElements()
        {
            ResetCounters();

	        Visibility enVisual=Visibility.Collapsed;
	        Visibility enCustom=Visibility.Collapsed;
	        Visibility enGrid=Visibility.Collapsed;

	        switch(m_DisplayObject)
	        {
	        case eDisplayObject.Visual:
		        m_Canvas.SetCellCount(m_gridSize);
		        enVisual = Visibility.Visible;
		        break;
	        case eDisplayObject.Element:
		        SetupCustomArray(m_gridSize);
		        enCustom = Visibility.Visible;
		        break;
	        case eDisplayObject.Grid:
		        // One extra row holds the remainder: 877 cells / 18 columns gives 48 full rows, so
		        // 49 rows are used.
		        int _rows = m_gridSize/m_ColumnCount;
		        if(_rows >= 0)
					m_grid.Model.RowCount = _rows+1;
		        m_grid.Model.ColumnCount = m_ColumnCount;
		        m_grid.Model.RowHeights.DefaultLineSize = m_CellHeight;
		        m_grid.Model.ColumnWidths.DefaultLineSize = m_CellWidth;
				enGrid = Visibility.Visible;
		        break;
	        default:
		        break;
	        }
	
	        m_Canvas.Visibility = enVisual;
	        if (enVisual == Visibility.Collapsed)
		        m_Canvas.SetCellCount(0);

	        m_CustomControl.Visibility = enCustom;
	        if (enCustom == Visibility.Collapsed)
		        SetupCustomArray(0);

	        m_grid.Visibility = enGrid;
	        if (enGrid == Visibility.Collapsed)
	        {
		        m_grid.Model.RowCount=0;
		        m_grid.Model.ColumnCount=0;
	        }
        }

        private void m_CheckRender_Click(object sender, RoutedEventArgs e)
        {
	        m_bRender = m_CheckRender.IsChecked.Value;
        }
        /// <summary>
        /// The timer is paused while m_gridSize changes, and m_DrawCount returns to 0 so it cannot
        /// point past the new size. The surface is rebuilt here only when running; otherwise
        /// SetRunState rebuilds it on start.
        /// </summary>
        private void m_CellsUD_ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            int _newValue = (int) m_CellsUD.Value;
	        if (_newValue != m_gridSize)
	        {
		        if (m_Timer != null)
			        m_Timer.Stop();
		        m_gridSize = _newValue;
		
		        m_DrawCount=0;
		
		        if (m_bRunTimer)
			        ChangeVisualElements();
		
		        if (m_Timer != null && m_bRunTimer)
			        m_Timer.Start();
	        }
        }

        private void m_Reset_Click(object sender, RoutedEventArgs e)
        {
	        if (m_bRunTimer)
				ChangeVisualElements();
			
        }
        private void ResetCounters()
        {
	        m_DrawCount=0;
	        m_Updates=0;
	        SetupColors(0);
        }

        /// <summary>
        /// m_gridSize is set before m_CellsUD.Value, so if the value-changed handler runs it finds
        /// the sizes equal and skips its own rebuild.
        /// </summary>
        private void m_CheckSpacer_Click(object sender, RoutedEventArgs e)
        {
	        if (m_CheckSpacer.IsChecked.Value)
		        {
		        m_iSpacers = 3;
		        m_ColumnCount = 17;
		        m_gridSize = 761;
		        }
	        else
		        {
		        m_iSpacers = 0;
		        m_ColumnCount = 17;
		        m_gridSize = 877;
		        }	
	        m_CellsUD.Value = m_gridSize;
	
	        if (m_bRunTimer)
		        ChangeVisualElements();
        }

		internal Brush GetCurrentBrushBK()
		{
			return m_ColorBR[m_iBackColor];
		}

        /// <summary>
        /// Supplies "row,col" text in the current text brush for each grid cell while text drawing
        /// is on.
        /// </summary>
        private void m_grid_QueryCellInfo(object sender, Syncfusion.Windows.Controls.Grid.GridQueryCellInfoEventArgs e)
        {
			if (m_bDrawText)
			{
	            e.Style.Text = string.Format("{0},{1}", e.Style.RowIndex, e.Style.ColumnIndex);
	           	e.Style.Foreground = m_BrushTX[m_iTextColor];
			}
        }
	}
	/// <summary>
	/// Grid surface that paints cell backgrounds with the window's current background brush.
	/// </summary>
	class VisualGrid : Syncfusion.Windows.Controls.Grid.GridControl
	{
        private Window1 m_TheWindow;

		public VisualGrid()
			: base()
		{
            // Holds the main window so the current background brush can be read during rendering.
            m_TheWindow = System.Windows.Application.Current.MainWindow as Window1;
		}

        protected override void OnPrepareRenderCell(Syncfusion.Windows.Controls.Grid.GridPrepareRenderCellEventArgs e)
        {
            if (this.IsLoaded && e != null)
            {
                Syncfusion.Windows.Controls.Cells.RowColumnIndex selectedRowCol = e.Cell;
                // Only cells with non-negative row and column indexes get the rotating background.
                if (selectedRowCol.RowIndex >= 0 && selectedRowCol.ColumnIndex >= 0)
                {
                    if (Window1.DrawBackground)
                        e.Style.Background = m_TheWindow.GetCurrentBrushBK();
                }
            }
            base.OnPrepareRenderCell(e);
        }
        /// <summary>
        /// Maps a cell index to row and column by the model's column count, then invalidates that
        /// cell so it renders again. For example, 571 with 18 columns gives row 31 and column 13.
        /// Nothing is invalidated when both text and background drawing are off.
        /// </summary>
        internal void UpdateGrid(int _drawcount)
        {
				        int _row = _drawcount/this.Model.ColumnCount;
				        int _col = _drawcount%this.Model.ColumnCount;

            if (Window1.DrawText || Window1.DrawBackground)
            {
                Syncfusion.Windows.Controls.Cells.RowColumnIndex rcIndex = new Syncfusion.Windows.Controls.Cells.RowColumnIndex(_row, _col);
                base.InvalidateCell(rcIndex);
                base.InvalidateVisual(false);
            }

						        
        }
	}
}
