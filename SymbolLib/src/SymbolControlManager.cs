/*
 * Hosts symbols in a WinForms control. SymbolControl owns an SPaintDevice and keeps its scroll
 * offset in step with the control. On each paint it sets the quality and page unit, switches the
 * Graphics into document coordinates through the device and raises OnOwnPaintEvent.
 * SymbolControlManager subscribes an SSymbolManager's Paint to that event, and it forwards mouse
 * and key input to the same manager together with the device. The rubber-band subclass drags a
 * rectangle when a left press hits no symbol, converts it to document coordinates and passes it to
 * SelectSymbols while the mouse moves.
 */
using System;
using System.Windows.Forms;

namespace SymbolLib
{
[System.ComponentModel.DesignerCategory("")]
public class SymbolControl : UserControl // Panel
{
    public delegate void OnPaintEvent(PaintArgs p);

    public event OnPaintEvent OnOwnPaintEvent;

    private SPaintDevice _PaintDevice;
    /// <summary>
    /// This property is virtual so the manager subclass can re-register the device when it is
    /// replaced. The base constructor already assigns through that override.
    /// </summary>
    public virtual SPaintDevice PaintDevice { get { return _PaintDevice; } set { _PaintDevice = value; } }

    /// <summary>
    /// UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer send all drawing through OnPaint
    /// into an off-screen buffer.
    /// </summary>
    public SymbolControl()
    {
        // SymbolControl creates an OnPaint event handler
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        PaintDevice = new SPaintDevice(this);
    }

    protected virtual void SetPaintDeviceOffset()
    {
        // AutoScrollPosition is negative once the control has scrolled, so these are the offsets
        // exactly as WinForms reports them.
        PaintDevice.ScrollPosX = AutoScrollPosition.X;
        PaintDevice.ScrollPosY = AutoScrollPosition.Y;
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        SetPaintDeviceOffset();
    }

    protected override void OnScroll(ScrollEventArgs se)
    {
        base.OnScroll(se);
        SetPaintDeviceOffset();
    }

    protected virtual void OnPaintAfter(PaintEventArgs p)
    {
    }

    // the window needs redrawn
    protected override void OnPaint(PaintEventArgs p)
    {
        // Nothing is drawn, and OnPaintAfter is not called, while no handler is attached.
        // base.OnPaint is not called, so the control's own Paint event is not raised.
        if ((OnOwnPaintEvent != null))
        {
            p.Graphics.SmoothingMode = System.Drawing.Drawing2D. SmoothingMode.HighQuality;
            p.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            p.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            p.Graphics.PageUnit = PaintDevice.GraphicsUnit;

            // The state saved before ViewToDoc is restored in finally. OnPaintAfter therefore
            // draws in plain control coordinates, the same ones that mouse events report.
            System.Drawing.Drawing2D.GraphicsState gs = p.Graphics.Save();
            try
            {
                PaintDevice.ViewToDoc(p.Graphics);
                // draw also implicit symbols with border
                OnOwnPaintEvent(new PaintArgs(p.Graphics, p.ClipRectangle, PaintDevice));
            }
            catch (Exception e)
            {
                // This static flag is shared by every control. After the first failure no paint
                // error is traced again in the process, although painting is still attempted each
                // time.
                if (gShowPaintError)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                    gShowPaintError = false; // only show once - avoid endless loop
                }
            }
            finally
            {
                p.Graphics.Restore(gs);
            }
            OnPaintAfter(p);
        }
    }
    
    void InitializeComponent()
    {
        SuspendLayout();
        this.Margin = new System.Windows.Forms.Padding(0);
        this.Name = "SymbolControl";
        this.Size = new System.Drawing.Size(225, 101);
        ResumeLayout(false);
    }

    static bool gShowPaintError = true;
}

// or with own Symbol base class
public class SymbolControlManager : SymbolControl
{
    public SSymbolManager SymbolManager;    
    public override SPaintDevice PaintDevice
    {
        get
        {
            return base.PaintDevice;
        }
        set
        {
            base.PaintDevice = value;
            // The base constructor sets PaintDevice before SymbolManager is assigned, so that
            // first call skips this block. Later replacements call RemoveDevice with this control
            // and then register the new device.
            if (SymbolManager != null)
            {
                SymbolManager.RemoveDevice(this);
                SymbolManager.AddDevice(PaintDevice);
            }
        }
    }

    public SymbolControlManager()
    {
        Init(new SSymbolManager());
    }

    public SymbolControlManager(SSymbolManager symbolManager)
    {
        Init(symbolManager);
    }

    public void Replace(SSymbolManager symbolManager)
    {
        // Only the old manager's paint subscription is dropped. The new manager gets the current
        // device and the paint handler.
        if (SymbolManager != null)
            OnOwnPaintEvent -=new SymbolControl.OnPaintEvent(SymbolManager.Paint);
        SymbolManager = symbolManager;
        SymbolManager.AddDevice(PaintDevice);
        OnOwnPaintEvent += new OnPaintEvent(SymbolManager.Paint);
    }

    void Init(SSymbolManager symbolManager)
    {
        this.Name = "SymbolPanelManager";
        InitializeComponent();
        // AutoScroll lets scrolling move the view, and OnScroll and OnMouseWheel then pass the new
        // offset to the device.
        AutoScroll = true;
        SymbolManager = symbolManager;
        SymbolManager.AddDevice(PaintDevice);
        OnOwnPaintEvent += new OnPaintEvent(SymbolManager.Paint);
    }

