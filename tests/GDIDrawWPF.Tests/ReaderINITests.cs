/*
 * Tests ReaderINI by writing an options.ini into a temporary folder and reading it back, then
 * checking each property the reader exposes. xUnit builds a new instance of the class for every
 * test, so each test gets its own folder, and Dispose deletes it with everything in it. The cases
 * cover values read as written, how a flag's text turns into a bool, the defaults when the file or
 * a key is absent, and the fallbacks for text that does not parse.
 */
using System;
using System.IO;
using INIReader;
using Xunit;

namespace GDIDrawWPF.Tests
{
    public class ReaderINITests : IDisposable
    {
        private string m_Folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        private ReaderINI Read(string _text)
        {
            string _filename = Path.Combine(m_Folder, "options.ini");
            // A null text writes no file, so ReaderINI is handed a path that does not exist; the
            // missing-file case relies on this.
            if (_text != null)
                File.WriteAllText(_filename, _text);
            return new ReaderINI(_filename);
        }

        [Fact]
        public void ReadsEveryOptionAsWritten()
        {
            // The file's key names differ from the properties they fill (ChangeBackground to
            // ChangeBK, Updates to UpdatesPerInterval, Cells to CellCount), and Mode=Grid must
            // still give eModes.grid despite the capital letter.
            ReaderINI _ini = Read("[Options]\nRun=1\nRender=no\nChangeBackground=false\nChangeText=0\n"
                + "DrawBackground=n\nDrawText=no\nDrawBorders=No\nUseSpacers=yes\nFullScreen=True\n"
                + "Interval=25\nUpdates=40\nCells=500\nMode=Grid\n");

            Assert.Equal(Path.Combine(m_Folder, "options.ini"), _ini.Filename);
            Assert.True(_ini.Run);
            Assert.False(_ini.Render);
            Assert.False(_ini.ChangeBK);
            Assert.False(_ini.ChangeTX);
            Assert.False(_ini.DrawBK);
            Assert.False(_ini.DrawTX);
            Assert.False(_ini.DrawBorders);
            Assert.True(_ini.UseSpacers);
            Assert.True(_ini.FullScreen);
            Assert.Equal(25, _ini.Interval);
            Assert.Equal(40, _ini.UpdatesPerInterval);
            Assert.Equal(500, _ini.CellCount);
            Assert.Equal(eModes.grid, _ini.SelectedMode);
        }

        [Theory]
        [InlineData("1", true)]
        [InlineData("T", true)]
        [InlineData("Y", true)]
        [InlineData("t", true)]
        [InlineData("y", true)]
        [InlineData("0", false)]
        [InlineData("on", false)]
        [InlineData("2", false)]
        public void BoolIsTrueOnlyWhereValueBeginsWith1TOrY(string _value, bool _expected)
        {
            // One value goes to two keys to show that the same rule holds for more than one flag;
            // "on" and "2" are expected to be false.
            ReaderINI _ini = Read("[Options]\nRun=" + _value + "\nRender=" + _value + "\n");

            Assert.Equal(_expected, _ini.Run);
            Assert.Equal(_expected, _ini.Render);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("[Options]\nUnknownKey=1\n")]
        public void MissingFileOrKeyGivesEachKeysDefault(string _text)
        {
            // A missing file and a file with only an unknown key must give the same defaults: Run,
            // UseSpacers and FullScreen false, the other flags true.
            ReaderINI _ini = Read(_text);

            Assert.False(_ini.Run);
            Assert.True(_ini.Render);
            Assert.True(_ini.ChangeBK);
            Assert.True(_ini.ChangeTX);
            Assert.True(_ini.DrawBK);
            Assert.True(_ini.DrawTX);
            Assert.True(_ini.DrawBorders);
            Assert.False(_ini.UseSpacers);
            Assert.False(_ini.FullScreen);
            Assert.Equal(100, _ini.Interval);
            Assert.Equal(10, _ini.UpdatesPerInterval);
            Assert.Equal(877, _ini.CellCount);
            Assert.Equal(eModes.unknown, _ini.SelectedMode);
        }

        [Fact]
        public void IntervalThatIsNoNumberAndModeThatNamesNoModeFallBack()
        {
            // A non-numeric Interval falls back to the same 100 as a missing key, and a Mode that
            // names no mode gives unknown.
            ReaderINI _ini = Read("[Options]\nInterval=fast\nMode=canvas\n");

            Assert.Equal(100, _ini.Interval);
            Assert.Equal(eModes.unknown, _ini.SelectedMode);
        }
    }
}
