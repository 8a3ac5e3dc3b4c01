/// <summary>
/// Shows a text overlay on the desktop as a borderless layered popup window that takes no focus. It
/// draws the text into a 32-bit ARGB bitmap and pushes that bitmap to the screen with
/// UpdateLayeredWindow. The constructor stores text, font, colour, size and location, creates the
/// window through CreateOsdHandle (which pulls it inside its screen's right and bottom edges),
/// shows it and starts two optional timers. Every redraw runs UpdateWindowContent then DrawText
/// over the shared fields displayText, windowSize and windowLocation; UpdateText and the blink
/// timer change displayText and redraw, while the hide timer disposes the object. StringDecoder
/// turns Base64 into UTF-16 text for the window caption.
/// </summary>
class StringDecoder {
    /// <summary>
    /// Encoding.Unicode reads the bytes as UTF-16 little-endian; FromBase64String throws
    /// FormatException when the input is not valid Base64.
    /// </summary>
    internal static string DecodeBase64Unicode(string s) { byte[] t = System.Convert.FromBase64String(s);
        return System.Text.Encoding.Unicode.GetString(t, 0, t.Length); }
}
namespace OSD
{
	#region OSDForm
	/// <summary>
	/// OSD覆盖窗口，显示文本内容
	/// </summary>
	public class OSD: System.Windows.Forms.NativeWindow, System.IDisposable
	{
        /// <summary>
        /// Windows Forms timers tick through the creating thread's message loop, so neither timer
        /// fires unless that thread pumps messages.
        /// </summary>
        System.Windows.Forms.Timer hideTimer = new System.Windows.Forms.Timer();           //定时器，显示指定时间后马上隐藏
        System.Windows.Forms.Timer blinkTimer = new System.Windows.Forms.Timer();          //闪烁定时器，设定闪烁间隔

		/// <summary>
		/// Rebuilt on every DrawText; the previous path is disposed first.
		/// </summary>
		private System.Drawing.Drawing2D.GraphicsPath textPath;    //图像需要显示的文字
		/// <summary>
		/// What is actually drawn; blank during the "off" half of a blink.
		/// </summary>
		private string displayText;		//具体显示文字
		/// <summary>
		/// Text restored on each "on" blink tick.
		/// </summary>
		private string originalText;	    //原始显示文字
		private System.Drawing.Font textFont;		        //字体
		private System.Drawing.Color textColor;		    //颜色
		/// <summary>
		/// Sets both the bitmap size and the layered window size on every redraw.
		/// </summary>
		private System.Drawing.Size windowSize;           //窗口大小
		/// <summary>
		/// May be changed by the screen-edge clamp in CreateOsdHandle.
		/// </summary>
		private System.Drawing.Point windowLocation;	//窗口位置
		/// <summary>
		/// False means the next blink tick shows the text and true means it blanks it.
		/// </summary>
		private bool blinkState;	//闪烁标记
                
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="TheText">需要显示的文本</param>
        /// <param name="TheFont">需要显示的文本字体</param>
        /// <param name="TheColor">需要显示的文本的颜色</param>
        /// <param name="TheSize">OSD窗口的大小</param>
        /// <param name="TheLocation">OSD窗口的绝对坐标</param>
        /// <param name="TheHideAfterTime">窗口显示一段时间后隐藏，TheHideAfterTime=0,一直显示</param>
        /// <param name="TheBlinkInterval">闪烁周期，TheBlinkInterval=0，不闪烁</param>
        public OSD(string TheText,System.Drawing.Font TheFont,System.Drawing.Color TheColor,System.Drawing.Size TheSize,System.Drawing.Point TheLocation,int TheHideAfterTime,int TheBlinkInterval)
		{
			// Every field must be set before CreateOsdHandle below, which reads windowLocation and
			// windowSize and draws displayText with textFont.
			displayText=TheText;
			originalText=TheText;			
			textFont=TheFont;
			textColor=TheColor;
			windowSize=TheSize;
			windowLocation=TheLocation;
			
            // Zero leaves the timer off, so the window stays until Dispose is called; 3000 closes
            // it three seconds after creation.
            hideTimer.Enabled = (TheHideAfterTime != 0);
            if (TheHideAfterTime != 0)
            {
                hideTimer.Interval = TheHideAfterTime;
            }
			// A new NativeWindow has no handle yet, so the window is created here.
			if (this.Handle==System.IntPtr.Zero)
			{
				CreateOsdHandle();
				
			}


            // ShowNoActivate shows the window without taking focus from the active window.
            UserNative.ShowWindow(Handle, UserNative.ShowNoActivate);
            // Subscribing after Enabled is set loses no tick, because ticks are only delivered
            // once the message loop runs.
            hideTimer.Tick += new System.EventHandler(OnHideTimerTick);
		
			// With 500, the text is on for 500 ms and off for 500 ms.
			blinkTimer.Enabled=(TheBlinkInterval!=0);			
			if (TheBlinkInterval!=0)
			{
				blinkTimer.Interval=TheBlinkInterval;	
				
			}
			blinkTimer.Tick+=new System.EventHandler(OnBlinkTimerTick);
			// The window already shows the text from creation, so the first tick changes nothing
			// visible and the text first disappears on the second tick.
			blinkState=false;						
		}