    /// <summary>
    /// The handlers are wired to the virtual Panel_ methods, so a subclass that overrides them
    /// changes what each mouse event does.
    /// </summary>
    void InitializeComponent()
    {
        SuspendLayout();
        //
        // SymbolPanel
        //
        this.Name = "SymbolPanelManagerDefault";
        MouseMove += new MouseEventHandler(Panel_MouseMove);
        MouseDown += new MouseEventHandler(Panel_MouseDown);
        MouseUp += new MouseEventHandler(Panel_MouseUp);
        MouseDoubleClick += new MouseEventHandler(Panel_MouseDoubleClick);
        ResumeLayout(false);
    }

    void Panel_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        SymbolManager.MouseDblClick(PaintDevice, e);
    }

    protected virtual void Panel_MouseDown(object sender, MouseEventArgs e)
    {
        SymbolManager.MouseDown(PaintDevice, e);
    }

    protected virtual void Panel_MouseMove(object sender, MouseEventArgs e)
    {
        SymbolManager.MouseMove(PaintDevice, e);
    }
    
    protected virtual void Panel_MouseUp(object sender, MouseEventArgs e)
    {
        SymbolManager.MouseUp(PaintDevice, e);
    }

    /// <summary>
    /// No base call is made here or in the key overrides, so those events of this control are not
    /// raised; the input goes only to the manager.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
        SymbolManager.MouseLeave(PaintDevice);
    }
    
    protected override void OnMouseEnter(EventArgs e)
    {
    }
    

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        // The base call runs first, so the device offset is updated before the manager handles the
        // wheel.
        base.OnMouseWheel(e);
        SymbolManager.MouseWheel(PaintDevice, e);
    }

    // InputKeys to KeyDown
    protected override bool IsInputKey(Keys keyData)
    {
        // Arrow keys, with or without Shift, count as input keys, so they arrive at OnKeyDown
        // instead of moving focus to another control.
        switch (keyData)
        {
            case Keys.Left:
            case Keys.Up:
            case Keys.Right:
            case Keys.Down:
            case (Keys.Shift | Keys.Left):
            case (Keys.Shift | Keys.Up):
            case (Keys.Shift | Keys.Right):
            case (Keys.Shift | Keys.Down):
                return true;
            default:
                return base.IsInputKey(keyData);
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        SymbolManager.KeyDown(PaintDevice, e);
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        SymbolManager.KeyPress(PaintDevice, e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        SymbolManager.KeyUp(PaintDevice, e);
    }
}

public class RubberBand
{

    public System.Drawing.Rectangle Rect;
    public int XStart, YStart;

    public RubberBand()
    {
    }

    public void Set(int x, int y, bool start)
    {
        // A start call fixes the anchor. Later calls stretch the rectangle from that anchor to the
        // new point, in any direction, and then pass it to Normalize.
        if (start)
        {
            XStart = x;
            YStart = y;
        }
        Rect = System.Drawing.Rectangle.FromLTRB(XStart, YStart, x, y);
        XmlClasses.XmlRectangle.Normalize(ref Rect);
    }

    public void Paint(PaintEventArgs e)
    {
        // Drawn as a white and black focus rectangle in the control coordinates the mouse gave.
        ControlPaint.DrawFocusRectangle(e.Graphics, Rect, System.Drawing.Color.White, System.Drawing.Color.Black);
    }
}

// or with own Symbol base class
public class SymbolControlManagerRubberBand : SymbolControlManager
{
    /// <summary>
    /// Off by default. While it is false, a press on empty space is only passed to the manager.
    /// </summary>
    public bool EnableRubberBand;
    private RubberBand _RubberBand;

    public SymbolControlManagerRubberBand() : base(new SSymbolManager()) { }

    public SymbolControlManagerRubberBand(SSymbolManager symbolManager) : base(symbolManager) { }

    // it draws the focus rect, after it
    protected override void OnPaintAfter(PaintEventArgs p)
    {
        if (_RubberBand != null)
            _RubberBand.Paint(p);
    }

    protected override void Panel_MouseDown(object sender, MouseEventArgs e)
    {
        // The manager sees the press first. A band starts only when it returns no symbol, the band
        // is enabled and the left button was used. Without Shift, the current selection is cleared
        // first.
        SSymbol symbol = SymbolManager.MouseDown(PaintDevice, e);
        if (symbol == null && EnableRubberBand && e.Button == MouseButtons.Left)
        {
            if ((ModifierKeys & Keys.Shift) == 0)
                SymbolManager.Selected = false;
            _RubberBand = new RubberBand();
            _RubberBand.Set(e.X, e.Y, true);
            // enable RubberBand drawing
            this.Invalidate();
        }
    }

    protected override void Panel_MouseMove(object sender, MouseEventArgs e)
    {
        // While a band is active, moves go to the band and not to the manager. The rectangle is
        // converted to document coordinates and handed to SelectSymbols, together with whether
        // Shift is held.
        if (_RubberBand != null)
        {
            _RubberBand.Set(e.X, e.Y, false);
            System.Drawing.Rectangle rect = _RubberBand.Rect;
            PaintDevice.ViewToDoc(ref rect);
            SymbolManager.GetSymbols().SelectSymbols(rect, (ModifierKeys & Keys.Shift) == 0 ? false : true);
            this.Invalidate();
        }
        else
        {
            SymbolManager.MouseMove(PaintDevice, e);
        }
    }

    protected override void Panel_MouseUp(object sender, MouseEventArgs e)
    {
        // Ending the band repaints so it disappears. The release is then passed to the manager
        // whether or not a band was active.
        if (_RubberBand != null)
        {
            _RubberBand = null;
            // disable RubberBand drawing
            this.Invalidate();
        }
        SymbolManager.MouseUp(PaintDevice, e);
    }
}
}
