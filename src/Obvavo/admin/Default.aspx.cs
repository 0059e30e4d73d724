/*
 * Serves the admin home page: with a test query parameter it lists the server's image codecs and
 * stops, otherwise it runs a fixed sequence of static business-layer calls in order before
 * rendering. The Master property gives typed access to the Admin master page.
 */
using System;
using System.Web;
using Mvcbll;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obvavo.admin
{
    public partial class Default : System.Web.UI.Page
    {
        public new Admin Master
        {
            // The cast throws InvalidCastException if the page's master is not an Admin.
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any value of test, even an empty one, triggers the diagnostic listing, and
            // Response.End stops the rest of the load.
            if (Request.QueryString["test"] != null)
            {
                System.Drawing.Imaging.ImageCodecInfo[] arrEncoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
                for (int i = 0; i < arrEncoders.Length; ++i)
                {
                    Response.Write(arrEncoders[i].MimeType + "<br>");
                }
                //声明一个解码信息编码器数组变量
                System.Drawing.Imaging.ImageCodecInfo[] arrDecoders = System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders();
                for (int j = 0; j < arrDecoders.Length; j++)
                {
                    Response.Write("FormatDescription:" + arrDecoders[j].FormatDescription + "<br>");
                }
                Response.End();
            }
            E_eachqibll.Maxissuedate();
            E_eachqibll.Minissuedate();
            Sitesetting ist = E_settingbll.Sitesetting;
            Mvc_seobll.Pageseo();           
            Mvc_seobll.Homeseo();
            Mvc_corp.Con_About(0);
            E_pageclassbll.Pageclasslist();
            E_classbll.Classlist();
          
        }
       
    }
}
