/*
 * Exposes a depth and an area id to its markup. Cpath returns the class path for the area id.
 */
using System;
using Mvcbll;
namespace Obvavo.admin.controls
{
    public partial class Areaclass : System.Web.UI.UserControl
    {
        private int _depth;
        private int _areaid;
 
        public int Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }
        public int Areaid
        {
            get { return _areaid; }
            set { _areaid = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

            // The depth comes from Mvc_area.Depth() on every load and replaces any value set
            // through the Depth property.
            _depth = Mvc_area.Depth();

        }




        protected string Cpath()
         {
             return Mvc_area.Classpath(Areaid);
         }
    }
}
