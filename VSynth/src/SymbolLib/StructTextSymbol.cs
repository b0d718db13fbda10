namespace SymbolLib
{
    /// <summary>
    /// Structure side of a PanelTextSymbol: a module box without sockets, so the text can be
    /// selected, moved and named in the structure view too. It takes part in no sound script.
    /// </summary>
    public class StructTextSymbol : StructBaseSymbol
    {
        public StructTextSymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                TitleBar.Text = "Text";
            }
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsgVSynth.CREATE_OTHER_SYMBOL:
                    SMsgType<SSymbol> mt = (SMsgType<SSymbol>)param;
                    mt.Value = new PanelTextSymbol();
                    mt.Value.Create(false);
                    ret = 1;
                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
