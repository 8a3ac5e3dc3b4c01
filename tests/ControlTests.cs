/*
 * Tests the button, panel and error controls through their public properties and through what they
 * paint. Painted renders a control to a bitmap and samples the centre pixel, so the solid-colour
 * images make each painted image identifiable by its colour. Raise calls Control's non-public
 * event handlers by reflection to simulate mouse and focus input, and Press uses it for a left
 * mouse-down.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Arbitrator_SI.uc.FileTransfer;
using InsightCustomControls;
using Xunit;

public class ControlTests
{
  static Bitmap Solid(Color colour)
  {
    var image = new Bitmap(4, 4);
    using (var g = Graphics.FromImage(image))
    {
      g.Clear(colour);
    }
    return image;
  }

  /// <summary>
  /// For a 40 by 30 button the sampled pixel is (20, 15); a zero width or height makes the Bitmap
  /// constructor throw.
  /// </summary>
  static Color Painted(Control control)
  {
    using (var bitmap = new Bitmap(control.Width, control.Height))
    {
      control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
      return bitmap.GetPixel(control.Width / 2, control.Height / 2);
    }
  }

  static void Raise(Control control, string method, object args)
  {
    // Invoking the method found on Control still dispatches to any override in the control's own
    // class.
    typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
      .Invoke(control, new[] { args });
  }

  static void Press(CustomButton button)
  {
    // The point (5, 5) lies inside the 40 by 30 buttons that ImageButton builds.
    Raise(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
  }

  static CustomButton ImageButton()
  {
    // Red and blue are the night up and down images, and lime and yellow the day pair, so a
    // sampled pixel shows which one was drawn.
    return new CustomButton
    {
      Size = new Size(40, 30),
      UpImage = Solid(Color.Red), DnImage = Solid(Color.Blue),
      UpImageDay = Solid(Color.Lime), DnImageDay = Solid(Color.Yellow)
    };
  }

  [Fact]
  public void UcErrorShowsMessageCentredAndExitRaisesDisconnectOnce()
  {
    using (var form = new Form())
    {
      var error = new ucError();
      form.Controls.Add(error);
      form.Show();
      error.SetErrorMsg("Link lost");
      var label = error.Controls.OfType<Label>().Single();
      Assert.Equal("Link lost", label.Text);
      Assert.True(label.Width > 0);
      // Integer division is used: a 300-wide control and a 101-wide label give 150 - 50 = 100.
      Assert.Equal(error.Width / 2 - label.Width / 2, label.Left);

      object sender = null;
      int raised = 0;
      error.DisconnectAndExitApplication += (s, e) => { sender = s; raised++; };
      var button = error.Controls.OfType<CustomButton>().Single();
      // The handler must run exactly once and receive the error control, not the inner button, as
      // its sender.
      button.PerformClick();
      Assert.Equal(1, raised);
      Assert.Same(error, sender);

      // The images go on the inner button but the view is switched on the error control, so its
      // DayView must reach the button for these colours to appear.
      button.UpImage = Solid(Color.Red);
      button.DnImage = Solid(Color.Blue);
      button.UpImageDay = Solid(Color.Lime);
      button.DnImageDay = Solid(Color.Yellow);
      error.DayView = false;
      Assert.Equal(Color.Red.ToArgb(), Painted(button).ToArgb());
      error.DayView = true;
      Assert.Equal(Color.Lime.ToArgb(), Painted(button).ToArgb());
    }
  }

  [Fact]
  public void ButtonPaintsThePairOfItsViewAndTheDnImageWhileClicked()
  {
    var button = ImageButton();
    // Night view shows red when up and blue when clicked; day view shows yellow when clicked and
    // lime when up.
    Assert.Equal(Color.Red.ToArgb(), Painted(button).ToArgb());
    button.Clicked = true;
    Assert.Equal(Color.Blue.ToArgb(), Painted(button).ToArgb());
    button.DayView = true;
    Assert.Equal(Color.Yellow.ToArgb(), Painted(button).ToArgb());
    button.Clicked = false;
    Assert.Equal(Color.Lime.ToArgb(), Painted(button).ToArgb());
  }

  [Fact]
  public void ButtonWithANullImageInItsPairPaintsThePlainFace()
  {
    var plain = new CustomButton { Size = new Size(40, 30) };
    var night = new CustomButton { Size = new Size(40, 30), UpImage = Solid(Color.Red) };
    var day = new CustomButton { Size = new Size(40, 30), DayView = true, DnImageDay = Solid(Color.Lime) };
    // A button missing either image of its current view's pair paints like one with no images:
    // night has only UpImage, and day only DnImageDay.
    Assert.Equal(Painted(plain), Painted(night));
    Assert.Equal(Painted(plain), Painted(day));
  }

  [Fact]
  public void RegularButtonTogglesOnEachPress()
  {
    var button = ImageButton();
    // With RegularButton and RadioButton left at their initial values, each mouse-down flips
    // Clicked.
    Press(button);
    Assert.True(button.Clicked);
    Press(button);
    Assert.False(button.Clicked);
  }

  [Fact]
  public void PushButtonIsPressedWhileHeldAndReleasedOnMouseUpOrLostFocus()
  {
    var button = ImageButton();
    // With RegularButton false, Clicked holds only from mouse-down until mouse-up or loss of
    // focus.
    button.RegularButton = false;
    Press(button);
    Assert.True(button.Clicked);
    Raise(button, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
    Assert.False(button.Clicked);
    Press(button);
    Raise(button, "OnLostFocus", System.EventArgs.Empty);
    Assert.False(button.Clicked);
  }

  [Fact]
  public void RadioButtonIgnoresPresses()
  {
    var button = ImageButton();
    // Here mouse-down leaves Clicked unchanged, and with RegularButton false a mouse-up does not
    // clear it either.
    button.RadioButton = true;
    Press(button);
    Assert.False(button.Clicked);
    button.RegularButton = false;
    button.Clicked = true;
    Raise(button, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
    Assert.True(button.Clicked);
  }

  [Fact]
  public void PanelBackgroundFollowsDayViewAndTheCurrentModesImage()
  {
    Image day = Solid(Color.Lime), night = Solid(Color.Blue), newNight = Solid(Color.Red);
    var panel = new CustomPanel { DayImage = day, NightImage = night };
    // DayView starts false, so the night image shows; setting the current mode's image replaces
    // the background at once, and null clears it.
    Assert.Same(night, panel.BackgroundImage);
    panel.DayView = true;
    Assert.Same(day, panel.BackgroundImage);
    panel.DayView = false;
    panel.NightImage = newNight;
    Assert.Same(newNight, panel.BackgroundImage);
    panel.NightImage = null;
    Assert.Null(panel.BackgroundImage);
  }
}