		/// <summary>
		/// 文本闪烁定时器事件处理
		/// </summary>		
        void OnBlinkTimerTick(object sender, System.EventArgs e)
		{
            if (blinkState)
            {
                // An empty string yields an empty path, so the whole window turns transparent
                // while keeping its handle.
                displayText = "";
            }
            else
            {
                // originalText holds the latest text from the constructor or UpdateText, so an "on"
                // tick shows that text.
                displayText = originalText;
            }
			blinkState = !blinkState;
			UpdateWindowContent();
		}
		/// <summary>
		/// 窗口显示时间定时器事件处理
		/// </summary>		
        void OnHideTimerTick(object sender, System.EventArgs e)
		{		
			
			// Stops both timers and destroys the window, ending the overlay.
			this.Dispose();			
		}
		/// <summary>
		/// 更新窗口内容
		/// </summary>
		/// <param name="TheText"> 需要更新的文本内容</param>
		public void UpdateText(string TheText)
		{
			// Setting both keeps a running blink on the new text; during an "off" phase the text
			// appears now and blanks again at the next tick.
			displayText=TheText;
			originalText=TheText;
			// Redraws at the current Location and Size, so values set through those properties
			// take effect here.
			UpdateWindowContent();
		}
		
        /// <summary>
        /// 创建OSD窗口句柄
        /// </summary>
		private void CreateOsdHandle()
		{
			System.Windows.Forms.CreateParams _cp=new System.Windows.Forms.CreateParams();
			// The caption is the UTF-16 text decoded from this Base64 string.
			_cp.Caption=StringDecoder.DecodeBase64Unicode("TwBTAEQA");

            int _x = windowLocation.X;
            int _y = windowLocation.Y;
			// FromRectangle picks the screen holding the largest part of the requested rectangle.
			System.Windows.Forms.Screen _screen=System.Windows.Forms.Screen.FromRectangle(new System.Drawing.Rectangle(windowLocation, windowSize));
			
			// Only the right and bottom edges of the screen that holds the window are pulled back
			// inside it. For example, with a screen 1920 wide at x = 0, a window 300 wide and x =
			// 1800, x becomes 1620. A negative x or y is left as it is.
			if (_x+windowSize.Width>_screen.Bounds.Right)
			{
                _x = _screen.Bounds.Right - windowSize.Width;		//OSD位置跳转

			}

            if (_y + windowSize.Height > _screen.Bounds.Bottom)
            {

                _y = _screen.Bounds.Bottom - windowSize.Height;
                
            }
            // The clamped position is stored so every later redraw places the window there.
            windowLocation = new System.Drawing.Point(_x, _y);

            _cp.X = _x;
            _cp.Y = _y;
            _cp.Height = windowSize.Height;
            _cp.Width = windowSize.Width;
            // A zero parent makes a top-level window.
            _cp.Parent = System.IntPtr.Zero;
            uint _style = UserNative.WsPopup;
            // WsPopup does not fit in int; in the default unchecked context the cast keeps the
            // same bit pattern as a negative value.
            _cp.Style = (int)_style;
            // Includes the bits of WsExLayered, WsExToolWindow, WsExTransparent and WsExNoActivate
            // declared below; UpdateLayeredWindow needs the layered bit.
            _cp.ExStyle = 0x080800A8;

            // The handle must exist before UpdateWindowContent, since DrawText draws nothing while
            // Handle is zero.
            CreateHandle(_cp);
			UpdateWindowContent();
		}
		
