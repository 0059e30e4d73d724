/*
 * A user control that holds one picture path in a text input. On each load it copies the posted
 * input value into Picurl, so a value the hosting page sets later in the request takes precedence.
 * Before rendering it writes any non-empty Picurl back into the input and registers a showsmall
 * script call with that path. Webd and Width are only stored.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using System.Data.SqlClient;

namespace Obvavo.admin.controls
{
    public partial class Uponepic : System.Web.UI.UserControl
    {

        #region 属性
        private string _webd;
        /// <summary>
        /// 文件路径根目录地址
        /// </summary>	
        public string Webd
        {
            get
            {
                return _webd;
            }
            set
            {
                _webd = value;
            }
        }


        private string _picurl;

        public string Picurl
        {
            get
            {
                return _picurl;
            }
            set
            {
                _picurl = value;
            }
        }

        private string _width;

        public string Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }
        #endregion

        #region 加载
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Load runs before postback events of the hosting page, so a Picurl value set in those
            // handlers replaces the posted one.
            _picurl = picurl_txt.Value;
        }
        #endregion

        #region 预加载
        protected void Page_PreRender(object sender, System.EventArgs e)
        {
            //赋值到相关列表
            if (Picurl != null && Picurl != "")
            {
                picurl_txt.Value = Picurl;

                //加载时产生小图片
                Fun.script("showsmall('" + Picurl + "');", this.Parent.Page, "uponescript");
            }

        }
        #endregion
    }
}
