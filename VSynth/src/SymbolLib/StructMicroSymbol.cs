/*
 * Implements a microphone input symbol whose outputs feed recorded samples into a generated
 * script. A fresh symbol starts with one mono output named Left. The Stereo property is read
 * through GET_PROPERTY and changed through SET_PROPERTY; changing it adds or removes a second
 * channel output and relabels the first. When the module builds its script class, each connected
 * output becomes a double variable assigned from WaveInLeft or WaveInRight at WorkIndex. With only
 * one connected output, the left variable ends up holding the average of both inputs.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using VSynth.Script;
using VSynth.Resources;
using VSynth.Sound;
using BaseLib;
using System.Xml.Serialization;
using VSynth;
using VSynth.Properties;
using PropBag;

namespace SymbolLib
{
    public class StructMicroSymbol : StructInOutSymbol
    {
        public StructMicroSymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                TitleBar.Text = "Micro";
                Mono = true;
                StructOutputAmplitude structOutput = new StructOutputAmplitude();
                structOutput.Name = "Left";
                structOutput.Text = "Mono Channel[M]";
                structOutput.Mono = true;
                AddOutput(structOutput);
            }
            // Runs for streamed and new symbols alike, so loaded symbols also get the microphone
            // image and their alignment.
            SetImageButton(global::VSynth.Properties.Resources.microphoneImage, false, false);
            Align();
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsgVSynth.IS_UNIQUE_SOUND_SYMBOL:
                    {
                        // Answering 1 flags the microphone as a unique sound symbol; this message
                        // is not passed to the base class.
                        ret = 1;
                        break;
                    }
                case SMsg.GET_PROPERTYBAG:
                    base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> mt = (SMsgType<ExpandablePropertyBag>)param;
                    PropertySpec ps = new PropertySpec(Strings.Stereo, typeof(bool), "", "Stereo/Mono", false);
                    // The Stereo switch is read-only while two outputs are connected, so a stereo
                    // setup in use cannot be switched to mono from the property grid.
                    if (Outputs.Connected.Count == 2)
                        ps.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                    mt.Value.Properties.Add(ps);
                    break;
                case SMsg.GET_PROPERTY:
                    ret = base.Msg(msg, param);
                    SMsgProperty me = (SMsgProperty)param;
                    if (me.Name == Strings.Stereo)
                        me.Value = Outputs.List.Count > 1;
                    break;
                case SMsg.SET_PROPERTY:
                    {
                        ret = base.Msg(msg, param);
                        SMsgProperty msp = (SMsgProperty)param;
                        if (msp.Name == Strings.Stereo)
                        {
                            bool stereo = (bool)msp.Value;
                            if (stereo)
                            {
                                StructOutput o1 = Outputs.List[0] as StructOutput;
                                // The existing output keeps its name and the new one takes the
                                // other side, so a first output named Left gets Right added, and
                                // one named Right gets Left added.
                                bool left = o1.Name == "Left";
                                o1.Text = left ? "Left Channel[L]" : "Right Channel[R]";
                                StructOutputAmplitude o2 = new StructOutputAmplitude();
                                o2.Mono = Mono;
                                o2.Name = left ? "Right" : "Left";
                                o2.Text = left ? "Right Channel[R]" : "Left Channel[L]";
                                AddOutput(o2);
                                if (!left)
                                {
                                    // For a first output named Right, the list is reordered
                                    // through ChangeIndex after the Left output has been added.
                                    Outputs.ChangeIndex(o1, true);
                                }
                            }
                            else
                            {
                                // Switching to mono removes the first entry of Outputs.Free and
                                // relabels the remaining first output as the mono channel.
                                RemoveOutput(Outputs.Free[0] as StructOutput);
                                StructOutput o1 = Outputs.List[0] as StructOutput;
                                o1.Text = "Mono Channel[M]";

                            }
                            // Only user-made changes are recorded with the action manager, through
                            // the module's start/stop update action; programmatic sets skip this.
                            if (msp.User)
                                SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
                            // Adding or removing an output changes the symbol's layout, so it is
                            // realigned and the scroller is refreshed.
                            Align();
                            SymbolManager.UpdateScroller();
                        }
                        break;
                    }
                case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                    {
                        base.Msg(msg, param);
                        ClassScript cs = (ClassScript)param;
                        // Only connected outputs produce script variables; ol[0] is taken as the
                        // left or mono channel.
                        List<StructInOutput> ol = Outputs.Connected;
                        string left = (ol[0] as StructOutput).Script_GetValue();
                        cs.AddInOutput("double", left);
                        cs.WorkFunction += left + " = WaveInLeft[WorkIndex];" + Environment.NewLine;
                        if (ol.Count == 2)
                        {
                            string right = (ol[1] as StructOutput).Script_GetValue();
                            cs.AddInOutput("double", right);
                            cs.WorkFunction += right + " = WaveInRight[WorkIndex];" + Environment.NewLine;
                        }
                        else
                        {
                            // With one connected output, both input channels are mixed into it:
                            // the variable already holds the left sample, e.g. left 0.4 and right
                            // 0.2 give (0.4 + 0.2) / 2 = 0.3.
                            cs.WorkFunction += left + " = (" + left + " + WaveInRight[WorkIndex]) / 2;" + Environment.NewLine;
                        }
                        // The accumulated work function goes through Script_ParseInOutput once,
                        // after all lines for this symbol have been appended.
                        cs.WorkFunction = Script_ParseInOutput(cs.WorkFunction);
                        break;
                    }
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
