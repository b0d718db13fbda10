/*
 * Structure-view symbol that captures its single mono input into a buffer and hands each full
 * buffer to a callback, with a paired panel symbol for display. Msg is the single entry point: it
 * creates the panel partner, passes close and remove on to it, and writes the script class that
 * records the samples. It also exposes Time, Time Type and OneShot as properties. Time sets the
 * buffer length, read either as samples or as milliseconds that the script converts with the
 * sample rate.
 */
using System;
using System.Windows.Forms;
using PropBag;
using VSynth.Script;
using System.Globalization;

namespace SymbolLib
{
    public class StructShowWaveSymbol : StructInOutSymbol
    {
        TypeTimeSamples _DataType;

        double _Time = 1000d;
        public bool OneShot;

        public TypeTimeSamples DataType
        {
            get
            {
                return this._DataType;
            }
            set
            {
                if (value != this._DataType)
                {
                    this._DataType = value;
                }
            }
        }

        public double Time
        {
            get
            {
                return this._Time;
            }
            set
            {
                if (value != this._Time)
                {
                    // Any value below 1 is refused, e.g. 0.5 throws, so the buffer always holds at
                    // least one sample.
                    if (value < 1) throw new OverflowException("Time must be higher than 0");
                    this._Time = value;
                }
            }
        }

        /// <summary>
        /// Prefixes the SoundId when asked, e.g. SoundId "S1" gives "S1CallbackData"; without it
        /// the name is just "CallbackData".
        /// </summary>
        public string  GetCallbackFunctionString(bool withSoundId)
        {
            return (withSoundId? this.SoundId: string.Empty) + "CallbackData";
        }

