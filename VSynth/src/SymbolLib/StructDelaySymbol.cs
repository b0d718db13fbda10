/*
 * Builds a fixed-length delay for a module and emits it as script code. Time and DelayType are set
 * through the property messages, and MODULE_GET_SCRIPTCLASS turns them into a buffer length plus
 * per-sample code. That code keeps a ring buffer: each sample reads the oldest stored value as
 * output, stores the new input in its place and advances the index, wrapping at DataLength.
 */
using System;
using System.Globalization;

using SymbolLib;
using PropBag;
using VSynth.Sound;
using VSynth.Script;

namespace SymbolLib
{
	/// <summary>
	/// An Delay Symbol Class
	/// </summary>
	public class StructDelaySymbol : StructInOutSymbol
	{
		TypeTimeSamples _DelayType = TypeTimeSamples.Milliseconds;
        /// <summary>
        /// Sets whether Time is read as milliseconds or as a sample count.
        /// </summary>
        public TypeTimeSamples DelayType
        {
          get { return _DelayType; }
          set 
          {
            if (value != _DelayType)
            {
              _DelayType = value;
            }
          }
        }

        public double Time
		{
			get { return _Time; }
			set 
			{ 
				if (value != _Time) 
				{
					// Values below 1 are rejected with OverflowException; the old value stays.
					if (value < 1) // minimum value
						throw new OverflowException("Time must be higher than 0");
					_Time = value; 
				}
			}
		}
		double _Time = 100;

		public StructDelaySymbol()
		{
		}

		public override void Create(bool stream)
		{
			base.Create(stream);

            if (!stream)
            {
                TitleBar.Text = "Delay";
                AddInput(new StructInputAmplitude());
                AddOutput(new StructOutputAmplitude());
            }

            this.SetImageButton(global::VSynth.Properties.Resources.delayImage, false, false);

            Align();
		}

		public override int Msg(int msg, object param)
		{
			int rc = 0;

			switch (msg)
			{

                // Answering 1 without calling the base handles both messages for this module here.
                case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
                case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
                    rc = 1;
                    break;
			
				case SMsg.GET_PROPERTYBAG:
					{
						base.Msg(msg, param);
						SMsgType<ExpandablePropertyBag> msgPropBag = (SMsgType<ExpandablePropertyBag>)param;
						// Adds two entries to the bag the base has filled, with defaults of 100
						// and Milliseconds.
						msgPropBag.Value.Properties.Add(new PropertySpec("Time", typeof(double), SymbolLib.Resources.Strings.Values, "Change Time in Milliseconds", (double)100));
                        msgPropBag.Value.Properties.Add(new PropertySpec("Time Type", typeof(TypeTimeSamples), SymbolLib.Resources.Strings.Values, "Change Type", TypeTimeSamples.Milliseconds));
					}
					break;

				case SMsg.GET_PROPERTY:
					{
						rc = base.Msg(msg, param);
						SMsgProperty msgPropInfo = (SMsgProperty)param;

						if (msgPropInfo.Name == "Time")
							msgPropInfo.Value = this.Time;

                        else if (msgPropInfo.Name == "Time Type")
                            msgPropInfo.Value = this.DelayType;

					}
					break;

				case SMsg.SET_PROPERTY:
					{
						base.Msg(msg, param);
						SMsgProperty msgPropInfo = (SMsgProperty)param;

                        bool invalidate = false;
						if (msgPropInfo.Name == "Time")
						{
							this.Time = (double)msgPropInfo.Value;
                            // Only a change made by the user triggers the start/stop update;
                            // changes made by code, such as while loading, only set the value.
                            invalidate = msgPropInfo.User;
						}
						else 
                            if (msgPropInfo.Name == "Time Type")
						{
							this.DelayType = (TypeTimeSamples)msgPropInfo.Value;
                            invalidate = msgPropInfo.User;
						}

						if (invalidate)
						{
							SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
						}
					}
					break;

				case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
					{
						base.Msg(msg, param);
						ClassScript script = (ClassScript)param;

						string input = DefaultInput.Script_GetValue();
						string output = DefaultOutput.Script_GetValue();

                        string time;

                        if (DelayType == TypeTimeSamples.Samples)
                        {
                            // A sample count is rounded to an integer, e.g. Time 2.6 gives a
                            // DataLength of 3.
                            int s = (int)Math.Round(Time); 
                            time = s.ToString();
                        }
                        else
                            time = "(int)Math.Round(((double)SampleRate * " + Time.ToString(CultureInfo.InvariantCulture) + ") / 1000.0)";

						script.AddVar("int{V}", "Index");
						script.AddVar("int", "DataLength");
						script.AddVar("double{V}[]", "Data");
						script.AddInOutput("double{V}", output);

						script.InitFunction = "this.DataLength = " + time +
							";" + Environment.NewLine;

						// The Mono branch creates one Data array and resets Index itself, while
						// the other branch builds "this.Data{V}" through script.CreateLoop.
						if (Mono)
						{
							// no thread static in Mono Framework
							script.InitFunction += "this.Data = new double[this.DataLength];" + Environment.NewLine;
							script.InitFunction += "this.Index = 0;";
						}
						else
							script.InitFunction += script.CreateLoop("this.Data{V}", 
                                "new double[this.DataLength]") + Environment.NewLine;

						// Reading before writing makes the output the input from DataLength
						// samples earlier, and zero until the buffer has filled once.
						script.WorkFunction = output + " = this.Data{V}[this.Index{V}];" + Environment.NewLine;
						script.WorkFunction += "this.Data{V}[this.Index{V}] = " + input + ";" + Environment.NewLine;
						script.WorkFunction += "if(++this.Index{V} == this.DataLength)" + Environment.NewLine;
						script.WorkFunction += " this.Index{V} = 0;" + Environment.NewLine;

						// Replaces the input and output placeholders in the work code with their
						// script expressions.
						script.WorkFunction = Script_ParseInOutput(script.WorkFunction);
					}
					break;

				default:
					rc = base.Msg(msg, param);
					break;

			}

			return rc;
		}

	}
}