		/// <summary>
		/// OSD窗口内容更新
		/// </summary>		
        void UpdateWindowContent()
        {
            // A fresh bitmap starts fully transparent, so only the filled text path becomes
            // visible.
            System.Drawing.Bitmap _image = new System.Drawing.Bitmap(windowSize.Width, windowSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);// 创建COMPATIBLE的内存圖        

            System.Drawing.Graphics _g = System.Drawing.Graphics.FromImage(_image);

            // PaintEventArgs here only carries the Graphics and the clip rectangle to DrawText.
            DrawText(new System.Windows.Forms.PaintEventArgs(_g, new System.Drawing.Rectangle(0, 0, windowSize.Width, windowSize.Height)));

            System.IntPtr _screenDC = UserNative.GetDC(System.IntPtr.Zero);		//获取桌面屏幕DC
            System.IntPtr _mdc = GdiNative.CreateCompatibleDC(_screenDC);		//获取DC		
            // The background passed has zero alpha, so transparent pixels stay transparent; the
            // returned GDI bitmap must be deleted below.
            System.IntPtr _hBitmap = _image.GetHbitmap(System.Drawing.Color.FromArgb(0));		//图像转换成位图
            // SelectObject returns the bitmap it replaces, which is put back before the DC and
            // bitmap are freed.
            System.IntPtr _hUsedBitmap = GdiNative.SelectObject(_mdc, _hBitmap);			//内存DC中加入图像位图，保存原来的位图

            NativeSize _size = new NativeSize();
            // Size and Location read the same fields as the bitmap, so the window and its image
            // always match in size.
            _size.Width = Size.Width;
            _size.Height = Size.Height;

            NativePoint _ptDst = new NativePoint();
            // Screen coordinates of the window's top-left corner.
            _ptDst.X = Location.X;
            _ptDst.Y = Location.Y;

            NativePoint _ptSrc = new NativePoint();
            // Copying starts at the bitmap's own origin.
            _ptSrc.X = 0;
            _ptSrc.Y = 0;

            BlendFunction _blend = new BlendFunction();
            _blend.BlendOp = 0;
            _blend.BlendFlags = 0;
            // 255 adds no extra fade, and AlphaFormat 1 makes the bitmap's per-pixel alpha decide
            // transparency.
            _blend.SourceConstantAlpha = 255;
            _blend.AlphaFormat = 1;
        

            // Only UlwAlpha is passed, so the colour key argument 0 is ignored.
            UserNative.UpdateLayeredWindow(Handle, _screenDC, ref _ptDst, ref _size, _mdc, ref _ptSrc, 0, ref _blend, (int)UserNative.UlwAlpha);     //更新半透明窗口

            //释放内存，因为COMPATIBLE DC 是從 screen копия，所以Screen创建的，一定要释放掉

            GdiNative.SelectObject(_mdc, _hUsedBitmap);			//恢复原来的位图			
            // The old bitmap has been restored first, because GDI should not delete a bitmap still
            // selected into a DC.
            UserNative.ReleaseDC(System.IntPtr.Zero, _screenDC);	//ReleaseDC
            GdiNative.DeleteObject(_hBitmap);			//释放hBitmap            				
            GdiNative.DeleteDC(_mdc);				//DeleteDC
            _g.Dispose();
            _g = null;
           

            _image.Dispose();
            _image = null;

		}
		
