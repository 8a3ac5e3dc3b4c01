/*
 * Tests the OSD through its Location and through its private displayText field, which is read by
 * reflection as the text it draws. Show builds a 100 by 40 OSD at a given point. NextBlink pumps
 * messages until that text changes or five seconds pass.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Runs on the stand-in for User32/GDI32 in stubs/. No test disposes an OSD: Mono's X11 driver
// cannot destroy a window that is not a control.
public class OsdTests
{
  static OSD.OSD Show(Point location, int blinkInterval)
  {
    return new OSD.OSD("On air", new Font(FontFamily.GenericSansSerif, 12), Color.White,
      new Size(100, 40), location, 0, blinkInterval);
  }

  static string Drawn(OSD.OSD osd)
  {
    return (string)typeof(OSD.OSD).GetField("displayText", BindingFlags.NonPublic | BindingFlags.Instance)
      .GetValue(osd);
  }

  static string NextBlink(OSD.OSD osd)
  {
    string before = Drawn(osd);
    var clock = Stopwatch.StartNew();
    // The time limit keeps a text that never changes from hanging the test; the old text is then
    // returned and the assertion fails.
    while (Drawn(osd) == before && clock.ElapsedMilliseconds < 5000)
    {
      Application.DoEvents();
    }
    return Drawn(osd);
  }

  [Fact]
  public void WindowPastTheRightAndBottomEdgesIsPulledBackAndNegativeStays()
  {
    Rectangle screen = Screen.PrimaryScreen.Bounds;
    var past = Show(new Point(screen.Width - 10, screen.Height - 10), 0);
    // At (width - 10, height - 10) the window would overhang by 90 and 30 pixels, so it is moved
    // to end flush with the screen edges.
    Assert.Equal(new Point(screen.Width - 100, screen.Height - 40), past.Location);
    var negative = Show(new Point(-5, -7), 0);
    Assert.Equal(new Point(-5, -7), negative.Location);
  }

  [Fact]
  public void UpdateTextChangesTheDrawnText()
  {
    var osd = Show(new Point(10, 10), 0);
    Assert.Equal("On air", Drawn(osd));
    osd.UpdateText("Off air");
    Assert.Equal("Off air", Drawn(osd));
  }

  [Fact]
  public void BlinkAlternatesTheLatestTextAndAnEmptyOne()
  {
    var osd = Show(new Point(10, 10), 50);
    osd.UpdateText("Off air");
    // After 50 ms the text first becomes empty and then returns as the text set by UpdateText.
    Assert.Equal("", NextBlink(osd));
    Assert.Equal("Off air", NextBlink(osd));
  }
}
