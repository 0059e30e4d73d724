/*
 * Page-category control holding a depth, a page id and a number id. Page_Load replaces any
 * assigned Depth with E_pageclassbll.Depth(), and Cpath returns the class path for Pageid.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


using FeiShareLibrary;
using Mvcbll;
using Mvcmode;

namespace Obvavo.admin.controls
{
    public class Pageclass : System.Web.UI.UserControl
    {
        public int typeid = 0;
        private int _depth;
        private int _pageid;
        private string _number_id;


        public int Depth
        {
            get { return this._depth; }
            set { this._depth = value; }
        }

        public int Pageid
        {
            get { return this._pageid; }
            set { this._pageid = value; }
        }
        public string Number_id
        {
            get { return this._number_id; }
            set { this._number_id = value; }
        }



        protected void Page_Load(object sender, EventArgs e)
        {
            // typeid is refreshed from the site settings on each load.
            typeid = E_settingbll.Sitesetting.E_type;

            this._depth = E_pageclassbll.Depth();
            

        }

        /// <summary>
        /// Uses whatever Pageid was assigned, which is 0 when none was set.
        /// </summary>
        protected string Cpath()
        {
            return E_pageclassbll.Classpath(this.Pageid);
        }
    }

}
