/*
 * Builds the public reading pages of a digital newspaper: an issue's front page, a single page
 * with its image map, one article, an issue's page navigation, and a column listing. Every action
 * except Catalog first asks VersionLimit.TrialFinish for a blocking message and stops there if one
 * comes back. Then it locates the issue from the year, month and day route values, or from the
 * article or page. Each action fills ViewData with prev/next issue links, a breadcrumb, a top
 * menu, a footer, friend links and a date banner. It prefixes the Title, Keywords and Description
 * already in ViewData before rendering. Actions read ViewData entries such as E_type, Webd,
 * Sitename and Title without null checks, so these must already be set before the action body
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Mvcmode;
using Mvccom;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;
using Mvcbll;
using MvcViewEngine;
namespace Obvavo.Controllers
{
    /// <summary>
    /// The actions share no fields, so all state passes through ViewData and the ref parameters of
    /// the business-layer calls. ViewData keys are case-insensitive, so reads of "webd" and "Webd"
    /// hit the same entry.
    /// </summary>
    public class MagazineController : ApplicationController
    {
        #region 期首首页

        /// <summary>
        /// 期首首页
        /// </summary>
        /// <returns></returns>
        /// 缓存15分钟
        [OutputCache(Duration = 935, VaryByParam = "none", VaryByCustom = "usercache", Order = 2)]
        public ActionResult Eachqi(string yyyy, string mm, string dd)
        {
            //忽略HTTP头Vary:*
            Response.Cache.SetOmitVaryStar(true);


            // TrialFinish returns text that is shown instead of the page. Any string of five
            // characters or fewer, including an empty one, lets the request continue.
            string kbsq=VersionLimit.TrialFinish();
            if(kbsq.Length>5)
            {
                // The message is written straight to the response. An EmptyResult is returned so
                // no view renders after it.
                Response.Write(kbsq);
                return new EmptyResult();
            }
            //获取站点类型
            int sitetype = Fun.Toint(ViewData["E_type"].ToString());
            // Used below as the base prefix for relative links and scripts. It throws
            // NullReferenceException if the entry was never set.
            string webd = ViewData["Webd"].ToString();

            string issuedate = "";
            //定位报刊刊期
            E_eachqi myqi = Mvcbll.E_eachqibll.getqi(yyyy, mm, dd);
            // getqi resolves the issue from the date parts and is stored for the view before the
            // existence check below.
            ViewData["eachqi"] = myqi;
            issuedate = myqi.Issuedate.ToString();
            ViewData["issuedate"] = issuedate;
            // An Id of 0 means no issue was found. The page is replaced by a message linking to
            // the management directory instead of rendering an empty front page.
            if (myqi.Id == 0)
            {
                // Fun.IsLinux picks the base for the management link: PaperWebUrl when it is 1,
                // Webdirectory otherwise.
                if (Fun.IsLinux == 1)
                {
                    
                Response.Write("数据库没有报刊记录,请进入后台填加报刊……<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                }
                else
                {
                    Response.Write("数据库没有报刊记录,请进入后台填加报刊……<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                }
                return new EmptyResult();
            }
            //读取报刊列表
            List<E_eachqi> myqilist = new List<E_eachqi>();
            // The issue list for the view's issue selector. It is read before the prev/next lookup
            // so both are available to the same view.
            myqilist = E_eachqibll.qilist(50, 1);
            ViewData["allqi"] = myqilist;

            string preqi = "";
            string nextqi = "";
            // QiNext writes both neighbour links through ref. Their empty-string starting values
            // are what the view gets for any link the call leaves unset.
            Mvcbll.E_eachqibll.QiNext(myqi.Id, ref preqi,ref nextqi);
            ViewData["preqihref"] = preqi;
            ViewData["nextqihref"] = nextqi;
            //读取报刊分类
            List<E_qiclass> qi_column = new List<E_qiclass>();
            E_qiclassbll myqiclass = new E_qiclassbll();
            // The classes of the current issue, keyed by myqi.Id.
            qi_column = myqiclass.e_qiclass_list(myqi.Id, 0, 0, 3);
            ViewData["qiclasslist"] = qi_column;

            // The selected skin decides whether the per-page headline block is loaded. For
            // "kailin" ViewData["three_editions"] is never set, so that skin's view must not read
            // it.
            string skinname = ViewEngineExtension.GetSelectSkinName(HttpContext);
            switch (skinname)
            {

                case "kailin":
                    break;
                default:
                    {
                        //每版新闻标题
                        string qiids = Mvcbll.E_eachqibll.threeqiids(myqi.Id, 4);
                        // threeqiids turns the issue id into an id string. Threeedition then fills
                        // this list through ref. Here 4 is passed, whereas Edition passes 3 for
                        // the same block.
                        List<E_eachedition> threeeditions=new List<E_eachedition>();
                        E_eacheditionbll.Threeedition(qiids, ref threeeditions);
                        ViewData["three_editions"] = threeeditions;
                    }
                    break;
           
                    
          }
            

                // Unlike the other actions, which pass 0, the issue's Totalqi is passed here as
                // the second argument when building the issue name.
                string eachqiname = Mvcbll.E_eachqibll.eachqiname(issuedate, myqi.Totalqi, 0);
                //页面标题
                ViewData["Title"] = eachqiname + "_" + ViewData["Title"];
                // Keywords and Description keep their existing values and gain the issue name in
                // front, separated by a comma.
                ViewData["Keywords"] = eachqiname + "," + ViewData["Keywords"];
                ViewData["Description"] = eachqiname + "," + ViewData["Description"];
      
             


            //读取首页菜单
            string ishome = "0";
            string topmenu = "";
            
            // The top menu is only built when Isnews is the string "1". Otherwise the view gets an
            // empty string.
            if (FeiShareLibrary.Fun.Isnews == "1")
            {
                E_classbll myclass = new E_classbll();
                // Con is called with 0, ishome and 0. ishome is always "0" in this controller, and
                // the same string is handed to the view next.
                topmenu = myclass.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;

            //info top
            Datetimeshow datetimeshow = new Datetimeshow();
            // Today's date text, using format 0 of nowstr. The banner below uses the issue date
            // instead.
            ViewData["today"] = datetimeshow.nowstr(0);
            // The banner joins the paper name, a non-breaking space, the issue date in Dateshow
            // format 2 and its weekday. issuedate was produced by ToString, so Totime parses it
            // back to a DateTime.
            ViewData["issuedate_cn"] = FeiShareLibrary.Data.Bkname+" &nbsp;"+Datetimeshow.Dateshow(Fun.Totime(issuedate), 2) + " " + datetimeshow.weekday(Fun.Totime(issuedate));
           

            string footmenu = "";
            // Footer links. The same Con_About(0) call appears in every action.
            footmenu = Mvcbll.Mvc_corp.Con_About(0);
            //友情链接
            E_linkbll link = new E_linkbll();
            List<E_link> linkdt = new List<E_link>();
            // Friend links are passed to the view as a list under "links".
            linkdt = link.linklist(100, 0, 0);
            ViewData["links"] = linkdt;
            ViewData["footmenu"] = footmenu;
            // A fixed credit span with an external link, identical in the first four actions.
            // Catalog's copy differs only in attribute order.
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.paper-maker.example/\" target=\"blank\">paper-maker.example</a></span>";

            // No model is passed. The view reads everything from ViewData.
            return View();
        }
        #endregion
        #region 阅读期首版

        /// <summary>
        /// 阅读版面
        /// </summary>
        /// <param name="pageen">版面编号</param>
        /// <returns></returns>
        [OutputCache(Duration = 370, VaryByParam = "none", VaryByCustom = "usercache", Order = 2)]
        public ActionResult Edition(string yyyy, string mm, string dd, string pageen)
        {
            //忽略HTTP头Vary:*
            Response.Cache.SetOmitVaryStar(true);


            // Same trial gate as Eachqi: a message longer than five characters replaces the page.
            string kbsq = VersionLimit.TrialFinish();
            if (kbsq.Length > 5)
            {
                Response.Write(kbsq);
                return new EmptyResult();
            }

            //获取站点类型
            int sitetype = Fun.Toint(ViewData["E_type"].ToString());
            // Prefix for relative PDF paths, neighbour page links and the injected scripts below.
            string webd = ViewData["Webd"].ToString();



            string issuedate = "";
            //定位报刊刊期
            E_eachqi eachqi = new E_eachqi();
            E_eachedition myedition = new E_eachedition();

            // pageen must hold at least two parts split by '_'. Index 1 is the page label used in
            // the title. For example, "57_A3" gives currentpn "A3", the same id_label form View
            // builds for nowpagelink.
            string[] pageenarr = pageen.Split('_');
            if (pageenarr.Length < 2)
            {
                Response.Write("找不到所在版面!");
                // Response.End ends the request by throwing ThreadAbortException in classic
                // ASP.NET, so the return after it normally does not run.
                Response.End();
                return new EmptyResult();
            }
            // each_edition fills both the issue and the page through ref from the date and the
            // page key.
            E_eacheditionbll.each_edition(yyyy, mm, dd, pageen, ref eachqi, ref myedition);

            // A null issue gets status 404. Clear drops anything already buffered, so only the
            // message is sent.
            if (eachqi == null)
            {
                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("找不到所在刊期!或者刊期未设为前台显示");
                return new EmptyResult();
            }

            string qitotal = eachqi.Totalqi.ToString();
            issuedate = eachqi.Issuedate.ToString();
            ViewData["eachqi"] = eachqi;

            string currentpn = pageenarr[1];
            // A non-null issue with Id 0 gets a plain message, without the 404 status.
            if (eachqi.Id == 0)
            {

                Response.Write("找不到所在刊期!");
                Response.End();
                return new EmptyResult();
            }
            string edittip = "";
            // Site type 0 words the page tip with 版, any other value with 面. For example, label
            // "A3" and title "要闻" give "第A3版：要闻".
            if (Mvcbll.E_settingbll.Sitesetting.E_type == 0)
            {
                edittip = "第" + currentpn + "版：" + myedition.Pagetitle;
            }
            else
            {
                edittip = "第" + currentpn + "面：" + myedition.Pagetitle;
            }
            ViewData["issuedate"] = issuedate;

            //读取上下刊期
            string preqi = "";
            string nextqi = "";
            Mvcbll.E_eachqibll.QiNext(eachqi.Id, ref preqi, ref nextqi);
            ViewData["preqihref"] = preqi;
            ViewData["nextqihref"] = nextqi;

            StringBuilder sta = new StringBuilder();
            // The issue name here uses 0 rather than Totalqi, so it can differ from the front
            // page's name.
            string eachqiname = Mvcbll.E_eachqibll.eachqiname(issuedate, 0, 0);
            // Breadcrumb HTML: a site-name link to the web root, a separator, a link to the issue
            // front page, and a trailing separator.
            sta.Append("<a href=\"");
            sta.Append(ViewData["webd"].ToString());
            sta.Append("\" >");
            sta.Append(ViewData["Sitename"].ToString());
            sta.Append("</a>");
            sta.Append("<span>&gt;</span><a href=\"" + Mvcbll.Linkeachqi.eachqi(issuedate, 0) + "\">" + eachqiname + "</a><span>&gt;</span>");
            ViewData["path"] = sta.ToString();
            //在线阅报头部别报
            string pagepic = "";
            //在线阅报
            myedition.Pagemap = Mvcbll.E_eacheditionbll.Pagemap(myedition, myedition.Id, ref pagepic);

            myedition.Pagepic = pagepic;

            if (!myedition.Pagepdf.ToLower().Contains("http://") && !myedition.Pagepdf.ToLower().Contains("https://"))
            {
                if (Fun.IsMobileWeb == "1")
                {
                    myedition.Pagepdf = Fun.PaperWebUrl + myedition.Pagepdf;
                }
                else
                {
                    myedition.Pagepdf = webd + myedition.Pagepdf;
                }
            }

            //取得上下版
            string prelink = myedition.Prelink;
            string nextlink = myedition.Nextlink;
            // Neighbour pages are only looked up when the page has no stored Prelink. In that case
            // EditionNext may also replace a stored Nextlink.
            if (prelink == "")
            {
                //查找期刊的前一期ID
                Mvcbll.E_eacheditionbll.EditionNext(eachqi.Id, myedition.Id, issuedate, ref prelink, ref nextlink);
                // "no" marks a missing neighbour and is kept as is so the view can test for it.
                // Real links get webd in front.
                if (prelink != "no")
                {
                    prelink = webd + prelink;
                }
                if (nextlink != "no")
                {
                    nextlink = webd + nextlink;
                }
            }
            // Writes the final neighbour links back whether or not they were looked up.
            myedition.Prelink = prelink;
            myedition.Nextlink = nextlink;

            // Article list for this page, and every page of the issue. Both are keyed by ids and
            // the issue date.
            ViewData["newslist"] = Mvcbll.E_newsbll.Contentlist(myedition.Id, issuedate);
            ViewData["editionlist"] = Mvcbll.E_eacheditionbll.Editionlist(eachqi.Id, issuedate);

            //每版新闻标题
            string qiids = Mvcbll.E_eachqibll.threeqiids(eachqi.Id, 3);
            List<E_eachedition> threeeditions = new List<E_eachedition>();
            E_eacheditionbll.Threeedition(qiids, ref threeeditions);
            ViewData["three_editions"] = threeeditions;

            //读取首页菜单
            string ishome = "0";
            string topmenu="";
            // Same optional top menu as the front page, controlled by Isnews.
            if (Fun.Isnews == "1")
            {
                E_classbll myclass = new E_classbll();
 topmenu = myclass.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;

            //info top
            Datetimeshow datetimeshow = new Datetimeshow();
            // Today's date and the issue banner, built exactly as in Eachqi.
            ViewData["today"] = datetimeshow.nowstr(0);
            ViewData["issuedate_cn"] = FeiShareLibrary.Data.Bkname + " &nbsp;"+Datetimeshow.Dateshow(Fun.Totime(issuedate), 2) + " " + datetimeshow.weekday(Fun.Totime(issuedate));

            string footmenu = "";
            // Footer, friend links and credit, repeated from Eachqi.
            footmenu = Mvcbll.Mvc_corp.Con_About(0);
            //友情链接
            E_linkbll link = new E_linkbll();
            List<E_link> linkdt = new List<E_link>();
            linkdt = link.linklist(100, 0, 0);
            ViewData["links"] = linkdt;
            ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.paper-maker.example/\" target=\"blank\">paper-maker.example</a></span>";

            // Script URL for the credit block served from this site's jquery route.
            string _webd = webd + "jquery/powerby";
            ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + _webd + "\"></script>";
            // Product type 0 appends the credit script to the image-map HTML. Any other type
            // appends the readtitle script instead. Either way the script travels inside Pagemap,
            // so the view renders it with the map.
            if (FeiShareLibrary.Data.ProductType == 0)
            {
                myedition.Pagemap = myedition.Pagemap.ToString() + ViewData["copyright"].ToString();
            }
            else
            {
                string _webmap = "<script type=\"text/javascript\" src=\"" + webd + "jquery/readtitle\"></script>";
                myedition.Pagemap = myedition.Pagemap.ToString() + _webmap;
            }
           



            // Stored after Pagemap, Pagepic, Pagepdf and the neighbour links are final, so the
            // view sees the finished values.
            ViewData["edition"] = myedition;

            //页面标题
            ViewData["Title"] = eachqiname + edittip + "_" + ViewData["Title"];
            // Page title, keywords and description all lead with the page's own title.
            ViewData["Keywords"] = myedition.Pagetitle + "," + ViewData["Keywords"];
            ViewData["Description"] = myedition.Pagetitle + "," + ViewData["Description"];
            return View();
        }
        #endregion
        #region 阅读报刊文章
        /// <summary>
        /// 阅读报刊文章
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [OutputCache(Duration = 136, VaryByParam = "none", VaryByCustom = "usercache", Order = 2)]
        public ActionResult View(string yyyy, string mm, string dd, int id, string page)
        {
            //忽略HTTP头Vary:*
            Response.Cache.SetOmitVaryStar(true);

            // Same trial gate as the other reading actions.
            string kbsq = VersionLimit.TrialFinish();
            if (kbsq.Length > 5)
            {
                Response.Write(kbsq);
                return new EmptyResult();
            }
            //获取分页编号
            string mypage = "1";
            // The page value defaults to "1" when it is missing or empty. Otherwise it is passed
            // to the view unparsed, so a non-numeric value reaches the view unchanged.
            string curpage = "1";
            if (page != null)
            { curpage = page; }
            if (curpage == "") { curpage = "1"; }
            mypage = curpage;
            ViewData["CurPage"] = mypage;

            //获取站点类型
            int sitetype = Fun.Toint(ViewData["E_type"].ToString());
            // Base for the relative PDF path and the injected script URLs.
            string webd = ViewData["Webd"].ToString();


            // Article model filled from the query below and later completed with neighbour links.
            E_news bkinfo = new E_news();


            // Stays "0" if the article is not found, but that path returns before it is used.
            string editionids = "0";
            int classid = 0;
            int infoid = 0;
            string newstitle = "";
            string _keywords = "";
            //根据期id获取报刊期id
            //              0        1           2           3       4           5     6           7        8           9        10       11       12        13     14          15      16      17      18        19      20     21      22
            string sql1 = "select a.classid,a.qiid,b.jiantitle,b.title,b.subtitle,b.[content],b.froms,b.fromsurl,b.author,b.reporter,b.editer,b.auditor,b.keywords,b.hits,b.referurl,b.isrefer,b.prelink,b.nextlink,b.tvurl,b.goods,b.edittime,b.id from e_news a left join  mvc_info b on a.infoid=b.id and b.isshow=1  where a.id=@id ";
            // The article id is bound as an int parameter, never concatenated into the SQL.
            SqlParameter[] param1 = { new SqlParameter("@id",SqlDbType.Int)};
            param1[0].Value=id;
            // The query left-joins the article body only where it is marked shown. An e_news row
            // with no shown body still returns one row, and its body columns read as empty
            // strings, since DBNull.ToString() is empty.
            SqlDataReader dr = DB.DataReader(sql1, param1);
            // Only the first row is read. Columns 0 to 13 are read by position, following the
            // index comment on the SQL, and the rest by name.
            if (dr.Read())
            {
                //bkinfo
                classid = Fun.Toint(dr[0].ToString());
                // Id is the e_news id from the route. infoid below holds the body's own id, which
                // is a different key.
                bkinfo.Id = id;
                bkinfo.Classname = E_classbll.Classlink(classid);
                bkinfo.Qiid = Fun.Toint(dr[1].ToString());
                Mvcbll.E_newsbanbll myeditionbll=new E_newsbanbll();
                // A separate lookup gives the article's page ids as a comma-separated string,
                // which is split further down.
                editionids = myeditionbll.Editionids(id);

              


                bkinfo.Editionids = editionids;
                bkinfo.Jiantitle = dr[2].ToString();
                newstitle = dr[3].ToString();
                bkinfo.Title = newstitle;
                bkinfo.SubTitle = dr[4].ToString(); bkinfo.Content = dr[5].ToString();
                // Positions 6 and 7 (froms and fromsurl) are selected but never copied.
                bkinfo.Author = dr[8].ToString(); bkinfo.Reporter = dr[9].ToString(); bkinfo.Editer = dr[10].ToString(); bkinfo.Auditor = dr[11].ToString();
                _keywords = dr[12].ToString(); bkinfo.Keywords = _keywords; bkinfo.Hits = Fun.Toint(dr[13].ToString());
                bkinfo.Prelink = dr["prelink"].ToString();
                bkinfo.Nextlink = dr["nextlink"].ToString();
                string strtv = dr["tvurl"].ToString();
                // A video path longer than three characters is treated as relative and prefixed
                // with Webdirectory. Shorter values, including empty, are kept unchanged.
                if (strtv.Length > 3)
                {
                    bkinfo.Tvurl = FeiShareLibrary.Fun.Webdirectory + strtv;
                }
                else
                {
                    bkinfo.Tvurl = strtv;
                }
                // Goods and Edittime go through Fun helpers, so an empty column yields whatever
                // those helpers return for empty text.
                bkinfo.Goods = Fun.Toint(dr["goods"].ToString());
                bkinfo.Edittime = Fun.Totime(dr["edittime"].ToString());
                // The body id, used later in the hit-counter URL.
                infoid = Fun.Toint(dr["id"].ToString());



            }
            else
            {
                // The reader is closed before the not-found message is written and the action
                // returns.
                dr.Close();
                Response.Write("没有找到新闻记录！");
                return new EmptyResult();
            }
            // Close and Dispose on the found path. Both paths release the reader before any
            // further database calls.
            dr.Close();
            dr.Dispose();
            //editionid 暂时只能做一个版号
            int iedition = 0;
            // Only one page is used. For example, "12,15" gives 12, and a single "12" gives 12 as
            // well.
            string[] editionids_arr = editionids.Split(',');
            string _iedition = "";
            if (editionids_arr.Length > 1)
            {
                _iedition = editionids_arr[0];
            }
            else
            {
                _iedition = editionids;
            }
            // An empty id string leaves iedition at 0 instead of passing "" to Toint.
            if (_iedition.Length > 0)
            {
                iedition = Fun.Toint(_iedition);
            }
            // The route id, kept for the view.
            ViewData["newsid"] = id;
            string preqi = "";
            string nextqi = "";
            // Neighbour issues are found from the issue the article belongs to, not from the date
            // route values.
            Mvcbll.E_eachqibll.QiNext(bkinfo.Qiid, ref preqi, ref nextqi);
            ViewData["preqihref"] = preqi;
            ViewData["nextqihref"] = nextqi;

                //获取报刊期标题
                int qitotal = 0;
                E_eachqi eachqi = new E_eachqi();
                E_eachedition edition = new E_eachedition();
                // view_edition fills the issue and the chosen page through ref from the article's
                // issue id and first page id.
                Mvcbll.E_eacheditionbll.view_edition(bkinfo.Qiid, iedition, ref eachqi,ref edition);

                string issuedate = eachqi.Issuedate.ToString();
                ViewData["eachqi"] = eachqi;
                qitotal = eachqi.Totalqi;

                // The page's Pagename is the label in the title tip and in the back-to-page link.
                string edittag = edition.Pagename;
                string edittip = "";
                // Same 版 or 面 wording rule as Edition, using the page label instead of a route
                // part.
                if (Mvcbll.E_settingbll.Sitesetting.E_type == 0)
                {
                    edittip = "第" + edittag + "版：" + edition.Pagetitle;
                }
                else
                {
                    edittip = "第" + edittag + "面：" + edition.Pagetitle;
                }
                ViewData["issuedate"] = issuedate;



                // Two zeros are prefixed to the issue total before Fun.right with 2 is applied.
                // The result is also shown in the blue skin's issueday text.
                string numberid = "00" + qitotal;
                ViewData["numberid"] = Fun.right(numberid, 2);

                //阅读文章中的"回首版块"连接
                string nowpagelink = Mvcbll.Linkeachedition.eachedition_d(issuedate, edition.Id + "_" + edittag, 0);
                ViewData["nowpagelink"] = nowpagelink;

                StringBuilder sta = new StringBuilder();
                string eachqiname = Mvcbll.E_eachqibll.eachqiname(issuedate, 0, 0);
                sta.Append("<a href=\"");
                // Breadcrumb built the same way as in Edition: site link, issue link, trailing
                // separator.
                sta.Append(ViewData["webd"].ToString());
                sta.Append("\" >");
                sta.Append(ViewData["Sitename"].ToString());
                sta.Append("</a>");
                sta.Append("<span>&gt;</span><a href=\"" + Mvcbll.Linkeachqi.eachqi(issuedate, 0) + "\">" + eachqiname + "</a><span>&gt;</span>");
                ViewData["path"] = sta.ToString();
                //在线阅报
                ViewData["fromurl"] = Request.UrlReferrer;
                //版面导航
                string pagepic = "";
                // Image map and picture for the article's page, keyed by iedition rather than
                // edition.Id.
                edition.Pagemap = Mvcbll.E_eacheditionbll.Pagemap(edition, iedition, ref pagepic);
                edition.Pagepic = pagepic;
                // Same absolute-or-prefix rule for the PDF path as in Edition.
                if (!edition.Pagepdf.ToLower().Contains("http://") && !edition.Pagepdf.ToLower().Contains("https://"))
                {
                    if (Fun.IsMobileWeb == "1")
                    {
                        edition.Pagepdf = Fun.PaperWebUrl + edition.Pagepdf;
                    }
                    else
                    {
                        edition.Pagepdf = webd + edition.Pagepdf;
                    }
                }
                //版权模块
                string copyright = webd + "jquery/powerby";
                ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + copyright + "\"></script>";
                if (FeiShareLibrary.Data.ProductType == 0)
                {
                    edition.Pagemap = edition.Pagemap.ToString() + ViewData["copyright"].ToString();
                }
                else
                {

                    string _webmap = "<script type=\"text/javascript\" src=\"" + webd + "jquery/readtitle\"></script>";
                    edition.Pagemap = edition.Pagemap.ToString() + _webmap;

                }
                 //updatehits
                string updatehits = webd + "jquery/Updatehits?infoid=" + infoid;
                ViewData["updatehits"] = "<script type=\"text/javascript\" src=\"" + updatehits + "\"></script>";

                string prelink = edition.Prelink;
                string nextlink = edition.Nextlink;
                // Neighbour pages are looked up only when the page has no stored Prelink. Here the
                // returned links are stored as returned, without the webd prefix or "no" check
                // used in Edition.
                if (prelink == "")
                {
                    Mvcbll.E_eacheditionbll.EditionNext(eachqi.Id, iedition, issuedate, ref prelink, ref nextlink);
                }
                edition.Prelink = prelink;
                edition.Nextlink = nextlink;

                string prenewslink = bkinfo.Prelink;
                string nextnewslink = bkinfo.Nextlink;
                //如果文章没有设置上一篇下一篇，新页面而生成
                string pretitle = "";
                string nexttitle = "";
                // EnewsNext_Qi is always called. It receives the article's stored links through
                // ref and also returns the neighbour titles, all written back to the model.
                Mvcbll.E_newsbll.EnewsNext_Qi(eachqi.Id, id, issuedate, ref prenewslink, ref nextnewslink, ref pretitle, ref nexttitle);
                bkinfo.Prelink = prenewslink;
                bkinfo.Nextlink = nextnewslink;
                bkinfo.Pretitle = pretitle;
                bkinfo.Nexttitle = nexttitle;

           
            //读取板块菜单
            string ishome = "0";
            string topmenu = "";
            // Top menu built the same way as in the other actions.
            if (Fun.Isnews == "1")
            {
                E_classbll myclass = new E_classbll();
                topmenu = myclass.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;


            //info top
            Datetimeshow datetimeshow = new Datetimeshow();
            // Today's date and the issue banner, as in Eachqi.
            ViewData["today"] = datetimeshow.nowstr(0);
            ViewData["issuedate_cn"] = FeiShareLibrary.Data.Bkname + " &nbsp;"+Datetimeshow.Dateshow(Fun.Totime(issuedate), 2) + " " + datetimeshow.weekday(Fun.Totime(issuedate));

            string footmenu = "";
            // Footer, friend links and credit, repeated from the other actions.
            footmenu = Mvcbll.Mvc_corp.Con_About(0);
            //友情链接
            E_linkbll link = new E_linkbll();
            List<E_link> linkdt = new List<E_link>();
            linkdt = link.linklist(100, 0, 0);
            ViewData["links"] = linkdt;
            ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.paper-maker.example/\" target=\"blank\">paper-maker.example</a></span>";
            // The issue-day text depends on the skin. "blue" gets the paper name, the date in
            // format 2 and numberid followed by 面. Every other skin gets nowstr's date and
            // weekday.
            string skinname = ViewEngineExtension.GetSelectSkinName(HttpContext);
            switch (skinname)
            {
                case "default":
                    ViewData["issueday"] = nowstr(Fun.Totime(issuedate));
                    break;
                case "xyweek":
                    ViewData["issueday"] = nowstr(Fun.Totime(issuedate));
                    break;
                case "blue":
                    // numberid was set earlier in this action, so this ToString call has a value
                    // to read.
                    ViewData["issueday"] = "《" + FeiShareLibrary.Data.Bkname + "》（" + Datetimeshow.Dateshow(Fun.Totime(issuedate), 2) + "&nbsp; " + ViewData["numberid"].ToString() + " 面）";
                    break;
                default:
                    ViewData["issueday"] = nowstr(Fun.Totime(issuedate));
                    break;
            }
            // Title is article title, a space, issue name and page tip, then the existing title.
            ViewData["Title"] = newstitle + " " + eachqiname + edittip + "_" + ViewData["Title"];

            ViewData["edition"] = edition;
            // Stored article keywords replace the site keywords. Without them, the article title
            // is put in front of the existing values instead.
            if (_keywords != "")
            {
                ViewData["Keywords"] = _keywords;
                ViewData["Description"] = _keywords + "," + ViewData["Description"];
            }
            else
            {
                ViewData["Keywords"] = newstitle + "," + ViewData["Keywords"];
                ViewData["Description"] = newstitle + "," + ViewData["Description"];

            }

            // This action takes five parameters, so View(bkinfo) resolves to the inherited
            // Controller.View(object) and renders with the article as the model.
            return View(bkinfo);
        }
        #endregion
        #region 阅读版面导航
        /// <summary>
        /// 阅读版面导航
        /// </summary>
        /// <returns></returns>
        //显示当前报刊期全部版面
        [OutputCache(Duration = 680, VaryByParam = "none", VaryByCustom = "skincache")]
        public ActionResult Menu(string yyyy, string mm, string dd)
        {
            //忽略HTTP头Vary:*
            Response.Cache.SetOmitVaryStar(true);


            // Same trial gate as the other reading actions.
            string kbsq = VersionLimit.TrialFinish();
            if (kbsq.Length > 5)
            {
                Response.Write(kbsq);
                return new EmptyResult();
            }
            //获取站点类型

            int sitetype = Fun.Toint(ViewData["E_type"].ToString());
            // Base for relative PDF paths below.
            string webd = ViewData["Webd"].ToString();

            string issuedate = "";
            //定位报刊刊期
            E_eachqi myqi = new E_eachqi();
            E_eachedition myedition = new E_eachedition();
            // qi_edition fills the issue and one of its pages through ref from the date parts.
            // That page supplies the image map shown beside the navigation.
            Mvcbll.E_eacheditionbll.qi_edition(yyyy, mm, dd, ref myqi, ref myedition);
            string pagetotal = myqi.Totalqi.ToString();

            issuedate = myqi.Issuedate.ToString();
            ViewData["eachqi"] = myqi;
            //定位前一天
            string preqi = "";
            string nextqi = "";
            // Neighbour issues for the previous and next day links.
            Mvcbll.E_eachqibll.QiNext(myqi.Id, ref preqi, ref nextqi);
            ViewData["preqihref"] = preqi;
            ViewData["nextqihref"] = nextqi;

            string eachqiname = Mvcbll.E_eachqibll.eachqiname(issuedate, 0, 0);
            // The key is spelled "eachqinname" and the view must use the same spelling.
            ViewData["eachqinname"] = eachqiname;
            ViewData["issuedate"] = issuedate;

            StringBuilder sta = new StringBuilder();

            // Same breadcrumb layout as Edition and View.
            sta.Append("<a href=\"");
            sta.Append(ViewData["webd"].ToString());
            sta.Append("\" >");
            sta.Append(ViewData["Sitename"].ToString());
            sta.Append("</a>");
            sta.Append("<span>&gt;</span><a href=\"" + Mvcbll.Linkeachqi.eachqi(issuedate, 0) + "\">" + eachqiname + "</a><span>&gt;</span>");
            ViewData["path"] = sta.ToString();

            //在线阅报
            string pagepic="";
            // Image map and picture for the located page, keyed by its own Id.
            myedition.Pagemap =Mvcbll.E_eacheditionbll.Pagemap(myedition, myedition.Id, ref pagepic);
            myedition.Pagepic = pagepic;
                
            // Same absolute-or-prefix rule for the PDF path as in Edition.
            if (!myedition.Pagepdf.ToLower().Contains("http://") && !myedition.Pagepdf.ToLower().Contains("https://"))
            {
                if (Fun.IsMobileWeb == "1")
                {
                    myedition.Pagepdf = Fun.PaperWebUrl + myedition.Pagepdf;
                }
                else
                {
                    myedition.Pagepdf = webd + myedition.Pagepdf;
                }
            }

            //得到每天每期每版信息
            List<E_eachedition> menulist = new List<E_eachedition>();
            // All pages of the issue. This list is the view's model.
            menulist=Mvcbll.E_eacheditionbll.Geteditions(myqi.Id);

            ViewData["edition"] = myedition;

            //读取首页菜单
            string ishome = "0";
            string topmenu = "";
            // Top menu built the same way as in the other actions.
            if (Fun.Isnews == "1")
            {
                E_classbll myclass = new E_classbll();
                topmenu = myclass.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;

            //info top
            Datetimeshow datetimeshow = new Datetimeshow();
            // Today's date and the issue banner, as in Eachqi.
            ViewData["today"] = datetimeshow.nowstr(0);
            ViewData["issuedate_cn"] = FeiShareLibrary.Data.Bkname + " &nbsp;"+Datetimeshow.Dateshow(Fun.Totime(issuedate), 2) + " " + datetimeshow.weekday(Fun.Totime(issuedate));

            string footmenu = "";
            // Footer, friend links and credit, repeated from the other actions.
            footmenu = Mvcbll.Mvc_corp.Con_About(0);
            //友情链接
            E_linkbll link = new E_linkbll();
            List<E_link> linkdt = new List<E_link>();
            linkdt = link.linklist(100, 0, 0);
            ViewData["links"] = linkdt;
            ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.paper-maker.example/\" target=\"blank\">paper-maker.example</a></span>";
            // Title, keywords and description lead with the issue name followed by 页面导航.
            ViewData["Title"] = eachqiname + "页面导航" + "_" + ViewData["Title"];
            ViewData["Keywords"] = eachqiname + "页面导航," + ViewData["Keywords"];
            ViewData["Description"] = eachqiname + "页面导航," + ViewData["Description"];
            // Renders with the page list as the model. The located page is passed separately in
            // ViewData["edition"].
            return View(menulist);
        }
        #endregion
        #region 阅读报刊栏目
        /// <summary>
        /// 阅读报刊栏目
        /// </summary>
        /// <param name="classen">栏目英文名称</param>
        /// <param name="id">栏目编号</param>
        /// <returns></returns>
        [OutputCache(Duration = 580, VaryByParam = "pg;tl;sort", VaryByCustom = "skincache")]
        public ActionResult Catalog(string classen, int id)//栏目总览
        {
            //忽略HTTP头Vary:*
            Response.Cache.SetOmitVaryStar(true);





            // The column id from the route, passed below as the currently selected column.
            int currentcid = id;
            //获取站点类型
            int sitetype = Fun.Toint(ViewData["E_type"].ToString());
            // Read the same way as in the other actions, though this action does not use it
            // afterwards.
            string webd = ViewData["Webd"].ToString();



            Datetimeshow datetimeshow = new Datetimeshow();
            E_classbll myclass = new E_classbll();
            string skinname = ViewEngineExtension.GetSelectSkinName(HttpContext);
            // "blue" gets nowstr(0) and a menu from Con(2, "0", 0). Other skins get nowstr(1). The
            // today value set here is overwritten with nowstr(0) near the end for every skin.
            switch (skinname)
            {
                case "default":
                    ViewData["today"] = datetimeshow.nowstr(1);//截取
                    break;
                case "blue":
                    ViewData["today"] = datetimeshow.nowstr(0);

                    string topmenu = "";
                    if (FeiShareLibrary.Fun.Isnews == "1")
                    {
                        topmenu = myclass.Con(2, "0", 0);
                    }
                    ViewData["topmenu"] = topmenu;
                    break;
                default:
                    ViewData["today"] = datetimeshow.nowstr(1);
                    break;
            }

            string nowclassPath = "";
            string oneclassid = "0";
            E_class eclass = new E_class();
            // Classoutstr returns, through ref, the column path HTML, the id of its top-level
            // column and the column record.
            E_classbll.Classoutstr(id, 0, ref nowclassPath, ref oneclassid, ref eclass);
            ViewData["oneclassid"] = oneclassid;
            ViewData["classname"] = eclass.Classname;
            StringBuilder sta = new StringBuilder();
            // Path is a separator, the column path and another separator. Unlike the other
            // breadcrumbs, it has no site link.
            sta.Append("<span>&gt;</span>");
            sta.Append(nowclassPath);
            sta.Append("<span>&gt;</span>");

            ViewData["path"] = sta.ToString();

            string classlist = "";
            // Side column list, scoped to the top-level column and marking the current one.
            classlist = myclass.Classlist(0, Fun.Toint(oneclassid), currentcid);
            ViewData["classlist"] = classlist;

            






            //阅读器列表
            string prelink = Mvcbll.Linkclass.list(classen, currentcid);

            // Newspagelist uses the column's Parentpath and the list link base from
            // Linkclass.list. It fills the articles, their total and the pager HTML through ref.
            List<E_news> newslist = new List<E_news>();
            string pagemsg = "";
            int total = 0;
            // The cache varies by the pg, tl and sort query values, so each page or sort of a
            // column is cached separately.
            Mvcbll.E_newsbll.Newspagelist(eclass.Parentpath, 0, prelink, 0, ref newslist, ref total, ref pagemsg);
            ViewData["pagemsg"] = pagemsg;
            ViewData["total"] = total;
            //热榜排序
            string ishome = "0";
            // "default" and "xyweek" build a menu from the top-level column. "xyweek" reuses the
            // topmenu variable declared in the default section, since all sections of one switch
            // share a scope. "blue" keeps the menu set in the first switch, and other skins get
            // none.
            switch (skinname)
            {
                case "default":
                    string topmenu = "";
                    if (FeiShareLibrary.Fun.Isnews == "1")
                    {
                        E_classbll menuclass = new E_classbll();
                        topmenu = menuclass.Con(1, ishome, Fun.Toint(oneclassid));
                    }
                    ViewData["topmenu"] = topmenu;
                    break;
                case "xyweek":
                    topmenu = "";
                    if (FeiShareLibrary.Fun.Isnews == "1")
                    {
                        E_classbll menuclass = new E_classbll();
                        topmenu = menuclass.Con(1, ishome, Fun.Toint(oneclassid));
                    }
                    ViewData["topmenu"] = topmenu;
                    break; 
                case "blue":
                    break;
                default:
                    break;
            }

            //info top
            ViewData["today"] = datetimeshow.nowstr(0);
            string footmenu = "";
            // Footer and credit, as in the other actions. Friend links are not loaded for this
            // page.
            footmenu = Mvcbll.Mvc_corp.Con_About(0);
            ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a href=\"http://www.paper-maker.example/\" title=\"数字报刊解决方案提供商\" target=\"blank\">paper-maker.example</a></span>";

            // Title, keywords and description lead with the column name.
            ViewData["Title"] = eclass.Classname + "_" + ViewData["Title"];
            ViewData["Keywords"] = eclass.Classname + "," + ViewData["Keywords"];
            ViewData["Description"] = eclass.Classname + "," + ViewData["Description"];

            // The article list is the model. Paging text and total go through ViewData.
            return View(newslist);
        }
        #endregion
        //公用方法
        #region 公用方法
        /// <summary>
        /// 计算期日
        /// </summary>
        /// <param name="qitime">刊期日</param>
        /// <returns>指定日期字符串</returns>
        protected string nowstr(DateTime qitime)
        {

            // Joins the date in Dateshow format 4, a space and the weekday name. Dateshow is
            // static, but weekday needs the Datetimeshow instance.
            StringBuilder s = new StringBuilder();
            Datetimeshow datetimeshow = new Datetimeshow();
            s.Append(Datetimeshow.Dateshow(qitime, 4));
            s.Append(" ");
            s.Append(datetimeshow.weekday(qitime));
            return s.ToString();
        }


        #endregion
    }
}
