/*
 * Hosts a rubber-band symbol control on a shown 400 by 300 form and wires it as an application
 * would, so tests can drive it through its protected mouse and key handlers. Place adds a symbol
 * to the manager, creates, sizes and positions it, then hooks Callback. Callback logs every
 * message and keeps the selection set that answers ISSELECT. The manager records its actions in
 * Actions, and disposing the host also disposes the form.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseLib;
using SymbolLib;
using Xunit;

namespace VSynth.Tests.SymbolLibTests
{
    /// <summary>
    /// Tests in this collection are not run in parallel with other tests, as each one shows a real
    /// form.
    /// </summary>
    [CollectionDefinition("WinForms", DisableParallelization = true)]
    public class WinFormsCollection { }

    /// <summary>
    /// A symbol panel on a shown form, joined as a host control joins it: an SSymbolManager with an
    /// ActionManager, the selection kept by the host's callback, mouse and keys through the
    /// control's own handlers.
    /// </summary>
    public sealed class Host : SymbolControlManagerRubberBand
    {
        public readonly Form Form = new Form();
        public readonly ActionManager Actions = new ActionManager();
        public readonly HashSet<SSymbol> Selection = new HashSet<SSymbol>();
        public readonly List<SMsgSymbol> Log = new List<SMsgSymbol>();
        /// <summary>
        /// Optional hook run on each message after it is logged and before selection handling; its
        /// return is ignored.
        /// </summary>
        public System.Action<SSymbol, int, object> React;

        public Host()
        {
            EnableRubberBand = true;
            Dock = DockStyle.Fill;
            SymbolManager.ActionManager = Actions;
            Form.ClientSize = new Size(400, 300);
            Form.Controls.Add(this);
            Form.Show();
        }

        public T Place<T>(T symbol, int x, int y, int w = 0, int h = 0) where T : SSymbol
        {
            SymbolManager.AddSymbol(symbol);
            symbol.Create(false);
            // Resizes only for a positive width, so h is ignored when w is 0 and the symbol keeps
            // the size Create gave it.
            if (w > 0)
                symbol.ResizeTo(w, h);
            symbol.MoveTo(x, y);
            // Subscribed last, so messages raised through this callback while creating, sizing or
            // moving do not reach the log.
            symbol.OnMsgCallback += Callback;
            return symbol;
        }

        int Callback(SSymbol s, int msg, object param)
        {
            Log.Add(new SMsgSymbol(s, msg, param));
            if (React != null)
                React(s, msg, param);
            switch (msg)
            {
                case SMsg.SELECT: Selection.Add(s); break;
                case SMsg.DESELECT: Selection.Remove(s); break;
                // ISSELECT is the only message answered with a value, 1 if the symbol is selected
                // and 0 if not; every other message returns 0.
                case SMsg.ISSELECT: return Selection.Contains(s) ? 1 : 0;
            }
            return 0;
        }

        /// <summary>
        /// Left button, one click, no wheel; Drag sends these same arguments as a move, so the
        /// button counts as held.
        /// </summary>
        public static MouseEventArgs At(int x, int y) { return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0); }
        public void Down(int x, int y) { OnMouseDown(At(x, y)); }
        public void Drag(int x, int y) { OnMouseMove(At(x, y)); }
        public void Up(int x, int y) { OnMouseUp(At(x, y)); }
        public void Click(int x, int y) { Down(x, y); Up(x, y); }
        public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Disposing the form disposes its controls, this host among them; the checks stop the
            // form being disposed again when that is how this call was reached.
            if (disposing && !Form.IsDisposed && !Form.Disposing)
                Form.Dispose();
        }
    }
}
