namespace TelnoNia {
    /// <summary>
    /// Cursor values passed to Scintilla; they must match the numbers the Scintilla control
    /// expects, so they cannot be renumbered.
    /// </summary>
    internal enum ScintillaConstants
    {
        SC_CURSORNORMAL = -1,
        SC_CURSORWAIT = 4
    }

    /// <summary>
    /// Notification codes sent by Scintilla in the notify header; values are fixed by the control,
    /// and 2012 is absent, so entries are not a contiguous range.
    /// </summary>
    internal enum ScintillaNotifications : uint {
        SCN_STYLENEEDED = 2000,
        SCN_CHARADDED = 2001,
        SCN_SAVEPOINTREACHED = 2002,
        SCN_SAVEPOINTLEFT = 2003,
        SCN_MODIFYATTEMPTRO = 2004,
        SCN_KEY = 2005,
        SCN_DOUBLECLICK = 2006,
        SCN_UPDATEUI = 2007,
        SCN_MODIFIED = 2008,
        SCN_MACRORECORD = 2009,
        SCN_MARGINCLICK = 2010,
        SCN_NEEDSHOWN = 2011,
        SCN_PAINTED = 2013,
        SCN_USERLISTSELECTION = 2014,
        SCN_URIDROPPED = 2015,
        SCN_DWELLSTART = 2016,
        SCN_DWELLEND = 2017,
        SCN_ZOOM = 2018,
        SCN_HOTSPOTCLICK = 2019,
        SCN_HOTSPOTDOUBLECLICK = 2020,
        SCN_CALLTIPCLICK = 2021,
        SCN_AUTOCSELECTION = 2022,
        SCN_INDICATORCLICK = 2023,
        SCN_INDICATORRELEASE = 2024,
        SCN_AUTOCCANCELLED = 2025,
        SCN_AUTOCCHARDELETED = 2026
    }
}