		/// <summary>
		/// 重绘图像上的文字
		/// </summary>
		/// <param name="e">绘图类</param>
        void DrawText(System.Windows.Forms.PaintEventArgs e)
		{
			// After Dispose the handle is zero, so the bitmap stays empty.
			if (this.Handle==System.IntPtr.Zero) 
			{
				return;
			}
			System.Drawing.StringFormat _strFormat=new System.Drawing.StringFormat();			
            _strFormat.Alignment = System.Drawing.StringAlignment.Near;
            _strFormat.LineAlignment = System.Drawing.StringAlignment.Near;
			_strFormat.Trimming=System.Drawing.StringTrimming.EllipsisWord;				//修改区域以外的字符以省略号显示出来
						
			System.Drawing.Graphics _g=e.Graphics;
            // Frees the path from the previous redraw.
            if (textPath != null)
            {
                textPath.Dispose();
            }
            textPath = new System.Drawing.Drawing2D.GraphicsPath();
			
			// Converts points to pixels: a 12 pt font at 96 dpi gives 96 * 12 / 72 = 16 px em
			// size.
			textPath.AddString(displayText,textFont.FontFamily,(int)textFont.Style,_g.DpiY*
                textFont.SizeInPoints/72,Bound,_strFormat);		//通过转换为图像轮廓提高图像质量

            // Antialiases the path edges, which the per-pixel alpha then blends with the desktop.
            _g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            System.Drawing.SolidBrush _brush = new System.Drawing.SolidBrush(textColor);
            _g.FillPath(_brush, textPath);	//重绘图像
            _brush.Dispose();
            _strFormat.Dispose();
		}
		/// <summary>
		/// 获取或设置OSD窗口的位置
		/// </summary>
		public virtual System.Drawing.Point Location
		{
			get
			{
                return windowLocation;			//窗口位置		
			}
			set
			{
                // Only stores the value; the window moves at the next redraw.
                windowLocation = value;
			
			}
		}
        /// <summary>
        /// 获取设置窗口大小
        /// </summary>
        public virtual System.Drawing.Size Size
        {
            get
            {
                return windowSize;
            }
            set
            {
                // Only stores the value; the bitmap and window resize at the next redraw.
                windowSize = value;

            }
        }

        /// <summary>
        /// 获取窗口高度
        /// </summary>
        public int Height
        {
            get
            {
                return windowSize.Height;
            }
            set
            {
                // Keeps the width and replaces the height.
                windowSize = new System.Drawing.Size(windowSize.Width, value);
            }
        }

        /// <summary>
        /// 获取窗口宽度
        /// </summary>
        public int Width
        {
            get
            {
                return windowSize.Width;
            }
            set
            {
                // Keeps the height and replaces the width.
                windowSize = new System.Drawing.Size(value, windowSize.Height);
            }
        }

        /// <summary>
        /// 获取设置窗口x轴
        /// </summary>
        public int X
        {
            get
            {
                return windowLocation.X;
            }
            set
            {
                // Goes through Location, so an override of that virtual property applies.
                Location = new System.Drawing.Point(value, Location.Y);
            }
        }



        /// <summary>
        /// 获取设置窗口Y轴
        /// </summary>
        public int Y
        {
            get
            {
                return windowLocation.Y;
            }
            set
            {
                // Goes through Location, so an override of that virtual property applies.
                Location = new System.Drawing.Point(Location.X, value);
            }
        }

