/*
 * Handles the admin form that adds one page edition to a qi. Page_Load passes the site root and
 * the configured widths from E_settingbll.Sitesetting to the upload and date controls. On first
 * load it also links the number box to the page-class picker. Add_Click checks the haoadd
 * permission and the usage term, then sets the cache flag addoredit_edition to block parallel
 * adds. It collects the qi, the deepest selected page class, the number, the title and the images
 * from the post, then inserts the row. On success it recomputes the stored neighbour links of
 * every edition in the qi; on failure it deletes the uploaded files and reports a duplicate.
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
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.admin
{
    /// <summary>
    /// 版面添加
    /// </summary>
    public class Editionadd : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected controls.Date_Qi Date_Qi1;
        protected controls.Pageclass Pageclass1;
        protected TextBox numberid_txt;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected CompareValidator comparevalidator2;
        protected TextBox pagetitle_txt;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected CheckBox ismany_txt;
        protected controls.Upmappic Upmappic1;
        protected controls.Upzoompic Upzoompic1;
        protected controls.Uponenopostpic Uponenopostpic1;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        public Admin Master
        {
            get { return (Admin)base.Master; }
        }

        /// <summary>
        /// These initializers run when the page object is built; Page_Load reassigns the same three
        /// values from Sitesetting on every request, postbacks included.
        /// </summary>
        public int pwidth = E_settingbll.Sitesetting.Pwidth;
        public int pheight = E_settingbll.Sitesetting.Pheight;
        public int mwidth = E_settingbll.Sitesetting.Mwidth;

        public int typeid;
        public int Ismobile;

        public string Upfile = Fun.Webdirectory + "editors/uploadinc/Upzoompic.aspx";

        /// <summary>
        /// Control settings are applied on every request, so the upload controls have their root
        /// and widths before Add_Click reads them; only the onclick hook, the heading and the
        /// picker link are limited to the first GET.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            typeid = E_settingbll.Sitesetting.E_type;
            string thisweb = Webd();

            Upmappic1.Webd = thisweb;
            Upmappic1.Pictype = "jpg";
            Upmappic1.Width = E_settingbll.Sitesetting.Pwidth.ToString();

            Uponenopostpic1.Webd = thisweb;
            Uponenopostpic1.Width = "8000";//无限制，只用自动计算token
            Uponenopostpic1.Ispdf = "1";

            Date_Qi1.Isadd = 1;

            Upzoompic1.Webd = thisweb;
            Upzoompic1.Width = E_settingbll.Sitesetting.Mwidth.ToString();

            pwidth = E_settingbll.Sitesetting.Pwidth;
            pheight = E_settingbll.Sitesetting.Pheight;
            mwidth = E_settingbll.Sitesetting.Mwidth;
            Ismobile = E_settingbll.Sitesetting.Ismobile;

            if (!IsPostBack)
            {
                // When the client-side checkform() returns false, the browser cancels the submit,
                // so Add_Click is not raised.
                Add.Attributes.Add("onclick", "return checkform();");
                Literal1.Text = "版面添加";

                Pageclass1.Number_id = numberid_txt.ClientID;//使编号和版面联动
            }
        }

        
        protected void Add_Click(object sender, EventArgs e)
        {
            //权限
            Mvc_adminjbbll.Verifi("haoadd", null);

            //可到期使用限制
            string forFinishtishi = VersionLimit.ForYearFinish();
            // Any text longer than five characters from VersionLimit is written out, and
            // Response.End stops the request before the cache flag below is set.
            if (forFinishtishi.Length>5)
            {
                Response.Write(forFinishtishi);
                Response.End();
            }

            //防止同时添加重复版面
            object sadd = Fun.GetCache("addoredit_edition");
            // A cached value of "have use" means another add or edit holds the flag; this request
            // reports it and ends without changing the flag, leaving it for the holder to clear.
            if (sadd != null && sadd.ToString() == "have use")
            {
                Response.Write("<script>alert('其他后台管理员正在更新资料，已锁定数据库当前表，请重新添加！<br>这种情况出现几率一个月可能只有一次，但还是被你有幸遇上了。');this.location.href='Editionadd.aspx';</script>");
                Response.End();
            }
            else
            {
                Fun.SetCache_Minute("addoredit_edition", "have use");
            }

            //得到期id
            int qiid = 0;
            // A missing or empty qi_sel leaves qiid at 0; a non-numeric value makes int.Parse
            // throw.
            if (Request.Form["qi_sel"] != null)
            {
                if (Request.Form["qi_sel"].ToString() != "")
                {
                    qiid = int.Parse(Request.Form["qi_sel"].ToString());

                }
            }

            int nd = Pageclass1.Depth;

            //得到所选择的最终版面
            string myselectname = "";
            int selpageid = 0;

            // The picker posts one select per level, selpage0 up to selpageN, where N is
            // Pageclass1.Depth. A later non-empty level overwrites an earlier one, so the deepest
            // chosen class wins. Example: Depth 2, selpage0=3, selpage1=7, selpage2 empty gives
            // selpageid 7.
            for (int m = 0; m <= nd; m++)
            {
                myselectname = "selpage" + m.ToString();
                if (Request.Form[myselectname] != null)
                {
                    if (Request.Form[myselectname] != "")
                    {
                        selpageid = int.Parse(Request.Form[myselectname].ToString());
                    }
                }
            }

            //输出，如果为空则提示未选择版面
            if (selpageid == 0)
            {
                // The flag is cleared here because Response.End stops the request, and the release
                // at the end of this method would never run.
                Fun.script("alert('版面不能为空！');this.location.href='Editionadd.aspx';", this.Page, "classcript");
                Fun.SetCache_Minute("addoredit_edition", "");//放开权限
                Response.End();
            }

            //获得编号值
            int numberid = 0;
            numberid = Fun.Toint(numberid_txt.Text);

            //获得标题值
            string pagetitle = "";
            pagetitle = pagetitle_txt.Text;

            //获得最终版面大图
            string pagepic = "";
            pagepic = Upmappic1.Map;

            //设置是否可以多选突出显示，只有在第二种类型的时候该选项才可用
            int ismany = 0;

            if (ismany_txt.Checked == true)
                ismany = 1;

            //判断是否从pdf文件得到
            //二选一，只能使用一种  默认图片
            //本地生成的pagepdf里含有图片网址

            string pagepdf = "";
            string pagepdf2 = "";

            //判断是否存在pdf
            int forpdf = 0;
            int Ispdffirst = 0;//pdf优先标志
            string myurl = "";

            if (Request.Form["forpdf"] != null)
            {
                forpdf = Fun.Toint(Request.Form["forpdf"].ToString());
            }
            // forpdf picks the page source. 0 and any unknown value copy the uploaded picture URL
            // into both pagepdf and pagepdf2. 1 fills only pagepdf2 from pagepdf_txt2. 2 sets the
            // PDF-first flag and takes pdfurl_txt as myurl. pagepdf is filled only in the first
            // case, so only then can the failure branch delete that file.
            switch (forpdf)
            {
                case 0://默认图片
                    pagepdf = Uponenopostpic1.Picurl;
                    pagepdf2 = pagepdf;
                    break;
                case 1:
                    if (Request.Form["pagepdf_txt2"].ToString() != "")
                    {
                        pagepdf2 = Request.Form["pagepdf_txt2"].ToString();
                    }
                    break;
                case 2://在线pdf路径
                    Ispdffirst = 1;
                    myurl = Request.Form["pdfurl_txt"].ToString();
                    break;
                default:
                    pagepdf = Uponenopostpic1.Picurl;
                    pagepdf2 = pagepdf;
                    break;
            }
            string pdfbig = "";
            //获取缩略版大图url
            string pagemap = "";



            pagemap = Upzoompic1.Map;

            // The class path is stored with the new row. When a thumbnail URL longer than 10
            // characters was uploaded and the number is 1, E_eachqibll.UpdateDownpic first applies
            // it to the whole qi. Insert returning 1 counts as success; any other value takes the
            // failure branch.
            string mypagepath = E_pageclassbll.Pagepath(selpageid);

            //数据操作
            if (pagemap.Length > 10 && numberid == 1)
            {
                //则更新本期所有版面缩略图
                E_eachqibll.UpdateDownpic(pagemap, qiid);
            }

            //返回添加版面的结果
            int result = E_eacheditionbll.Insert(qiid, selpageid, numberid, pagetitle, pagepic, pagepdf2,
                pdfbig, pagemap, Ispdffirst, myurl, mypagepath, ismany);

            // A new edition changes its neighbours' links. So every edition of the qi is read with
            // its issuedate through the left join, its links are recomputed by EditionNext, and
            // they are saved by Update_Edition_Href.
            if (result == 1)
            {
                string eaurl = "";
                string eaurl2 = "";

                //查找本期所有的版面，修改里面所有版面上下文，2014/9/22
                SqlParameter[] parameterss = {
					new SqlParameter("@qiid", SqlDbType.Int,0)};
                parameterss[0].Value = qiid;

                string sqls = "select a.id,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=@qiid ";

                SqlDataReader Sdr = DB.DataReader(sqls, parameterss);
                int a_id = 0;
                string a_date = "";

                while (Sdr.Read())
                {
                    eaurl = "";
                    eaurl2 = "";

                    a_id = Fun.Toint(Sdr[0].ToString());
                    a_date = Sdr[1].ToString();

                    E_eacheditionbll.EditionNext(qiid, a_id, a_date, ref eaurl, ref eaurl2);

                    // EditionNext fills the two ref strings; an empty result is stored as "no"
                    // instead of an empty string.
                    if (eaurl == "")
                    {
                        eaurl = "no";
                    }
                    if (eaurl2 == "")
                    {
                        eaurl2 = "no";
                    }

                    E_eacheditionbll.Update_Edition_Href(a_id, eaurl, eaurl2);
                }

                // Closed only after every edition of the qi has been updated.
                Sdr.Close(); Sdr.Dispose();


                //返回成功
                Response.Write("<script>alert('版面添加成功！');this.location.href='Editionadd.aspx';</script>");
            }
            else
            {
                //在删除上传图片前先查询类名用于提示
                string merror = E_pageclassbll.Classn(selpageid, ismany);

                //插入失败则判断是否需要删除图片，一切新空间申请的地方都有善后，比如图片，保持服务器空间的整洁。
                if (pagepic != "")
                {
                    // Stored paths are relative to the site root, so each is prefixed with
                    // Fun.Webdirectory and mapped to a disk path before the existence check and
                    // delete.
                    pagepic = Fun.Webdirectory + pagepic;
                    pagepic = System.Web.HttpContext.Current.Server.MapPath(pagepic);
                    if (System.IO.File.Exists(pagepic))
                    {
                        System.IO.File.Delete(pagepic);
                    }
                }
                // The thumbnail file is deleted only when its path contains "mobile".
                if (pagemap != "" && pagemap.Contains("mobile"))
                {
                    pagemap = Fun.Webdirectory + pagemap;
                    pagemap = System.Web.HttpContext.Current.Server.MapPath(pagemap);
                    if (System.IO.File.Exists(pagemap))
                    {
                        System.IO.File.Delete(pagemap);
                    }
                }

                // pagepdf is non-empty only in the default-picture mode, so paths or URLs posted
                // in the PDF modes are not deleted.
                if (pagepdf != "")
                {
                    pagepdf = Fun.Webdirectory + pagepdf;
                    pagepdf = System.Web.HttpContext.Current.Server.MapPath(pagepdf);
                    if (System.IO.File.Exists(pagepdf))
                    {
                        System.IO.File.Delete(pagepdf);
                    }
                }

                //失败则刷新    
                Response.Write("<script>alert('本期下" + merror + "版面已添加，请不要重复添加！');this.location.href='Editionadd.aspx';</script>");
            }
            // Reached after both success and failure, this clears the flag so the next add is not
            // refused.
            Fun.SetCache_Minute("addoredit_edition", "");//放开权限
        }

        /// <summary>
        /// 返回网站根目录
        /// </summary>
        /// <returns></returns>
        protected string Webd()
        {
            return Fun.Webdirectory;
        }

    }
}
