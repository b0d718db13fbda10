/*
 * Defines a mixer symbol that sums any number of amplitude inputs into one amplitude output.
 * Create builds the default two-input layout once, then Msg answers the host's messages. For
 * script generation it joins every valid input with " + " into a single assignment to the output.
 * The "Inputs [2-100]" property lets the input count be changed at run time: new inputs are added,
 * or free inputs are removed, never connected ones. Any message not handled here goes to the base
 * symbol.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using VSynth;
using VSynth.Sound;

namespace SymbolLib
{
  public class StructAddSymbol : StructInOutSymbol
  {
    public StructAddSymbol()
      : base()
    {
    }

    public override void Create(bool stream)
    {
      // The base symbol is set up first so TitleBar and the input and output lists exist. When
      // stream is true the inputs come from the saved data, so only the image and layout are
      // redone.
      base.Create(stream);

      if (!stream)
      {
        this.TitleBar.Text = "Add";
        this.AddInput(new StructInputAmplitude());
        this.AddInput(new StructInputAmplitude());
        this.AddOutput(new StructOutputAmplitude());
      }

      SetImageButton(VSynth.Properties.Resources.addImage, false, false);
      this.Align();
    }

    public override int Msg(int msg, object param)
    {
      int result = 0;
      switch (msg)
      {
        case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
          {
            // The base class adds its own script parts first, and this case then appends to them.
            base.Msg(msg, param);

            VSynth.Script.ClassScript scriptArray = (VSynth.Script.ClassScript)param;

            string defaultOutput = this.DefaultOutput.Script_GetValue();

            // create outputs and variables
            scriptArray.AddInOutput("double{V}", defaultOutput);

            // Builds "a + b + c" from the script names of the valid inputs. For example, inputs
            // named in1 and in2 give "out = in1 + in2;". The separator goes in front of every name
            // except the first.
            List<string> validInputs = this.Script_GetAllValidInputs();
            string values = string.Empty;
            foreach (string s in validInputs)
            {
              if (!string.IsNullOrEmpty(values))
              {
                values += " + ";
              }
              values += s;
            }
            scriptArray.WorkFunction += defaultOutput + " = " + values + ";" + Environment.NewLine;
            // Appends to WorkFunction, after the sum, the text that Script_Infinity returns for
            // the output.
            scriptArray.WorkFunction += this.Script_Infinity(defaultOutput);
          }

          break;

        case SMsgVSynth.MODULE_CHECK_ACTIVE:
          {
            SMsgVSynth.SMsgCheckActive msg1 = (SMsgVSynth.SMsgCheckActive)param;
            // The active state comes from CheckActiveForOneValidInput.
            result = this.CheckActiveForOneValidInput(msg1);
          }

          break;

        case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
        case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
          // Returning 1 tells the host that this symbol takes part in both the mono/poly property
          // and its default setting.
          result = 1;
          break;

        case SMsg.GET_PROPERTYBAG:
          {
            base.Msg(msg, param);

            SMsgType<ExpandablePropertyBag> m = (SMsgType<ExpandablePropertyBag>)param;
            m.Value.Properties.Add(new PropBag.PropertySpec("Inputs [2-100]", typeof(int), string.Empty, "Add / Remove input(s)", 0));
          }
          break;

        case SMsg.GET_PROPERTY:
          {
            result = base.Msg(msg, param);

            SMsgProperty m = (SMsgProperty)param;

            if (m.Name == "Inputs [2-100]")
            {
              // The reported count is the total number of inputs, connected and free.
              m.Value = this.Inputs.List.Count;
            }
          }
          break;

        case SMsg.SET_PROPERTY:
          {
            base.Msg(msg, param);

            SMsgProperty m = (SMsgProperty)param;

            if (m.Name == "Inputs [2-100]")
            {
              // Snapshots taken before any change. The removal loop indexes cmf, so it keeps using
              // this list while inputs are being removed.
              List<StructInOutput> cmf = this.Inputs.Free;
              List<StructInOutput> cmc = this.Inputs.Connected;

              // Clamps the request to 2..100 and then raises it to the number of connected inputs.
              // For example, 1 becomes 2, 150 becomes 100, and 3 with 5 inputs connected becomes
              // 5.
              int v = (int)m.Value;
              if (v > 100)
                v = 100;
              else if (v < 3)
                v = 2;

              if (v < cmc.Count)
                v = cmc.Count;
              // The clamped value is written back before base.Msg runs again, so the base sees the
              // value that is really applied.
              m.Value = v;

              base.Msg(msg, param);

              // A positive difference adds new amplitude inputs that copy this symbol's Mono flag.
              // A negative difference removes the first |cnt| free inputs, for example going from
              // 6 inputs to 4 removes cmf[0] and cmf[1].
              int cnt = v - this.Inputs.List.Count;
              for (int i = 0; i < Math.Abs(cnt); i++)
              {
                if (cnt > 0)
                {
                  this.AddInput(new StructInputAmplitude()).Mono = this.Mono;
                }
                else
                {
                  this.RemoveInput(cmf[i] as StructInput);
                }
              }

              // Re-layout after the input list changes, then the manager's scroller is refreshed
              // for the new symbol size.
              this.Align();
              this.SymbolManager.UpdateScroller();
            }
          }
          break;

        default:
          {
            result = base.Msg(msg, param);
          }
          break;
      }
      return result;
    }
  }
}
