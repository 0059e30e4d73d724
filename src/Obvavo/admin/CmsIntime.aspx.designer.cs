namespace Obvavo.admin
{
    public partial class CmsIntime
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;

        public new Admin Master
        {
            get
            {
                return ((Admin)(base.Master));
            }
        }
    }
}
