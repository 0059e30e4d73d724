/*
 * Loads admin levels from mvc_adminjb and checks the logged-in admin's rights. Verifi and
 * Verifijquery both call Hasright, which reloads the level from the Jbid session value on every
 * call and maps a right name to one flag. Verifi first calls Checklogin.Admincheck and then
 * redirects to the no-right page; Verifijquery writes no right and ends the response.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 管理级别与权限检查 (mvc_adminjb)
    /// </summary>
    public class Mvc_adminjbbll
    {
        /// <summary>
        /// 级别信息, 没有时为空的级别
        /// </summary>
        public static Mvc_adminjb mvc_adminjb(int jbid)
        {
            string sql = "select id,jbname,haosee,haoadd,haoedit,haomove,haodel,adminsee,adminadd,adminedit,admindel,ismanage,menus from mvc_adminjb where id=@id";
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = jbid;
            // These defaults keep Jbname and Menus non-null and every flag false when the level
            // does not exist.
            Mvc_adminjb model = new Mvc_adminjb { Jbname = "", Menus = "" };
            DataRow dr = DB.ExeDataRow(sql, parms);
            if (dr != null)
            {
                model.Id = Fun.Toint(dr["id"]);
                model.Jbname = dr["jbname"].ToString();
                model.Haosee = Bit(dr["haosee"]);
                model.Haoadd = Bit(dr["haoadd"]);
                model.Haoedit = Bit(dr["haoedit"]);
                model.Haomove = Bit(dr["haomove"]);
                model.Haodel = Bit(dr["haodel"]);
                model.Adminsee = Bit(dr["adminsee"]);
                model.Adminadd = Bit(dr["adminadd"]);
                model.Adminedit = Bit(dr["adminedit"]);
                model.Admindel = Bit(dr["admindel"]);
                model.Ismanage = Bit(dr["ismanage"]);
                model.Menus = dr["menus"].ToString();
            }
            return model;
        }

        private static bool Bit(object value)
        {
            // A NULL column counts as no right instead of reaching Convert.ToBoolean.
            return value != DBNull.Value && Convert.ToBoolean(value);
        }

        /// <summary>
        /// 当前管理员的级别是否有该权限
        /// </summary>
        private static bool Hasright(string right)
        {
            Mvc_adminjb jb = mvc_adminjb(Fun.Toint(HttpContext.Current.Session["Jbid"]));
            switch (right)
            {
                case "haosee": return jb.Haosee;
                case "haoadd": return jb.Haoadd;
                case "haoedit": return jb.Haoedit;
                case "haomove": return jb.Haomove;
                case "haodel": return jb.Haodel;
                case "adminsee": return jb.Adminsee;
                case "adminadd": return jb.Adminadd;
                case "adminedit": return jb.Adminedit;
                case "admindel": return jb.Admindel;
                case "ismanage": return jb.Ismanage;
            }
            // An unknown right name grants nothing.
            return false;
        }

        /// <summary>
        /// 页面权限检查: 没有登录转到登录页, 没有权限转到无权限页 (返回 backpage 或来源页); 返回管理员名称
        /// </summary>
        public static string Verifi(string right, string backpage = null)
        {
            new Checklogin().Admincheck();
            if (!Hasright(right))
            {
                HttpRequest request = HttpContext.Current.Request;
                // An explicit backpage wins; otherwise the referrer is used, or an empty string
                // when there is no referrer.
                string from = backpage ?? (request.UrlReferrer == null ? "" : request.UrlReferrer.ToString());
                // Passing true ends the response, so the admin name below is returned only when
                // the right is held.
                HttpContext.Current.Response.Redirect(Fun.Webdirectory + Fun.ManageDirectory + "/Noright.aspx?from=" + HttpUtility.UrlEncode(from), true);
            }
            return Convert.ToString(HttpContext.Current.Session["Adminname"]);
        }

        /// <summary>
        /// ajax 权限检查: 没有权限时输出 no right 并结束
        /// </summary>
        public static void Verifijquery(string right, string backpage = null)
        {
            // No Adminuser in session counts as no right. Unlike Verifi, this method does not call
            // Admincheck and ignores backpage.
            if (HttpContext.Current.Session["Adminuser"] == null || !Hasright(right))
            {
                HttpContext.Current.Response.Write("no right");
                HttpContext.Current.Response.End();
            }
        }
    }
}
