using System;

namespace SymbolLib
{
  /// <summary>
  /// Sample scroller
  /// </summary>
  public class SSymbolScroller : SSymbolGroup
  {
    /// <summary>
    /// Background rectangle
    /// </summary>
    public SSymbolRectFrame Range;
    /// <summary>
    /// Button left
    /// </summary>
    public SSymbolRectFrame Down;
    /// <summary>
    /// Button right
    /// </summary>
    public SSymbolRectFrame Up;
    /// <summary>
    /// slider between the two bottom
    /// </summary>
    public SSymbolRectFrame Slider;

    public SSymbolScroller() 
    {
      // The children are added here, so the group's list is created first.
      Create(false);
      // Background
      Range = new SSymbolRectFrame();
      // Both frame edges get one color, so the background shows no 3D bevel.
      Range.TopLeftColor = Range.BottomRightColor;
      AddSymbol(Range, "Background");
      // Down
      Down = new SSymbolRectFrame();
      // Resized before adding and moved after adding; MoveTo is applied once the symbol has a
      // parent.
      Down.ResizeTo(14, 14, false);
      AddSymbol(Down, "Down");
      Down.MoveTo(2, 2, false);
      // Up
      Up = new SSymbolRectFrame();
      Up.ResizeTo(14, 14, false);
      AddSymbol(Up, "Up");
      Up.MoveTo(200, 2, false);
      // Slider
      Slider = new SSymbolRectFrame();
      Slider.ResizeTo(20, 14, false);
      AddSymbol(Slider, "Slider");
      Slider.MoveTo(50, 2, false);
      // Only the slider handles mouse drags; the buttons receive no callback.
      Slider.OnMsgCallback += SliderMsg;
    }

    /// <summary>
    /// Adjust the size of the background
    /// </summary>
    /// <param name="with"></param>
    /// <param name="height"></param>
    public void Resize(int with, int height)
    {
      Range.ResizeTo(with, height, true);
    }

    private SSymbol symbolMove;
    private int m_PosStart;
    /// <summary>
    /// Scrollbar only to move limit range
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="msg"></param>
    /// <param name="param"></param>
    /// <returns></returns>
    private int SliderMsg(object sender, int msg, object param)
    {
      switch (msg)
      {
        case SMsg.MOUSE_DOWN:
          // Remembers the x at which the drag started; later moves are measured from it.
          if (symbolMove == null)
          {
            symbolMove = Slider;
            m_PosStart = ((SMsgMouse)param).RelativePoint.X; 
          }
          break;
        case SMsg.MOUSE_MOVE:
          if (symbolMove == Slider)       //check of null is implictly
          {
            SMsgMouse mouse = (SMsgMouse)param;
            // Each move offsets by the distance to the press point, so the slider follows the
            // mouse with the same grip.
            int xx = mouse.RelativePoint.X-m_PosStart;
            // Only x changes; the slider keeps its y inside the bar.
            symbolMove.Offset(xx, 0, true);
          }
          break;
        case SMsg.MOUSE_UP:
          // Releasing ends the drag even if it started elsewhere, and repaints the slider.
          symbolMove = null;
          Slider.Invalidate();
          break;
        default:
          break;
      }
      return SMsg.NONE;
    }

    /// <summary>
    /// Delegate for notifying on changes
    /// see Scroller Sample
    /// </summary>
    public delegate void DelegateScrollerChange();
  }
}
