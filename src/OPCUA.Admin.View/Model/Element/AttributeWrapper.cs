/*
 * Element wrapper for Attribute entities; its only addition is the attribute icon path used for
 * display.
 */
using OPCUA.Admin.Model.WinJALRATO;

namespace OPCUA.Admin.View.Model.Element
{
    public class AttributeWrapper : ElementWrapper
    {
        public AttributeWrapper(Attribute element) : base(element)
        {
        }

        public override string ImageSource => "/Images/attribute.png";
    }
}
