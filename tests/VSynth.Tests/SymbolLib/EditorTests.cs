/*
 * Drives a symbol panel through the Host fixture to check editing end to end: hit-testing and
 * rubber-band selection from simulated mouse input, move, resize and align actions with undo and
 * redo, tracker drags stopped at the parent, and property-grid edits that reach symbols as
 * undoable steps. Each test builds a fresh Host in a using block, so its form is shown and
 * disposed within that test. The undo checks rely on each action or property write adding one step
 * to the host's ActionManager.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using SymbolLib;
using SymbolLib.Actions;
using Xunit;

namespace VSynth.Tests.SymbolLibTests
{
    /// <summary>
    /// Joins the collection that Host.cs defines with parallelization off, so these form-showing
    /// tests do not run alongside other tests.
    /// </summary>
    [Collection("WinForms")]
    public class EditorTests
    {
        [Fact]
        public void PlacedSymbolsAreHitTopmostFirstAndSelectedByRubberBand()
        {
            using (Host h = new Host())
            {
                SSymbolRect a = h.Place(new SSymbolRect(), 10, 10, 40, 40);
                SSymbolRect b = h.Place(new SSymbolRect(), 30, 30, 40, 40);
                SSymbolRect c = h.Place(new SSymbolRect(), 200, 200, 20, 20);

                // The point 35,35 lies inside both a (10 to 50) and b (30 to 70); b was placed
                // later, so it is topmost, and the last MOUSE_DOWN logged names it.
                h.Click(35, 35);
                Assert.Same(b, h.Log.Last(m => m.Msg == SMsg.MOUSE_DOWN).Symbol);

                // The band from 5,5 to 100,100 holds a and b whole but misses c at 200,200;
                // GetSelected returns them in placement order.
                h.Down(5, 5);
                h.Drag(100, 100);
                h.Up(100, 100);
                Assert.Equal(new SSymbol[] { a, b }, h.SymbolManager.GetSelected());
                Assert.False(c.Selected);
            }
        }

        [Fact]
        public void MoveResizeAndAlignOfTheSelectionUndoAndRedo()
        {
            using (Host h = new Host())
            {
                SSymbolRect a = h.Place(new SSymbolRect(), 10, 10, 40, 40);
                SSymbolRect b = h.Place(new SSymbolRect(), 60, 30, 20, 20);
                a.Selected = b.Selected = true;

                // Traced: moving by 5,7 gives a (15,17,40,40) and b (65,37,20,20); resizing by
                // 10,-4 widens and shortens both, b to (65,37,30,16); aligning left to a's
                // rectangle then moves b's left to 15.
                h.Actions.Add(ActionMoveSymbol.Create(h.SymbolManager.GetSelected(), 5, 7)).Do();
                h.Actions.Add(ActionResizeSymbol.Create(h.SymbolManager.GetSelected(), 10, -4)).Do();
                h.Actions.Add(h.SymbolManager.SelectedAlign(SMsg.ACTION_USER_ALIGN_LEFT, a.GetRect)).Do();
                Assert.Equal(new Rectangle(15, 17, 50, 36), a.GetRect);
                Assert.Equal(new Rectangle(15, 37, 30, 16), b.GetRect);

                // Undo runs newest first: align, then resize, then move, which restores the placed
                // rectangles.
                h.Actions.Undo();
                h.Actions.Undo();
                h.Actions.Undo();
                Assert.Equal(new Rectangle(10, 10, 40, 40), a.GetRect);
                Assert.Equal(new Rectangle(60, 30, 20, 20), b.GetRect);

                // Do redoes one step, the move, so b is back at 65,37 at its first size and two
                // steps remain to redo.
                h.Actions.Do();
                Assert.Equal(new Rectangle(65, 37, 20, 20), b.GetRect);
                Assert.Equal(2, h.Actions.RedoVector.Count);

                // A handle dragged far past the parent's client area (empty, at 0, for the root)
                // stops at its edge; a right click on the tracker then records no step.
                h.Place(new SSymbolGroup(), 0, 0).AddSymbol(new SSymbolTrackerResize(a));
                // After the redone move a's left edge is at x 15 and spans y 17 to 57, so 12,37 is
                // just left of that edge, midway down it.
                h.Down(12, 37);
                h.Drag(-100, 37);
                h.Up(-100, 37);
                Assert.Equal(0, a.GetRect.Left);
                MouseEventArgs right = new MouseEventArgs(MouseButtons.Right, 1, 20, 37, 0);
                h.SymbolManager.MouseDown(h.PaintDevice, right);
                h.SymbolManager.MouseUp(h.PaintDevice, right);
                // Two steps remain: the redone move and the drag; the right click added none.
                Assert.Equal(2, h.Actions.UndoVector.Count);
            }
        }

        /// <summary>
        /// Climbs from the selected row to the top of the grid's item tree, so Find can search
        /// every row.
        /// </summary>
        static GridItem Root(PropertyGrid grid)
        {
            GridItem item = grid.SelectedGridItem;
            while (item.Parent != null)
                item = item.Parent;
            return item;
        }

        /// <summary>
        /// Depth-first search for the first row with this label that also has a descriptor, which
        /// passes over category rows of the same name; it returns null when nothing matches, and
        /// callers dereference the result directly.
        /// </summary>
        static GridItem Find(GridItem item, string label)
        {
            if (item.Label == label && item.PropertyDescriptor != null)
                return item;
            foreach (GridItem child in item.GridItems)
            {
                GridItem found = Find(child, label);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void PropertyGridEditsReachTheSymbolAndUndo()
        {
            using (Host h = new Host())
            {
                SSymbolText text = h.Place(new SSymbolText(), 10, 10, 60, 20);
                SSymbolComboBox combo = h.Place(new SSymbolComboBox(), 10, 50);
                PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Right };
                h.Form.Controls.Add(grid);

                grid.SelectedObject = text.GetPropertyBag();
                GridItem root = Root(grid);
                // The bag exposes FrontColor as read-only, while Outline writes through to
                // ThickOutline.
                Assert.True(Find(root, "FrontColor").PropertyDescriptor.IsReadOnly);
                Find(root, "Outline").PropertyDescriptor.SetValue(grid.SelectedObject, 2);
                Assert.Equal(2, text.ThickOutline);
                // Mono's grid drops a category named like one of its properties, so "Text" is
                // taken from the descriptors that the grid reads.
                PropertyDescriptor textProperty = TypeDescriptor.GetProperties(grid.SelectedObject)["Text"];
                Assert.Equal("Text", textProperty.Category);
                Assert.IsType<MultilineStringEditor>(textProperty.GetEditor(typeof(UITypeEditor)));
                textProperty.SetValue(grid.SelectedObject, "Hello");
                Assert.Equal("Hello", text.Text);
                Assert.Equal("Hello", textProperty.GetValue(grid.SelectedObject));

                // The combo's text box is a nested bag that the grid expands.
                grid.SelectedObject = combo.GetPropertyBag();
                GridItem nested = Find(Root(grid), "Text");
                Assert.True(nested.Expandable);
                // The value is set on the expanded row's own object, the nested bag, not on
                // grid.SelectedObject.
                Find(nested, "TextColor").PropertyDescriptor.SetValue(nested.Value, Color.Blue);
                Assert.Equal(Color.Blue, combo.TextBox.PropFontColor);

                // Each descriptor write was one undo step, so three undos reverse them newest
                // first: text color back to black, text back to null, outline back to 1.
                h.Actions.Undo();
                Assert.Equal(Color.Black, combo.TextBox.PropFontColor);
                h.Actions.Undo();
                Assert.Null(text.Text);
                h.Actions.Undo();
                Assert.Equal(1, text.ThickOutline);
            }
        }
    }
}
