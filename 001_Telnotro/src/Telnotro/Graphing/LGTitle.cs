using System;
using System.Drawing;

namespace Telnotro.Graphing
{
    /**
 * @brief LGTitle decorates a layout pane, providing a label for it.  To configure
 * titles, call the Set functions before using the title with a LGBorderPane's
 * PlaceTitle command.  The Set functions may be called at any time,
 * including during drawing, to provide dynamic titles.
 */
    [Serializable]
    class LGTitle : LGBorderPane
    {
        /// <summary>
        /// The custom font is not applied yet. The first SetName or SetGraphics call made outside
        /// printing applies it.
        /// </summary>
        public LGTitle()
        {
            mName         = "A";
            mCustomFont   = false;
        }	


        /// <summary>
        /// SetName already applies the custom font unless printing is in progress.
        /// </summary>
        public LGTitle(Location inLoc, string inName)
        {
            SetLocation(inLoc);
            mCustomFont   = false;
            SetName(inName);
        }

        // note: this method logic was quite different in other ports, and does not match the C++ version, so modified to match
        public override void Draw()
        {
            // A hidden title draws nothing at all, not even the base pane.
            if (mHidden || mTempHidden)
                return;

            base.Draw();

            // The pane color is applied after the base draw, and every case reaches LGRestoreColor
            // below.
            LGApplyColor(GetPaneColor());

            LGPixRect locSectionRect;
            int strHt = LGStringHeight(mName);
            int strWd = LGStringWidth(mName);
	        
            switch (mLocation)
            {
                case Location.LEFT:
                    locSectionRect.top = LGPixTop();
                    locSectionRect.left = LGPixLeft();

                    locSectionRect.bottom = LGPixBottom();
                    // Text on the left and right is drawn vertically, so the strip is one text
                    // height wide. Top and bottom titles use the whole pane.
                    locSectionRect.right = LGPixLeft() + strHt;

                    LGVertString(mName, locSectionRect);
                    break;

                case Location.RIGHT:
                    locSectionRect.top = LGPixTop();
                    locSectionRect.left = LGPixRight() - strHt;

                    locSectionRect.bottom = LGPixBottom();
                    locSectionRect.right = LGPixRight();
                    
                    LGVertString(mName, locSectionRect);
                    break;

                case Location.TOP:
                    locSectionRect.top = LGPixTop();
                    locSectionRect.left = LGPixLeft();

                    locSectionRect.bottom = LGPixBottom();
                    locSectionRect.right = LGPixRight(); 
                    LGHorizString(mName, locSectionRect);
                    break;

                case Location.BOTTOM:
                    locSectionRect.top = LGPixTop();
                    locSectionRect.left = LGPixLeft();

                    locSectionRect.bottom = LGPixBottom();
                    locSectionRect.right = LGPixRight();
                    
                    LGHorizString(mName, locSectionRect);
                    break;
            }
            LGRestoreColor();
        }

        public override void SetCustomFont()
        {
            SetFont(new Font("Arial", 12, FontStyle.Bold));
        }

        public override void SetName(string inName)
        {
            base.SetName(inName);
            // The flag is set before SetCustomFont, so the font is applied only once and later
            // calls keep any font set since. While printing the flag stays false, so the next call
            // made outside printing applies the font.
            if (!mCustomFont && !IsPrinting())
            {
                mCustomFont = true;
                SetCustomFont();
            }
        }
		
        /*
        * in other ports this method is not overridden; leaving it not overridden would
        cause SetGraphics to be sometimes invoked during printing. The change was made
        to LGTitle to prevent this so the behavior of the two titles match when printing. 
        */
        public override void SetGraphics(Graphics g)
        {
            this.g = g;

            if (!mCustomFont && !IsPrinting())  // don't allow overriding of CustomLegend
            {
                mCustomFont = true;
                SetCustomFont();
            }
            // The sizes are measured after the font is set, so they use the custom font. They are
            // measured again on every SetGraphics call.
            mSemiStaticHeight = LGStringHeight(mName);
            // The width uses the text height, the same value Draw uses as the strip width for left
            // and right titles.
            mSemiStaticWidth = LGStringHeight(mName);  // yes, we want String.Height for both
        }
    }
}
