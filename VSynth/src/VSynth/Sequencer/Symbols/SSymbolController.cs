/*
 * A transport bar of three text buttons that turns presses into a State reported through OnState.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Utilities;
using SymbolLib;
using SymbolLib.Resources;

namespace VSynth.Sequencer.Symbols
{
    public class SSymbolController : SSymbolGroup
    {
        public enum State { Start, Stop, Record }

        private SSymbolButton Start;
        private SSymbolButton Stop;
        private SSymbolButton Record;
        private SSymbolText Position;

        /// <summary>
        /// Optional listener; SetState calls it only when set, so presses are dropped when nothing
        /// is subscribed.
        /// </summary>
        public Action<State> OnState;
        private void SetState(State state)
        {
            if (OnState != null)
            {
                OnState(state);
            }
        }

        public SSymbolController()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                // Buttons are 40×16 at x = 0, 41 and 82, leaving a 1 pixel gap between them.
                Start = (SSymbolButton)AddSymbol(new SSymbolButton());
                Start.Create(false);
                Start.Text = "Start";
                Start.ResizeTo(40, 16, false);
                Start.MoveTo(0, 0, false);

                Stop = (SSymbolButton)AddSymbol(new SSymbolButton());
                Stop.Create(false);
                Stop.Text = "Stop";
                Stop.ResizeTo(40, 16, false);
                Stop.MoveTo(41, 0, false);

                Record = (SSymbolButton)AddSymbol(new SSymbolButton());
                Record.Create(false);
                Record.Text = "Rec.";
                Record.ResizeTo(40, 16, false);
                Record.MoveTo(82, 0, false);
            }

            // Handlers are attached whether or not the symbol was streamed, so the three button
            // fields must already be set when stream is true.
            Start.OnMsgCallback += new MsgCallback(MsgButtons);
            Stop.OnMsgCallback += new MsgCallback(MsgButtons);
            Record.OnMsgCallback += new MsgCallback(MsgButtons);
        }

        /// <summary>
        /// Reacts only to SMsg.BUTTON and always returns 0.
        /// </summary>
        private int MsgButtons(SSymbol sender, int msg, object param)
        {
            if (msg == SMsg.BUTTON)
            {
                // Each button maps to its own state; any other sender maps to Stop.
                State state = State.Stop;
                if (sender == Start) state = State.Start;
                else if (sender == Stop) state = State.Stop;
                else if (sender == Record) state = State.Record;
                SetState(state);
            }
            return 0;
        }
    }
}
