/*
 * Reads one INI file's settings once, at construction, through the Win32 GetPrivateProfileString
 * call and exposes them as read-only properties. The constructor resolves the path, then fills
 * every field through one of three typed helpers, each given a default. A missing key gives back
 * the default string the helper passed in, which is then parsed like a real value. A value the
 * helper cannot parse also leaves its default in place, so construction does not throw on bad
 * values.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace INIReader
{
    /// <summary>
    /// Mode names matched case-insensitively against the Mode key; unknown is what the constructor
    /// falls back to when the key is missing or unparseable.
    /// </summary>
    enum eModes
    {
        unknown,
        visuals,
        elements,
        grid,
        gdi,
        gdiplus,
    }

    class ReaderINI
    {
        /// <summary>
        /// Absolute path, since the profile API does not resolve a bare relative name against the
        /// current directory.
        /// </summary>
        private string m_Filename;

        // num options
        int m_Interval;
        int m_UpdatesPerInterval;
        int m_CellCount;

        // bool Options
        private bool m_Run;
        private bool m_Render;
        private bool m_ChangeBK;
        private bool m_ChangeTX;
        private bool m_DrawBK;
        private bool m_DrawTX;
        private bool m_DrawBorders;
        private bool m_UseSpacers;
        private bool m_FullScreen;

        /// <summary>
        /// Read from the Mode key.
        /// </summary>
        private eModes m_CurrentMode;

        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            StringBuilder lpReturnedString,
            int nSize,
            string lpFileName);

        /// <summary>
        /// Each option is read in its own API call, so a file with missing or bad entries still
        /// yields a full set of values (e.g. no Cells key gives 877).
        /// </summary>
        public ReaderINI(string _filename)
        {
            m_Filename = System.IO.Path.GetFullPath(_filename);

            m_Run = this.GetBoolOption("Run", m_Filename, false);
            m_Render = this.GetBoolOption("Render", m_Filename, true);
            m_ChangeBK = this.GetBoolOption("ChangeBackground", m_Filename, true);
            m_ChangeTX = this.GetBoolOption("ChangeText", m_Filename, true);
            m_DrawBK = this.GetBoolOption("DrawBackground", m_Filename, true);
            m_DrawTX = this.GetBoolOption("DrawText", m_Filename, true);
            m_DrawBorders = this.GetBoolOption("DrawBorders", m_Filename, true);
            m_UseSpacers = this.GetBoolOption("UseSpacers", m_Filename, false);
            m_FullScreen = this.GetBoolOption("FullScreen", m_Filename, false);

            m_Interval = this.GetIntOption("Interval", m_Filename, 100);
            m_UpdatesPerInterval = this.GetIntOption("Updates", m_Filename, 10);
            m_CellCount = this.GetIntOption("Cells", m_Filename, 877);

            m_CurrentMode = this.GetModesOption("Mode", m_Filename, eModes.unknown);
            

        }

        /// <summary>
        /// The default is turned into "1" or "0" so the API can return it for a missing key, and it
        /// then goes through the same first-character test.
        /// </summary>
        private bool GetBoolOption(string _key, string _filename, bool _default)
        {
            bool retVal = _default;

            int size = 256;
            StringBuilder str = new StringBuilder(size);
            string sDefault = "0";
            if (_default == true)
            {
                sDefault = "1";
            }

            // The return is the count of characters copied; a key with an empty value returns 0
            // and keeps the default.
            int success = ReaderINI.GetPrivateProfileString("Options", _key, sDefault, str, size, _filename);
            if (success > 0)
            {
                // Only the first character counts: "Yes", "true" and "1" give true, while "0",
                // "No" and "On" give false.
                switch (str[0])
                {
                    case '1':
                    case 'T':
                    case 'Y':
                    case 't':
                    case 'y':
                        {
                            retVal = true;
                            break;
                        }
                    default:
                        {
                            retVal = false;
                            break;
                        }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Int32.Parse throws on non-numeric or out-of-range text such as "12ab" or "99999999999";
        /// the empty catch keeps the default.
        /// </summary>
        private int GetIntOption(string _key, string _filename, int _default)
        {
            int retVal = _default;
            try
            {
                int size = 256;
                StringBuilder str = new StringBuilder(size);
                string sDefault = _default.ToString();

                // Buffer of 256 characters, so longer values are cut to 255 before parsing.
                int success = ReaderINI.GetPrivateProfileString("options", _key, sDefault, str, size, _filename);
                if (success > 0)
                {
                    retVal = Int32.Parse(str.ToString());
                }
            }
            catch { }

            return retVal;
        }

        /// <summary>
        /// Enum.Parse is called with ignoreCase true, so "GDIPlus" gives gdiplus, and a numeric
        /// string such as "3" maps to grid by value; an unmatched name throws and the default
        /// stays.
        /// </summary>
        private eModes GetModesOption(string _key, string _filename, eModes _default)
        {
            eModes retVal = _default;
            try
            {

                int size = 256;
                StringBuilder str = new StringBuilder(size);
                string sDefault = _default.ToString();

                int success = ReaderINI.GetPrivateProfileString("options", _key, sDefault, str, size, _filename);
                if (success > 0)
                {
                    retVal = (eModes)Enum.Parse(typeof(eModes), str.ToString(), true);
                }
            }
            catch { }

            return retVal;
        }


        internal bool Run
        {
            get { return m_Run; }
        }

        internal bool Render
        {
            get { return m_Render; }
        }

        internal bool ChangeBK
        {
            get { return m_ChangeBK; }
        }

        internal bool ChangeTX
        {
            get { return m_ChangeTX; }
        }

        internal bool DrawBK
        {
            get { return m_DrawBK; }
        }

        internal bool DrawTX
        {
            get { return m_DrawTX; }
        }

        internal bool DrawBorders
        {
            get { return m_DrawBorders; }
        }

        internal bool UseSpacers
        {
            get { return m_UseSpacers; }
        }

        internal bool FullScreen
        {
            get { return m_FullScreen; }
        }

        internal int Interval
        {
            get { return m_Interval; }
        }

        internal int UpdatesPerInterval
        {
            get { return m_UpdatesPerInterval; }
        }

        internal int CellCount
        {
            get { return m_CellCount; }
        }

        internal eModes SelectedMode
        {
            get { return m_CurrentMode; }
        }

        internal string Filename
        {
            get { return m_Filename; }
        }

    }
}
