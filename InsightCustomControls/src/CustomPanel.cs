/*
 * Shows DayImage or NightImage as the panel's background depending on DayView. Setting either
 * image reapplies DayView, which keeps BackgroundImage in step with the active image.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace InsightCustomControls
{
  public class CustomPanel : Panel
  {
    private Image   _DayImage;
    private Image   _NightImage;
    private bool    _DayView = false;
    
    public CustomPanel()
    {
    }
	
    [Category("Custom")]
    public Image DayImage
    {
      get
      {
        return _DayImage;
      }
      set
      {
       _DayImage = value;
       // Assigning DayView to itself reruns its setter, so a new image appears at once if it
       // belongs to the active mode.
       this.DayView = this.DayView;
      }
    }   
    [Category("Custom")]
    public Image NightImage
    {
      get
      {
        return _NightImage;
      }
      set
      {
       _NightImage = value;
       this.DayView = this.DayView;
      }
    }
    [Category("Custom")]
    public bool DayView
    {
      get
      {
        return _DayView;
      }
      set
      {
        _DayView = value;
		
        if(_DayView)
          this.BackgroundImage = this.DayImage;
        else
          this.BackgroundImage = this.NightImage;
                  
        this.Invalidate();
      }
    }
  }
}
