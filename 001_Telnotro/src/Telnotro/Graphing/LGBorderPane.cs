/*
 * Holds a pane's side position (top, left, bottom or right) and its fixed width and height. Both
 * sizes report zero while either the permanent or the temporary hidden flag is set, and drawing is
 * skipped under the same two flags, so a hidden pane neither paints nor reports any size.
 */
using System;
using System.Windows.Forms;

namespace Telnotro.Graphing
{
  [Serializable()]
  internal class LGBorderPane : LGPane
  {
    public enum Location { TOP = 0, LEFT = 1, BOTTOM = 2, RIGHT = 3 };
    protected Location mLocation;

    public LGBorderPane()
    {
      mSemiStaticHeight = 0;
      mSemiStaticWidth = 0;

      mHidden = false;
      mTempHidden = false;
    }

    public override void Draw()
    {
      if (mHidden || mTempHidden) return;

      base.Draw();
    }

    public virtual void SetLocation(
      Location inLoc)
    {
      mLocation = inLoc;
    }

    public virtual Location GetLocation()
    {
      return mLocation;
    }

    protected int mSemiStaticHeight;
    protected int mSemiStaticWidth;

    public virtual int GetSemiStaticWidth()
    {
      if (mHidden || mTempHidden) return 0;

      return mSemiStaticWidth;
    }

    public virtual int GetSemiStaticHeight()
    {
      if (mHidden || mTempHidden) return 0;

      return mSemiStaticHeight;
    }

    public bool mHidden;
    public bool mTempHidden;
  }
}
