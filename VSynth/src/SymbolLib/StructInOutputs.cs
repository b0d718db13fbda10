/*
 * Holds a symbol's input or output pins as a group. It pushes mono state to every pin, reports
 * free and connected pins, names and creates added pins, and deactivates them all on
 * MODULES_SET_INACTIVE. Its minimum size comes from the widest pin and the summed heights. The
 * input and output subclasses place the pins on ALIGN, using the same Distance and
 * DistanceBetweenSymbols spacing.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using System.Xml.Serialization;

using VSynth.Sound;

namespace SymbolLib
{
    public class StructInOutputs : SSymbolGroupRect
    {
        /// <summary>
        /// Margin added once to the width and once more to the height in MINIMUM_SIZE.
        /// </summary>
        protected const int Distance = 1;

        /// <summary>
        /// Vertical gap placed only between neighbouring pins, never after the last one.
        /// </summary>
        protected const int DistanceBetweenSymbols = 2;

        [XmlIgnore]
        protected StructInOutSymbol InOutSymbol
        {
            get { return Parent as StructInOutSymbol; }
        }

        [XmlIgnore]
        public bool Mono
        {
            // Write-only; it reaches only pins already in List, so pins added later must get Mono
            // set themselves.
            set
            {
                foreach (StructInOutput inoutput in List)
                {
                    inoutput.Mono = value;
                }
            }
        }

        public StructInOutputs() : base()
        {
        }

        [XmlIgnore]
        public List<StructInOutput> Free
        {
            get
            {
                List<StructInOutput> list = new List<StructInOutput>();
                foreach (StructInOutput inout in List)
                {
                    List<StructConnection> connectionlist = inout.GetConnections();
                    // A pin counts as free only when GetConnections returns null; a pin with an
                    // empty non-null list falls in neither Free nor Connected.
                    if (connectionlist == null)
                    {
                        list.Add(inout);
                    }
                }
                return list;
            }
        }

        [XmlIgnore]
        public List<StructInOutput> Connected
        {
            get
            {
                List<StructInOutput> list = new List<StructInOutput>();
                foreach (StructInOutput inout in List)
                {
                    List<StructConnection> connectionlist = inout.GetConnections();
                    if ((connectionlist != null) && (connectionlist.Count > 0))
                    {
                        list.Add(inout);
                    }
                }
                return list;
            }
        }
        /// <summary>
        /// Add Input to Structure
        /// </summary>
        /// <param name="inoutput"></param>
        public void AddInOutput(StructInOutput inoutput)
        {
            if (String.IsNullOrEmpty(inoutput.Name))
            {
                // An unnamed pin gets a unique name before it is added, so name lookups such as
                // GetInput can find it.
                inoutput.Name = CreateUniqueName();
            }
            AddSymbol(inoutput).Create(false);
        }

        /// <summary>
        /// Create Structure
        /// </summary>
        /// <param name="stream"></param>
        public override void Create(bool stream)
        {            
            base.Create(stream);
        }
        /// <summary>
        /// Structure Messages
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.MINIMUM_SIZE:
                    SMsgSize act = (SMsgSize)param;
                    //- Calculate size
                    int biggestWidth = 0;
                    // Starts at 1 rather than 0. Example: three pins 10 high and up to 30 wide
                    // give 1 + 10 + 2 + 10 + 2 + 10 + 1 = 36 high and 31 wide.
                    int sumHeight = 1;
                    for (int i = 0; i < List.Count; i++)
                    {
                        Size s = List[i].Size;
                        if (s.Width > biggestWidth)
                        {
                            biggestWidth = s.Width;
                        }
                        sumHeight += s.Height;
                        if (i < List.Count - 1)
                        {
                            sumHeight += DistanceBetweenSymbols;
                        }
                    }
                    biggestWidth += Distance;
                    sumHeight += Distance;
                    //-
                    act.Size = new Size(biggestWidth, sumHeight);
                    ret = 1;
                    break;
                case SMsgVSynth.MODULES_SET_INACTIVE:
                    foreach (StructInOutput inout in List)
                    {
                        // Handled here without calling base, and ret stays 0.
                        inout.SetState(StructInOutSymbol.States.INACTIVE);
                    }
                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
