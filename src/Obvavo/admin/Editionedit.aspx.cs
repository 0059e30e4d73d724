/*
 * Edits or deletes one edition row of E_eachedition, which belongs to an issue (qiid) and a
 * category (pageid). On first load, Page_Load configures the upload and selector controls from
 * site settings and records a return URL. It then either deletes the edition (action=del) or fills
 * the form through Showdata. Edit_Click reads the posted issue, the deepest chosen category level,
 * the PDF mode and the images, saves them with E_eacheditionbll.Update, and moves news to the new
 * issue if the issue changed. It then recomputes the previous/next links of every edition in the
 * saved issue. A cache entry named addoredit_edition is set during a save and reset to empty
 * before the missing-category exit and after the success message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;

using Mvccom;
using Obvavo.admin.controls;

namespace Obvavo.admin
{
    public class Editionedit : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected Date_Qi Date_Qi1;
        protected Pageclass Pageclass1;
        protected TextBox numberid_txt;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected CompareValidator comparevalidator2;
        protected TextBox pagetitle_txt;
        protected CheckBox ismany_txt;
        protected Upmappic Upmappic1;
        protected Upzoompic Upzoompic1;
        protected Uponenopostpic Uponenopostpic1;
        protected HiddenField action_txt;
        protected HiddenField id_txt;
        protected HiddenField fromrefer;
        protected HiddenField old_qiid;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        public int pwidth = Mvcbll.E_settingbll.Sitesetting.Pwidth;
        public int pheight = Mvcbll.E_settingbll.Sitesetting.Pheight;
        public int mwidth = Mvcbll.E_settingbll.Sitesetting.Mwidth;
          
        /// <summary>
        /// Casts base.Master to Admin; a master page of any other type makes this getter throw
        /// InvalidCastException.
        /// </summary>
        public Admin Master {
            get { return ((Admin)base.Master); }
        }

        /// <summary>
        /// typeid is set on every request, but isurl, pagepdf_page and pdfurl are filled only by
        /// Showdata, so on a postback they keep their defaults.
        /// </summary>
        public  int typeid;
        public bool isurl;
        public string pagepdf_page;
        public string pdfurl;

        public int Ismobile;
        /// <summary>
        /// Editionid and Qiid are assigned only on the first load; during postback handlers they
        /// are 0.
        /// </summary>
        public int Editionid;
        public int Qiid;

        protected void Page_Load(object sender, EventArgs e)
        {

            // The same base directory is handed to all three upload controls so their paths share
            // one root.
            string webd = Webd();

            Upmappic1.Webd = webd;
            Upmappic1.Width = E_settingbll.Sitesetting.Pwidth.ToString();
            Uponenopostpic1.Webd = webd;
            Uponenopostpic1.Width = "8000";
            Uponenopostpic1.Ispdf = "1";
            Date_Qi1.Isadd = 1;

            Upzoompic1.Webd = webd;
            Upzoompic1.Width = E_settingbll.Sitesetting.Mwidth.ToString();

            // These fields already took their settings values when the page object was built; they
            // are read again here on every request.
            pwidth = E_settingbll.Sitesetting.Pwidth;
            pheight = E_settingbll.Sitesetting.Pheight;

            typeid = E_settingbll.Sitesetting.E_type;

            mwidth = E_settingbll.Sitesetting.Mwidth;
            Ismobile = E_settingbll.Sitesetting.Ismobile;

            if (!IsPostBack)
            {
                // The button posts back only when the client-side checkform() returns true.
                Add.Attributes.Add("onclick", "return checkform();");
                Literal1.Text = "版面修改";

                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();
                }

                // The return URL falls back to Editionmanage.aspx, is replaced by the referrer if
                // there is one, and is then replaced by the fromurl query value when it is
                // non-blank and Fun.Islocalurl accepts it, so fromurl wins over the referrer.
                string fromrefe = "Editionmanage.aspx";
                if (Request.UrlReferrer != null)
                { fromrefe = Request.UrlReferrer.ToString(); }
                if (Request.QueryString["fromurl"] != null && Request.QueryString["fromurl"].Trim() != "" && Fun.Islocalurl(Request.QueryString["fromurl"].Trim()))
                {
                    fromrefe = Request.QueryString["fromurl"].Trim(); ;
                }

                // Kept in a hidden field so Edit_Click, which runs on a postback, can still send
                // the user back.
                fromrefer.Value = fromrefe;

                #region 得到id参数
                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    // A missing id leaves 0; a non-numeric id makes int.Parse throw
                    // FormatException.
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                Editionid = id;
                // Deletion needs both action=del and a non-zero id; with id 0 the code falls
                // through to Showdata, which then finds no row.
                if (action == "del" && id != 0)
                {
                    int qiid = 0;
                    if (Request.QueryString["qiid"] != null)
                    {
                        // The issue id is needed only to relink the editions that remain in that
                        // issue after the delete.
                        qiid = int.Parse(Request.QueryString["qiid"].ToString());
                    }

                    // The haodel right is checked through Verifi before Deledition runs.
                    Mvc_adminjbbll.Verifi("haodel", "Editionmanage.aspx");
                    // Only a return value of 1 counts as success; any other value takes the else
                    // branch, whose message says the edition still has content.
                    int i = E_eacheditionbll.Deledition(id);
                    if (i == 1)
                    {
                        string prenumid = "";
                        string nextnumid = "";


                        // Lists every edition still in the issue, together with the issue date, so
                        // each one's neighbour links can be rebuilt.
                        string strsql = "select a.id,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=@qiid ";
                        SqlParameter[] parameters = {
                            new SqlParameter("@qiid",SqlDbType.Int,0) };
                        parameters[0].Value = qiid;
                        SqlDataReader thereader = DB.DataReader(strsql, parameters);
                        int thenid = 0;
                        string issuedate = "";
                        while (thereader.Read())
                        {
                            //新闻的上一条,下一条链接地址
                            prenumid = "";
                            nextnumid = "";
                            thenid = Fun.Toint(thereader[0].ToString());
                            issuedate = thereader[1].ToString();

                            // Any id that EditionNext leaves empty is stored as "no" by
                            // Update_Edition_Href.
                            E_eacheditionbll.EditionNext(qiid, thenid, issuedate, ref prenumid, ref nextnumid);
                            // 新闻的上一条,下一条链接地址
                            if (prenumid == "") { prenumid = "no"; }
                            if (nextnumid == "") { nextnumid = "no"; }
                            E_eacheditionbll.Update_Edition_Href(thenid, prenumid, nextnumid);
                        }
                        thereader.Close();
                        thereader.Dispose();

                        // The return URL is JavaScript-string-encoded because it sits inside a
                        // single-quoted script literal. Response.End then stops the page, so
                        // Showdata is never reached after a delete.
                        Response.Write("<script>alert('版面删除成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(fromrefe) + "';</script>");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("<script>alert('由于本版还有内容存在，版面没有删除成功！');this.location.href='Editionmanage.aspx';</script>");
                        Response.End();
                    }
                }
                #endregion

                // Hands the client id of the number textbox to the category control.
                Pageclass1.Number_id = this.numberid_txt.ClientID;
                // The id is parsed again from the query string; it gives the same value as the
                // local id above.
                Showdata(
                    Request.QueryString["id"]!=null?
                    int.Parse(Request.QueryString["id"]):0
                );
            }
        }


        protected void Showdata(int id)
        {
            // id is an int, so only digits are joined into the SQL text.
            string strsql = "select qiid,pageid,numberid,pagetitle,pagepic,pagepdf,zoompic,ismany,isurl,pdfurl,addtime from E_eachedition where id=" + id.ToString();
            SqlDataReader mydr = DB.DataReader(strsql, null);
            // If no row matches, every control stays empty and id_txt stays blank, so a later
            // Edit_Click sees id 0.
            if (mydr.Read())
            {
                id_txt.Value = id.ToString();
                int qiid = 0;
                qiid = Fun.Toint(mydr["qiid"].ToString());
                Qiid = qiid;
                // old_qiid keeps the issue as it was loaded, so Edit_Click can tell whether the
                // user moved the edition to another issue.
                old_qiid.Value = qiid.ToString();
                Date_Qi1.Qi = qiid;
                Pageclass1.Pageid = Fun.Toint(mydr["pageid"].ToString());
                numberid_txt.Text = mydr["numberid"].ToString();
                pagetitle_txt.Text = mydr["pagetitle"].ToString();
                Upmappic1.Map = mydr["pagepic"].ToString();
                Upzoompic1.Map = mydr["zoompic"].ToString();
                pagepdf_page = mydr["pagepdf"].ToString();
                Uponenopostpic1.Picurl = pagepdf_page;

                bool ismany = false;
                if (mydr["ismany"] == null)
                {
                    ismany = false;
                }
                else
                {
                    ismany = System.Convert.ToBoolean(mydr["ismany"]);
                }
                // A true ismany switches the map uploader to "many" mode and ticks the checkbox.
                if (ismany)
                {
                    Upmappic1.Pictype = "many";
                }
                ismany_txt.Checked = ismany;

                isurl = false;
                if (mydr["isurl"] == null)
                {
                    isurl = false;
                }
                else
                {
                    // isurl and pdfurl are held only in the public fields; no control is set from
                    // them here.
                    isurl = System.Convert.ToBoolean(mydr["isurl"]);
                }

                pdfurl = mydr["pdfurl"].ToString();
            }
            mydr.Close();
            mydr.Dispose();	
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            // Checks the haoedit right before anything is read or written.
            Mvc_adminjbbll.Verifi("haoedit");

            int id = 0;
            id = Fun.Toint(id_txt.Value);

            //目地主要的是加入数据库表的锁定，以防止多个管理员同时操作一个表而产生错误
            if (Fun.GetCache("addoredit_edition") != null && Fun.GetCache("addoredit_edition").ToString() == "have use")
            {
                Response.Write("<script>alert('其他后台管理员正在更新资料，已锁定数据库当前表，请重新添加！<br>这种情况出现几率一个月可能只有一次，但还是被你有幸遇上了。');this.location.href='Editionedit.aspx?id=" + id + "';</script>");
            }
            else
            {
                // Marks the table as in use for the duration of this save.
                Fun.SetCache_Minute("addoredit_edition", "have use");
            }

            //版面的期号
            int qiid = 0;
            // qi_sel is posted by the issue selector. A missing or blank value gives 0, and a
            // non-numeric value makes int.Parse throw.
            if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString() != "")
            {
                qiid = int.Parse(Request.Form["qi_sel"].ToString());
            }

            //修改前的期号
            int oldqiid = 0;
            oldqiid = Fun.Toint(old_qiid.Value);
            //检查分类是否选择
            int depth = this.Pageclass1.Depth;

            string tpcode = "";
            int pageid = 0;
            // Reads selpage0 through selpage{Depth}. Every non-blank level overwrites pageid, so
            // pageid ends up as the deepest level chosen: for example, selpage0=3, selpage1=12 and
            // a blank selpage2 give 12.
            for (int i = 0; i <= depth; i++)
            {
                tpcode = "selpage" + i.ToString();
                if (Request.Form[tpcode] != null && Request.Form[tpcode] != "")
                {
                    pageid = int.Parse(Request.Form[tpcode].ToString());
                }
            }
            //检查分类是否选择
            if( pageid == 0) {
                Fun.script("alert('分类不能为空！');this.location.href='Editionedit.aspx?id=" + id  + "';", this.Page, "classcript");
                Fun.SetCache_Minute("addoredit_edition", "");
                Response.End();
            }
            int numberid = 0;
            numberid = Fun.Toint(this.numberid_txt.Text);

            string pagetitle = "";
            pagetitle = this.pagetitle_txt.Text;

            string pagepic = "";
            pagepic = this.Upmappic1.Map;

            string pagepdf = "";
            string multiplepdf = "";
            int urlflag = 0;
            string linkurl = "";

            #region 版面的互动选项1
            int Checkvalue = 0;
            if (Request.Form["forpdf"] != null)
            {
                Checkvalue = Fun.Toint(Request.Form["forpdf"].ToString());
            }
            // forpdf selects the PDF mode: 0 is a merged PDF from the uploader, 1 is separate PDFs
            // from pagepdf_txt2, and 2 is an external link; any other value falls to default and
            // behaves like 0.
            switch (Checkvalue)
            {
                case 0://合并PDF
                    pagepdf = Uponenopostpic1.Picurl;
                    multiplepdf = pagepdf;
                    break;
                case 1://分开浏览pdf
                    if (HttpContext.Current.Request.Form["pagepdf_txt2"].ToString() != "")
                    {
                        multiplepdf = HttpContext.Current.Request.Form["pagepdf_txt2"].ToString();
                    }
                    break;
                case 2://使用外部连接
                    // In link mode both PDF values stay empty and urlflag 1 is saved along with
                    // the posted pdfurl_txt.
                    urlflag = 1;
                    linkurl = HttpContext.Current.Request.Form["pdfurl_txt"].ToString();
                    break;
                default:
                    pagepdf = Uponenopostpic1.Picurl;
                    multiplepdf = pagepdf;
                    break;
            }
            #endregion

             int ismany = 0;
            if (ismany_txt.Checked)
            {
                ismany = 1;
            }

            string zoompic = "";
            zoompic = Upzoompic1.Map;

            string pagepath = "";
            pagepath = E_pageclassbll.Pagepath(pageid);
            
            // Only an edition numbered 1 with a zoom picture path longer than 10 characters
            // updates the issue's thumbnail; for example, numberid 2 skips this step.
            if (zoompic.Length > 10 && numberid == 1)
            {
                //写入首页缩略图
                E_eachqibll.UpdateDownpic(zoompic, qiid);

            }

            // Writes all posted values to edition id; pagepath is resolved from the final pageid
            // just above.
            E_eacheditionbll.Update(qiid, pageid, numberid, pagetitle, pagepic, multiplepdf, 
                "", zoompic, urlflag,
                linkurl, pagepath, ismany,id);

            //如果修改了期号那么相关的信息就要修改
            if (oldqiid != qiid)
            {
                E_newsbll mynew = new E_newsbll();
                mynew.Update_Qi(id, qiid, oldqiid);
            }

            # region 这里更新版面的新闻的上一条,下一条链接地址
            string prenumid = "";
            string nextnumid = "";

  // qiid is an int, so only digits are joined into this query.
  string strsql = "select a.id,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=" + qiid + " ";
            
            SqlDataReader thereader = DB.DataReader(strsql, null);
            int thenid = 0;
            string issuedate = "";
            // This is the same relinking pass as in the delete branch, run for every edition of
            // the saved issue.
            while (thereader.Read())
            {
                //新闻的上一条,下一条链接地址
                prenumid = "";
                nextnumid = "";
                thenid = Fun.Toint(thereader[0].ToString());
               
                issuedate = thereader[1].ToString();

                E_eacheditionbll.EditionNext(qiid, thenid, issuedate, ref prenumid, ref nextnumid);
                // 新闻的上一条,下一条链接地址
                if (prenumid == "") { prenumid = "no"; }
                if (nextnumid == "") { nextnumid = "no"; }
                E_eacheditionbll.Update_Edition_Href(thenid, prenumid, nextnumid);
            }
            thereader.Close();
            thereader.Dispose();
            #endregion
            
            string fromurl = "";
            fromurl = fromrefer.Value;
            // An empty hidden field falls back to the list page.
            if (fromurl == "")
            {
                fromurl = "Editionmanage.aspx";
            }
            Response.Write("<script>alert('版面修改成功！');window.location.href='" + HttpUtility.JavaScriptStringEncode(fromurl) + "';</script>");
            // The in-use flag is cleared after the success script is written.
            Fun.SetCache_Minute("addoredit_edition", "");
        }

        //得到根目录/ 前一部分信息
        protected string Webd()
        {
            return Fun.Webdirectory;
        }
        /// <summary>
        /// Built once when the page object is created, from Fun.Webdirectory.
        /// </summary>
        public string Upfile = Fun.Webdirectory + "editors/uploadinc/Upzoompic.aspx";
    }
}
