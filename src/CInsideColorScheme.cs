/*
 * Supplies the program's default UI colors as one serializable value. The instance holds no state:
 * DefaultColors builds a fresh structClrScheme, fills every field and returns it.
 */
using System;
using System.Drawing;

using C = System.Drawing.Color;
using TelnoNia;
using System.Windows.Forms;

namespace TelnoNia
{
	/// <summary>
	/// Serializable provider of the default color scheme.
	/// </summary>
    [Serializable]
    public class CInsideColorScheme
    {
        /// <summary>
        /// Holds one whole color scheme as public fields; assigning it copies the struct, but
        /// copies still share the same clrSelected_ array.
        /// </summary>
        [Serializable]
        public struct structClrScheme
        {
            public Color clrTabDark_, clrTabLight_;
            public Color clrTabMouseOverDark_;
            public Color clrObjRowEvenDark_, clrObjRowEvenLight_;
            public Color clrObjRowOddDark_, clrObjRowOddLight_;
            public Color clrObjRowSelectedDark_, clrObjRowSelectedLight_;
            public Color clrObjRowChangedDark_, clrObjRowChangedLight_;
            public Color clrHeaderBarDark_;
            public Color clrActiveArrowDark_, clrInActiveArrowDark_;
            /// <summary>
            /// The defaults put eight colors here, so any index into this array must stay below 8.
            /// </summary>
            public Color[] clrSelected_;
            public Color clrError_;
            public Color clrFormBackColor_;
            public Color clrTabBorderAndSelected_;
            public Color clrStackTitleBar_;
            public Color clrDynamicTitleBar_;
            public Color clrGlobalsTitleBar_;
        }

        public CInsideColorScheme()
        {

        }

        /// <summary>
        /// Each call builds a new struct and a new clrSelected_ array, so a caller can change its
        /// result without altering later defaults.
        /// </summary>
        public structClrScheme DefaultColors()
        {
            // Any field not assigned below would stay Color.Empty, and the array would stay null.
            structClrScheme tmp = new structClrScheme();
            // Alpha 255 makes each custom color fully opaque.
            tmp.clrTabDark_ = Color.FromArgb(255, 0xda, 0xda, 0xda);
            // This SystemColors value follows the user's Windows theme, unlike the fixed colors
            // around it.
            tmp.clrTabLight_ = SystemColors.ControlLightLight;
            tmp.clrTabMouseOverDark_ = Color.FromArgb(255, 112, 130, 150);
            tmp.clrObjRowEvenDark_ = C.WhiteSmoke;
            tmp.clrObjRowEvenLight_ = C.White;
            tmp.clrObjRowOddDark_ = Color.FromArgb(255, 228, 228, 190);
            tmp.clrObjRowOddLight_ = C.White;
            tmp.clrObjRowSelectedDark_ = Color.FromArgb(255, 197, 231, 3);
            tmp.clrObjRowSelectedLight_ = C.White;
            tmp.clrObjRowChangedDark_ = C.Gray;
            tmp.clrObjRowChangedLight_ = C.Gray;
            tmp.clrHeaderBarDark_ = Color.FromArgb(255, 70, 77, 79);
            tmp.clrActiveArrowDark_ = C.Gold;
            tmp.clrInActiveArrowDark_ = C.LightGray;

            tmp.clrSelected_ = new C[] { C.Orange, C.FromArgb(255, 65, 135, 186),
                                       C.FromArgb(255, 150, 96, 210),
                                         C.FromArgb(255, 97, 173, 86),                                          
                                       C.FromArgb(255, 182, 110), 
                                       C.FromArgb(255, 174, 126, 184), 
                                       C.Pink, C.SkyBlue};
            tmp.clrError_ = Color.Red;
            tmp.clrFormBackColor_ = Color.FromArgb(255, 0xcd, 0xcd, 0xcd);
            tmp.clrTabBorderAndSelected_ = Color.FromArgb(255, 0xa3, 0xbf, 0xcd);
            // The three title bars share one color by default but stay separate fields so each can
            // be set on its own.
            tmp.clrStackTitleBar_ = Color.FromArgb(255, 33, 68, 95);
            tmp.clrDynamicTitleBar_ = Color.FromArgb(255, 33, 68, 95);
            tmp.clrGlobalsTitleBar_ = Color.FromArgb(255, 33, 68, 95);
            return tmp;
        }


    }
}