        public StructShowWaveSymbol():base()
        {
            
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            // Only a fresh symbol gets its title and its mono amplitude input; when created from a
            // stream those are not added here, while the image button and alignment are set in
            // both cases.
            if(!stream)
            {
                this.Mono = true;
                this.TitleBar.Text = "Show";
                StructInputAmplitude inputWave = (StructInputAmplitude)this.AddInput(new StructInputAmplitude());
                inputWave.Mono = true;
            }
            this.SetImageButton(VSynth.Properties.Resources.showWaveImage, false, false);
            this.Align();
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;

            switch (msg)
            {
                // After the base handles close or removal, the same message goes to the paired
                // panel symbol, if there is one, so both views go away together.
                case SMsg.USER_CLOSE:
                case SMsg.REMOVE_SYMBOL:
                    result = base.Msg(msg, param);
                    SSymbol otherPanelSymbol = OtherPanelSymbol;
                    if (otherPanelSymbol != null)
                        otherPanelSymbol.Msg(msg, param);
                    break;

                // Supplies the paired PanelShowWaveSymbol through the message object and returns
                // 1.
                case SMsgVSynth.CREATE_OTHER_SYMBOL:
                    {
                        SMsgType<SSymbol> res = (SMsgType<SSymbol>)param;
                        res.Value = new PanelShowWaveSymbol();
                        res.Value.Create(false);
                        result = 1;
                    }
                    break;

                case SMsgVSynth.MODULES_GET_ACTIVE_LIST:
                    this.CheckActive((SMsgTypeList<StructInOutSymbol>)param);
                    break;

                case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                    {
                        base.Msg(msg, param);
                        ClassScript script = (ClassScript)param;
                        string voice = DefaultInput.Script_GetValue();
                        string time;
                        // In Samples mode the length is fixed now, e.g. Time 441.6 gives 442; in
                        // milliseconds mode the script computes it at run time, e.g. SampleRate
                        // 44100 and Time 1000 give 44100 samples.
                        if (this.DataType == TypeTimeSamples.Samples)
                        {
                            int temptime = (int)Math.Round(Time);
                            time = temptime.ToString();
                        }
                        else
                        {
                            // Invariant culture keeps a dot as the decimal point, so a Time of
                            // 12.5 is written as 12.5 in the generated code whatever the user's
                            // locale.
                            time = "(int)Math.Round(((double)SampleRate * " + Time.ToString(CultureInfo.InvariantCulture) + ") / 1000.0)";
                        }

                        script.AddVar("int", "Index");
                        script.AddVar("double[]", "Data");
                        script.AddVar("Action<double[]>", GetCallbackFunctionString(false));
                        // The OneShot script variable starts true and is cleared after the first
                        // full buffer, which stops further capture.
                        if (OneShot)
                            script.AddVar("bool", "OneShot = true");

                        script.InitFunction += "this.Data = new double[" + time + "];" + Environment.NewLine;
                        script.InitFunction += "this.Index = 0;";

                        // Recording code is generated only when the sound module has a view to
                        // receive the data.
                        if (this.SoundModule.HasView)
                        {
                            string callback = this.GetCallbackFunctionString(true);
                            // In one-shot mode the whole recording block sits inside an if on the
                            // OneShot flag.
                            if (OneShot)
                                script.WorkFunction = "if(this.OneShot) {" + Environment.NewLine;

                            script.WorkFunction += "this.Data[this.Index] = " + voice + ";" + Environment.NewLine;
                            // When Index reaches the buffer length it wraps to 0 and the full
                            // buffer is passed to the callback if one is set, e.g. a 4-sample
                            // buffer calls back after every fourth sample.
                            script.WorkFunction += "if(++this.Index == this.Data.Length) {" + Environment.NewLine;
                            script.WorkFunction += "  this.Index = 0;" + Environment.NewLine;
                            script.WorkFunction += "  if(" + callback + " != null)" + callback + "(this.Data);" + Environment.NewLine;
                            if (OneShot)
                                script.WorkFunction += "  this.OneShot = false;" + Environment.NewLine;
                            script.WorkFunction += "}" + Environment.NewLine;
                            if (OneShot)
                                script.WorkFunction += "}" + Environment.NewLine;

                            // The finished work text goes through Script_ParseInOutput before it
                            // is stored.
                            script.WorkFunction = Script_ParseInOutput(script.WorkFunction);
                        }
                    }
                    break;


                // The defaults listed here are what the property grid offers; they do not change
                // the fields.
                case SMsg.GET_PROPERTYBAG:
                    {
                        base.Msg(msg, param);
                        SMsgType<ExpandablePropertyBag> prop = (SMsgType<ExpandablePropertyBag>)param;

                        prop.Value.Properties.Add(new PropertySpec("Time", typeof(double), SymbolLib.Resources.Strings.Values,
                            "Change Time in Milliseconds", 100d));
                        prop.Value.Properties.Add(new PropertySpec("Time Type", typeof(TypeTimeSamples), SymbolLib.Resources.Strings.Values,
                           "Change Type", TypeTimeSamples.Milliseconds));
                        prop.Value.Properties.Add(new PropertySpec("OneShot", typeof(bool), SymbolLib.Resources.Strings.Values,
                           "Create only one wave", false));
                    }
                    break;

                case SMsg.GET_PROPERTY:
                    {
                        result = base.Msg(msg, param);
                        SMsgProperty prop = (SMsgProperty)param;
                        if (prop.Name == "Time")
                        {
                            prop.Value = this.Time;
                        }
                        else if (prop.Name == "Time Type")
                        {
                            prop.Value = this.DataType;
                        }
                        else if (prop.Name == "OneShot")
                        {
                            prop.Value = this.OneShot;
                        }
                    }
                    break;

                case SMsg.SET_PROPERTY:
                    {
                        base.Msg(msg, param);
                        SMsgProperty prop = (SMsgProperty)param;
                        bool updateAction = false;
                        if (prop.Name == "Time")
                        {
                            // The value must be a boxed double, and Time's setter throws for
                            // anything below 1.
                            this.Time = (double)prop.Value;
                            updateAction = prop.User;
                        }
                        else if (prop.Name == "Time Type")
                        {
                            this.DataType = (TypeTimeSamples)prop.Value;
                            updateAction = prop.User;
                        }
                        else if (prop.Name == "OneShot")
                        {
                            this.OneShot = (bool)prop.Value;
                            updateAction = prop.User;
                        }

                        // Only changes the user made themselves send a property-change action to
                        // the action manager.
                        if (updateAction)
                        {
                            this.SymbolManager.ActionManager.MsgPropertyChange(this.SoundModule.UpdateStartStopAction(), 1);
                        }
                    }
                    break;

                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }


    }

}
