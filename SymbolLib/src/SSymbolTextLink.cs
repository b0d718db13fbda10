/*
 * A text symbol that carries a link string and an on/off flag, both exposed as editable
 * properties. The link counts as active only when the flag is set and the string is non-empty, and
 * only then does the cursor over the symbol become a hand.
 */
using System.Windows.Forms;

namespace SymbolLib
{
    //--------------------------------------------------

    public class SSymbolTextLink : SSymbolText
    {
        /// <summary>
        /// Exposed in the property bag under the name "LinkActive".
        /// </summary>
        public bool ActiveLink;
        //--------------------------------------------------
        public string Link;

        //--------------------------------------------------
        public SSymbolTextLink()
        {}

        //--------------------------------------------------
        protected bool IsLinkActive()
        {
            return ActiveLink && !string.IsNullOrEmpty(Link);
        }

        //--------------------------------------------------
        public override int Msg(int msg, object param)
        {
            int result = 0;

            switch (msg)
            {
                case SMsg.CURSOR:
                    // Inactive links fall back to the base cursor.
                    if (IsLinkActive())
                    {
                        SMsgCursor dataCursor = (SMsgCursor)param;
                        dataCursor.Cursor = Cursors.Hand;
                        result = 1;
                    }
                    else
                        result = base.Msg(msg, param);
                    break;

                case SMsg.GET_PROPERTYBAG:
                    result = base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> dataToStr = (SMsgType<ExpandablePropertyBag>)param;
                    dataToStr.Value.Properties.Add(new PropBag.PropertySpec("LinkActive", typeof(bool)));
                    dataToStr.Value.Properties.Add(new PropBag.PropertySpec("Link", typeof(string)));
                    // Link is shown read-only while the flag is off.
                    if (!ActiveLink)
                        dataToStr.Value.SetReadOnly("Link");
                    break;

                case SMsg.GET_PROPERTY:
                    // The base handles its own properties first; the two link properties are then
                    // overlaid, and result stays 0.
                    base.Msg(msg, param);
                    SMsgProperty dataGet = (SMsgProperty)param;
                    if (dataGet.Name == "LinkActive")
                        dataGet.Value = ActiveLink;
                    else if (dataGet.Name == "Link")
                        dataGet.Value = Link;
                    break;

                case SMsg.SET_PROPERTY:
                    base.Msg(msg, param);
                    // Values are cast directly, so a value of the wrong type throws
                    // InvalidCastException.
                    SMsgProperty dataSet = (SMsgProperty)param;
                    if (dataSet.Name == "LinkActive")
                        ActiveLink = (bool)dataSet.Value;
                    else if (dataSet.Name == "Link")
                        Link = (string)dataSet.Value;
                    break;

                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }

    }
}
