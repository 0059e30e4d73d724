/*
 * Copies data from an older newspaper schema, read through DBIP, into the current tables in one
 * long request. Each old big-class row whose name is a date becomes an issue with year and month
 * records. Each small class under it becomes an edition page with a rewritten image map, and each
 * news row under that becomes an article plus an E_news record. New ids are read through the Topid
 * members right after each insert and passed down to the next level, so the inserts must keep this
 * nesting order. After every article, the edition's previous and next links are recomputed and the
 * map area that pointed at the old news id is redirected to the new article URL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using System.Text.RegularExpressions;
using Mvcbll;
using Mvccom;

namespace Obvavo.admin
{
    public partial class Update_Olddata : System.Web.UI.Page 
    {
        /// <summary>
        /// Admincheck runs first. The flushed text reaches the browser before the loops start, and
        /// the long session timeout, counted in minutes, keeps the session alive while they run.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin tlogin = new Checklogin();
            tlogin.Admincheck();
            Response.Write("正在更新……");
            Response.Flush();
            Session.Timeout = 99999;

            #region   年月期旧数据
            string sql = "select bigclassid,bigclassname from  DorvaVex_BigClass ";
            int timeout = 9999;
            SqlDataReader dr = DBIP.DataReader(sql, null, timeout);
            string oldyuefen = "";
            int bigclassid=0;
            int aa = 0;
            while( dr.Read())
            {
                aa++;
                bigclassid = Fun.Toint(dr["bigclassid"].ToString()); //版面的大类  DorvaVex_bigclass
                // Rows with bigclassid 835 or lower are skipped. For later rows, bigclassname must
                // parse as a date or Convert.ToDateTime throws.
                if (bigclassid > 835)
                {
                      
                    oldyuefen =dr["bigclassname"].ToString();
                    DateTime dtime = Convert.ToDateTime(oldyuefen);
                    // The same short date string is passed as both date fields of the new issue.
                    string ShortDate = dtime.ToShortDateString();

                    string Nowdate = dtime.ToShortDateString();

                    int year = dtime.Year;
                    int month = dtime.Month;
                    int day = dtime.Day;
                    int hits = 0;
                    int isding = 1;
                    string qiuser = "";
                    // The issue is inserted with hits 0, isding 1 and the old bigclassid; the
                    // remaining text fields are empty.
                    E_eachqibll.Insert(ShortDate, Nowdate, bigclassid, year, month, day, hits, dtime, isding, qiuser, "", "", 0, "", "", 0, "", "");

                    E_allyearbll yearclass = new E_allyearbll();
                    yearclass.Insert(year);
                    E_allmonthbll monthclass = new E_allmonthbll();
                    monthclass.Insert(year, month);

                    // The new issue id is read after the issue, year and month inserts, and every
                    // edition and article below uses it.
                    int qiid = E_eachqibll.Topid;

                    int smallclassid = 0;
                    string title = "";
                    string banmian="";

                    #region  期内的版序
                    // Small classes are matched by BigClassName text equal to the raw old date
                    // string, not by id.
                    string strsmallclass = "select SmallClassID,SmallClassName,PicFile,pdffile,banmian,rect from  DorvaVex_SmallClass where BigClassName=@bigclassname ";
                    SqlParameter[] smallclassparameters = { new SqlParameter("@bigclassname", oldyuefen) };
                    SqlDataReader drsclass = DBIP.DataReader(strsmallclass, smallclassparameters, timeout);
                    while (drsclass.Read())
                    {
                        smallclassid = Fun.Toint(drsclass["SmallClassID"].ToString());
                        title = drsclass["SmallClassName"].ToString().Trim();
                        banmian = drsclass["banmian"].ToString().Trim();
                        int pagenumber = 0;

                        int numberid = 1;
                        // Titles naming pages one to eight, with or without the 第 prefix, map to 1
                        // through 8, and 中缝 maps to 5; any other title keeps the default of 1.
                        switch (title)
                        {
                            case "第一版":
                                numberid = 1;
                                break;
                            case "第二版":
                                numberid = 2;
                                break;
                            case "第三版":
                                numberid = 3;
                                break;
                            case "第四版":
                                numberid = 4;
                                break;
                            case "第五版":
                                numberid = 5;
                                break;
                            case "第六版":
                                numberid = 6;
                                break;
                            case "第七版":
                                numberid = 7;
                                break;
                            case "第八版":
                                numberid = 8;
                                break;
                            case "一版":
                                numberid = 1;
                                break;
                            case "二版":
                                numberid = 2;
                                break;
                            case "三版":
                                numberid = 3;
                                break;
                            case "四版":
                                numberid = 4;
                                break;
                            case "五版":
                                numberid = 5;
                                break;
                            case "六版":
                                numberid = 6;
                                break;
                            case "七版":
                                numberid = 7;
                                break;
                            case "八版":
                                numberid = 8;
                                break;
                            case "中缝":
                                numberid = 5;
                                break;
                        }

                        pagenumber = numberid;
                        string titlepic = drsclass["PicFile"].ToString();
                        string titlepicnolink = "";
                        if (titlepic != "")
                        {
                            // Drops the first character of a non-empty stored path; for example,
                            // /upload/p1.jpg becomes upload/p1.jpg.
                            titlepic = titlepic.Substring(1, titlepic.Length - 1);
                            titlepicnolink = titlepic;
                        }

                        string pdffileurl = drsclass["pdffile"].ToString();
                        if (pdffileurl != "")
                        {
                            pdffileurl = pdffileurl.Substring(1, pdffileurl.Length-1);
                        }

                        int ismany = 0; //是否多行文本
                        string manylineurl = "";  //多行文本地址
                        string manyzi = "";     //多行文本内容   

                        string pagemap = drsclass["rect"].ToString().Trim();                        
                        string newspageimg = "";

                         // reg2 serves two steps: finding the map image below, and later replacing
                         // every src attribute with the new picture URL.
                         Regex reg2 = new Regex("src=\"(.*?)\"", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                        //----更新地图
                         if (pagemap != "")
                         {
                             Regex reg = new Regex(" name=AutoMap1", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                             // Renames the AutoMap1 map and its useMap reference to usemap, and
                             // gives the image the id editionimg.
                             pagemap = reg.Replace(pagemap, " id=\"usemap\" name=\"usemap\"");
                             Regex reg1 = new Regex(" useMap=#AutoMap1", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                             pagemap = reg1.Replace(pagemap, " usemap=\"#usemap\" id=\"editionimg\"");
                             Regex reg3 = new Regex("target=(.*?) coords=", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                             // Moves each target value into alt and forces target="_self"; for
                             // example, target=12 coords= becomes alt="12" target="_self" coords=.
                             pagemap = reg3.Replace(pagemap, "alt=\"$1\" target=\"_self\" coords=");

                             Match matchimg = reg2.Match(pagemap);
                             string dimg = "";
                             // Only the last src value in the map survives the loop.
                             for (; matchimg.Success; matchimg = matchimg.NextMatch())
                             {
                                 dimg = matchimg.Groups[1].ToString().Trim();
                             }

                             // A leading slash is dropped; otherwise the first six characters go,
                             // so ../../pic/p1.jpg becomes pic/p1.jpg. A value of six characters
                             // or fewer with no leading slash leaves newspageimg empty.
                             if(Fun.left(dimg,1)=="/")
                             {
                                 newspageimg= dimg.Substring(1, dimg.Length-1);
                             }
                             else if (dimg.Length > 6)
                             {
                                 newspageimg= dimg.Substring(6, dimg.Length - 6);
                             }
                             
                             // When PicFile gave a path shorter than three characters, the map
                             // image path becomes the edition picture.
                             if(titlepic.Length <3)
                             {                                 
                                 titlepic = newspageimg;
                             }
                         }

                        string pagepath = E_pageclassbll.Pagepath(numberid);

                        #region  插入版面
                        // numberid is passed as both the number id and the page number.
                        E_eacheditionbll.Insert(qiid, numberid, pagenumber, banmian, titlepic, pdffileurl, manylineurl, manyzi, 0,"", pagepath,ismany);

                        #endregion

                        #region  版面置图片
                        // The new edition id is read right after the insert, and the map URL and
                        // every article below depend on it.
                        int editionid = E_eacheditionbll.Topid;
                        // When PicFile had a path, the URL is still built from the map image path;
                        // otherwise titlepic is used. Either way, ?editionid=<id> is appended, so
                        // pic/p1.jpg for edition 57 becomes the web directory plus
                        // pic/p1.jpg?editionid=57.
                        if (titlepicnolink.Length > 3)
                        {
                            titlepic = Fun.Webdirectory + newspageimg + "?editionid=" + editionid.ToString();
                        }
                        else
                        {
                            titlepic = Fun.Webdirectory + titlepic + "?editionid=" + editionid.ToString();
                        }

                        // Every src attribute in the map is rewritten and prefixed with
                        // id="editionimg". The map is saved now and saved again after each article
                        // changes its links.
                        pagemap = reg2.Replace(pagemap, "id=\"editionimg\" src=\"" + titlepic + "\"");
                        E_eacheditionbll.Update_pagemap(pagemap, editionid);
                        #endregion

                        #region  数据
                        string content = "";
                        int rec=0;
                        string picaddress = "";
                        string strnews = "select id,[title],[content],bigclassname,smallclassname,news_smallclassid,come,[user],infotime,hits from DorvaVex_News where news_SmallClassID=" + smallclassid + " ";
                        SqlDataReader drnews = DBIP.DataReader(strnews, null, timeout);
                        while (drnews.Read())
                        {
                            rec = Fun.Toint(drnews["id"].ToString());
                            title = drnews["title"].ToString();
                            content = drnews["content"].ToString();
                            // Content goes through ClearHTML before storage, and the mobile text
                            // is derived from the cleaned content.
                            content = Fun.ClearHTML(content);
                            string contentshort = Fun.ClearHTML_ForMobile(content);

                            string newsskin = "";
                            string news_cate = "";
                            string news_site = "";
                            int isrecommend = 0;
                            int istop = 0;
                            int ispic = 0;
                            int isruning = 0;
                            string newalink = "";
                            int istoplb = 0;
                            int istopslide = 0;
                            string istopstyle = "";
                            string imageurl = "";
                            string cometxt = drnews["come"].ToString();
                            string pen = "";
                            string author = drnews["user"].ToString();
                            string phone = "";
                            string editor = "";
                            string proofreader = "";
                            string filename = "";
                            string titlefont = "";
                            DateTime posttime = Fun.Totime(drnews["infotime"].ToString());
                            int newshits =Fun.Toint(drnews["hits"].ToString()); 
                            // Title, cleaned content, source, author, post time, hits, the issue's
                            // isding value of 1 and the old id rec are carried over; the other
                            // fields are empty strings or zero.
                            Mvcbll.Mvc_info.InsertUpdatedata(newsskin, title, news_cate, content, news_site, contentshort, cometxt, pen, author, phone, editor, proofreader, filename, picaddress, istop, ispic, isruning, istopslide, titlefont, istopstyle, imageurl, isding, newalink, istoplb, posttime, newshits, rec);

                            // The new info id, read right after the insert, ties the E_news record
                            // below to this article.
                            int newinfoid = Mvcbll.Mvc_info.Topid();

                            #region  E_NEWS表

                            E_newsbll newbll = new E_newsbll(); //E_news表
                            // Links the new info record to the issue, the issue date and this
                            // edition; newbll.Topid then gives the id used as the map anchor.
                            newbll.Insert(isrecommend, 0, newinfoid, qiid, dtime, editionid.ToString());

                            #region  设置上下篇文章
                            // Every article already in this edition is relinked after each insert,
                            // so the previous and next links are recomputed each time the edition
                            // gains an article.
                            string sql5 = "select a.issuedate,a.infoid,b.newsid from e_news as a left join  e_newsban as  b on a.id=b.newsid where b.editionid=@editionid ";
                            SqlParameter[] parameters = { new SqlParameter("@editionid", SqlDbType.Int, 0) };
                            parameters[0].Value = editionid;
                            SqlDataReader dr5 = DB.DataReader(sql5, parameters);
                            int newsid2 = 0;
                            int infoid5 = 0;
                            int edition_id = editionid;
                            string issuedate = "";
                            string nextnewid = "";
                            string nextinfoid = "";
                            string upnewid = "";
                            string upinfoid = "";

                           
                            while (dr5.Read())
                            {
                                nextnewid = "";
                                nextinfoid = "";
                                issuedate = dr5[0].ToString();
                                infoid5 = Fun.Toint(dr5[1].ToString());
                                newsid2 = Fun.Toint(dr5[2].ToString());
                                E_newsbll.EnewsNext(edition_id, newsid2, issuedate, ref nextnewid, ref nextinfoid, ref  upnewid, ref upinfoid);//取前后篇id
                                // Empty next ids are stored as the string no; the up ids are
                                // stored as EnewsNext leaves them.
                                if (nextnewid == "")
                                {
                                    nextnewid = "no";
                                }
                                if (nextinfoid== "")
                                {
                                    nextinfoid = "no";
                                }

                                Mvcbll.Mvc_info.Update_News_Href(infoid5, nextnewid, nextinfoid, upnewid, upinfoid);

                            }

                            dr5.Close();
                            dr5.Dispose();
                            #endregion

                            #endregion

                            #region  版页图链接                          
                            int E_newsid2 = newbll.Topid; //对应atl字段

                             Regex reg1 = new Regex("href=\"(.*?)\"", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                Match match1 = reg1.Match(pagemap);
                                string d1 = "";
                                string d2 = "";
                                string lei = "";
                                string href1 = "";
                                string href2 = "";
                                string oldnewsid = "";
                                for (; match1.Success; match1 = match1.NextMatch())
                                {
                                    d1 = match1.Groups[1].ToString().Trim();
                                   
                                    // An href such as 1234.html splits on dots into 1234 and html.
                                    // When 1234 equals the old id rec, that area gets the new
                                    // detail URL plus id="area_list_<new E_news id>", and the loop
                                    // stops at the first match.
                                    string[] bb = d1.Split('.');
                                    if (bb.Length > 1)
                                    {
                                        oldnewsid = bb[0];
                                        if (Fun.Toint(oldnewsid) == rec)
                                        {
                                            lei = E_newsid2.ToString();
                                            d2 = " id=\"area_list_" + lei + "\"";

                                            string url = Mvcbll.Linknews.detail(E_newsid2, dtime.ToString(), 1, 0);

                                            href1 = "href=\"" + url + "\"";
                                            href2 = "href=\"" + d1 + "\"";
                                            // String.Replace changes every area that carries the
                                            // identical old href, not only the matched one.
                                            pagemap = pagemap.Replace(href2, href1 + d2);
                                            break;
                                        }
                                    }
                                }

                          
                            // The map is saved after each article, so the redirected links build
                            // up across all articles of the edition.
                            Mvcbll.E_eacheditionbll.Update_pagemap(pagemap, editionid);
                            #endregion
                        }
                        drnews.Close();
                        drnews.Dispose();
                        #endregion

                    }

                    // Each reader is closed after its loop, while the outer readers stay open
                    // until their own loops end.
                    drsclass.Close();
                    drsclass.Dispose();
                    #endregion

               }

            }
            dr.Close();
            dr.Dispose();




            #endregion

            // Written only after every qualifying old row has been processed; an exception in any
            // step ends the request before this message.
            Response.Write("数据升级完成！");
        }
    }
}
