/*
 * Draws one of two image pairs over the standard button face: the UpImage/DnImage pair when
 * DayView is false, or the UpImageDay/DnImageDay pair when it is true, showing the down image
 * while Clicked is set. Mouse and focus handlers change Clicked, and every property setter
 * invalidates the control so OnPaint redraws with the new state. RegularButton makes each press
 * toggle Clicked; otherwise Clicked stays set only until release or focus loss. The mouse handlers
 * act only when UpImage and DnImage are both set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace InsightCustomControls
{
  public class CustomButton : Button
  {
    private Image _UpImage                = null;
    private Image _DnImage                = null;
    
    private Image _UpImageDay                = null;
    private Image _DnImageDay                = null;
    
    private bool _Clicked                 = false;
    private bool _Regular                 = true;
    private bool _Radio                   = false;
    private bool _Day                   = false;
	
    /// <summary>
    /// Wiring these handlers here lets input update Clicked, which then triggers a repaint through
    /// its setter.
    /// </summary>
    public CustomButton()
    {
      MouseDown += new MouseEventHandler (CustomButton_MouseDown);
      MouseUp += new MouseEventHandler (CustomButton_MouseUp);
      LostFocus += new EventHandler(CustomButton_LostFocus);
    }
	
    protected override void OnPaint(PaintEventArgs pevent)
    {                   
      // The base face is painted first, so a drawn image covers it, stretched to the full client
      // area.
      base.OnPaint(pevent);
      
      // Both images of the active pair must be set; if either is null, only the base face shows.
      if(!DayView && UpImage != null && DnImage != null)
      {
        if (Clicked == true)
        {
          pevent.Graphics.DrawImage(DnImage, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
        }
        else
        {
          pevent.Graphics.DrawImage(UpImage, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
        }
      }
      else if(DayView && UpImageDay != null && DnImageDay != null)
      {
        if (Clicked == true)
        {
          pevent.Graphics.DrawImage(DnImageDay, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
        }
        else
        {
           pevent.Graphics.DrawImage(UpImageDay, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
        }
      }
    }
    
    private void CustomButton_LostFocus(object sender, EventArgs e)
    {
      // In non-regular mode this clears a press still held when focus leaves; RadioButton is not
      // checked here, so a non-regular radio button is also cleared.
      if (UpImage != null && DnImage != null && RegularButton == false && _Clicked == true)
      {
        Clicked = false;
      }
    }
    
    private void CustomButton_MouseUp(object sender, MouseEventArgs e)
    {
      // Releasing ends a momentary press; regular buttons keep their toggled state and radio
      // buttons keep whatever state code gave them.
      if (RadioButton == false && UpImage != null && DnImage != null && RegularButton == false)
      {
        Clicked = false;
      }
    }

    private void CustomButton_MouseDown(object sender, MouseEventArgs e)
    {
      // Radio buttons ignore mouse presses, so their Clicked state changes only when set from code
      // or by focus loss.
      if (UpImage != null && DnImage != null && RadioButton == false)
      {         
        // Regular mode toggles on each press: false becomes true, and the next press turns it back
        // to false.
        if (_Regular == true)
        {
          Clicked = !Clicked;
        }
        else
        {
          Clicked = true;
        }
      }
     }
    
    /// <summary>
    /// The setter invalidates even when the value is unchanged, so any assignment forces a redraw.
    /// </summary>
    [Category("Custom")]
    public bool Clicked
    {
      get
      {
        return _Clicked;
      }
      set
      {
       _Clicked = value;
       this.Invalidate();
      }
    }
    
    [Category("Custom")]
    public Image UpImage
    {
      get
      {
        return _UpImage;
      }
      set
      {
       _UpImage = value;
       this.Invalidate();
      }
    }
    [Category("Custom")]
    public Image DnImage
    {
      get
      {
        return _DnImage;
      }
      set
      {
       _DnImage = value;
       this.Invalidate();
      }
    }
    
    [Category("Custom")]
    public Image UpImageDay
    {
      get
      {
        return _UpImageDay;
      }
      set
      {
       _UpImageDay = value;
       this.Invalidate();
      }
    }
    [Category("Custom")]
    public Image DnImageDay
    {
      get
      {
        return _DnImageDay;
      }
      set
      {
       _DnImageDay = value;
       this.Invalidate();
      }
    }
    
    [Category("Custom")]
    public bool RegularButton
    {
      get
      {
        return _Regular;
      }
      set
      {
       _Regular = value;
       this.Invalidate();
      }
    }
    
    [Category("Custom")]
    public bool DayView
    {
      get
      {
        return _Day;
      }
      set
      {
       _Day = value;
       this.Invalidate();
      }
    }
    
    [Category("Custom")]
    public bool RadioButton
    {
      get
      {
        return _Radio;
      }
      set
      {
       _Radio = value;
       this.Invalidate();
      }
    }
  }
}
