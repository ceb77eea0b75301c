/*
 * Element wrapper for Tag entities; its only addition is the tag icon path used for display.
 */
using OPCUA.Admin.Model.WinJALRATO;

namespace OPCUA.Admin.View.Model.Element
{
    public class TagWrapper : ElementWrapper
    {
        public TagWrapper(Tag element) : base(element)
        {
        }

        public override string ImageSource => "/Images/tag.png";
    }
}