        /// <summary>
        /// 获取窗口边界
        /// </summary>
        public System.Drawing.Rectangle Bound
        {
            get
            {
                // In bitmap coordinates, so the text is laid out from the window's top-left
                // corner.
                return new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), windowSize);
            }
        }

        /// <summary>
        /// 释放OSD窗口
        /// </summary>
        public void Dispose()
        {
            // The timers stop with the window, so no tick redraws or destroys it again.
            hideTimer.Dispose();
            blinkTimer.Dispose();
            // Afterwards Handle is zero, so later redraws skip drawing.
            DestroyHandle();
        }


        internal struct NativeRect
        {
            public int Left;

            public int Top;

            public int Right;

            public int Bottom;
        }

        /// <summary>
        /// Pack = 1 lays out the four bytes in the same order and size as Win32 BLENDFUNCTION.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        internal struct BlendFunction
        {
            public byte BlendOp;

            public byte BlendFlags;

            /// BYTE->unsigned char
            public byte SourceConstantAlpha;

            public byte AlphaFormat;
        }

        /// <summary>
        /// Passed by ref to UpdateLayeredWindow in place of a Win32 SIZE, with Width and Height in
        /// that order.
        /// </summary>
        internal struct NativeSize
        {
            public int Width;

            public int Height;
        }
        /// <summary>
        /// Holds only static P/Invoke declarations; the private constructor prevents instances.
        /// </summary>
        internal class GdiNative
        {
            [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern System.IntPtr CreateCompatibleDC(System.IntPtr hdc);

            [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "DeleteDC", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern bool DeleteDC(System.IntPtr hdc);

            [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "DeleteObject", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern System.IntPtr DeleteObject(System.IntPtr hObject);

            [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "SelectObject", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern System.IntPtr SelectObject(System.IntPtr hdc, System.IntPtr hObject);

            private GdiNative()
            {
            }
        }

        internal class UserNative
        {
            /// <summary>
            /// Used as the window style in CreateOsdHandle, where it is cast to int.
            /// </summary>
            public const uint WsPopup = 2147483648u; // 0x80000000

            public const int ShowNa = 8;

            /// WS_EX_TOOLWINDOW->0x00000080L
            public const int WsExToolWindow = 128;

            /// WS_EX_LAYERED->0x00080000
            public const int WsExLayered = 524288;

            /// WS_EX_TRANSPARENT->0x00000020L
            public const int WsExTransparent = 32;

            /// WS_EX_NOACTIVATE->0x08000000L
            public const int WsExNoActivate = 134217728;

            /// <summary>
            /// Passed to ShowWindow in the constructor.
            /// </summary>
            public const int ShowNoActivate = 4;

            public const int ShowHide = 0;

            /// ULW_COLORKEY->0x00000001
            public const uint UlwColorKey = 1;

            /// ULW_ALPHA->0x00000002
            public const uint UlwAlpha = 2;

            /// ULW_OPAQUE->0x00000004
            public const uint UlwOpaque = 4;

            /// ULW_EX_NORESIZE->0x00000008
            public const uint UlwExNoResize = 8;

            public const uint AwCenter = 16;

            public const uint AwHide = 65536;

            public const uint AwActivate = 131072;

            public const uint AwSlide = 262144;

            public const uint AwBlend = 524288;

            /// Return Type: int
            /// hWnd: HWND->HWND__*
            /// nCmdShow: int
            [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ShowWindow")]
            public static extern int ShowWindow(System.IntPtr hWnd, short nCmdShow);

            /// Return Type: HDC->HDC__*
            [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetDC", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern System.IntPtr GetDC(System.IntPtr hWnd);

            /// Return Type: BOOL->int
            /// hwnd: HWND->HWND__*
            /// hdcDst: HDC->HDC__*
            /// pptDst: POINT*
            /// psize: SIZE*
            /// hdcSrc: HDC->HDC__*
            /// pptSrc: POINT*
            /// crKey: COLORREF->DWORD
            /// pblend: BLENDFUNCTION*
            /// dwFlags: DWORD->unsigned int
            [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "UpdateLayeredWindow", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern bool UpdateLayeredWindow(System.IntPtr hwnd, System.IntPtr hdcDst, ref NativePoint pptDst, ref NativeSize psize, System.IntPtr hdcSrc, ref NativePoint pptSrc, int crKey, ref BlendFunction pblend, int dwFlags);

            /// Return Type: int
            /// hWnd: HWND->HWND__*
            /// hDC: HDC->HDC__*
            [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ReleaseDC", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern int ReleaseDC(System.IntPtr hWnd, System.IntPtr hDC);
        }

        /// <summary>
        /// Passed by ref in place of a Win32 POINT for both the destination and the source origin.
        /// </summary>
        internal struct NativePoint
        {
            public int X;

            public int Y;
        }
    };
	#endregion OSDForm	
}
