/*
 * Builds a window whose panel holds the error control and shows the first argument as its message,
 * or a default. A second argument sets both controls' day view. The control's exit event closes
 * the form, which ends Application.Run. An OSD blinking every 500 ms is created before the message
 * loop starts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Arbitrator_SI.uc.FileTransfer;
using InsightCustomControls;

// A host program: a form with a CustomPanel holding a ucError, and a blinking OSD.
// Arguments: the error message, then day or night.
static class Program
{
  static Bitmap Solid(Color colour)
  {
    var image = new Bitmap(8, 8);
    using (var g = Graphics.FromImage(image))
    {
      g.Clear(colour);
    }
    return image;
  }

  [STAThread]
  static void Main(string[] args)
  {
    var form = new Form { Text = "Example", ClientSize = new Size(455, 307) };
    var panel = new CustomPanel { Dock = DockStyle.Fill, Padding = new Padding(20), DayImage = Solid(Color.LightSkyBlue), NightImage = Solid(Color.MidnightBlue) };
    var error = new ucError { Dock = DockStyle.Fill };
    panel.Controls.Add(error);
    form.Controls.Add(panel);
    error.SetErrorMsg(args.Length > 0 ? args[0] : "Connection lost");
    if (args.Length > 1)
    {
      // Any second argument other than exactly "day", including "Day", selects the night view.
      panel.DayView = args[1] == "day";
      error.DayView = args[1] == "day";
    }
    error.DisconnectAndExitApplication += (sender, e) => form.Close();
    var osd = new OSD.OSD("Example OSD", new Font(FontFamily.GenericSansSerif, 16), Color.Yellow,
      new Size(200, 40), new Point(20, 340), 0, 500);
    Application.Run(form);
    // Keeps the OSD referenced until Application.Run returns, so it cannot be collected while the
    // form is open.
    GC.KeepAlive(osd);
  }
}
