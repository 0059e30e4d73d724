/*
 * Admin endpoint that receives an image path and a mode flag by form post and answers with a path
 * as plain text. If the image exists, is not the default logo and is larger than the site limit, a
 * resized copy is written under the save folder in year and month subfolders, and its relative
 * path is returned. A smaller image returns its own path. Any other case returns an empty body.
 */
namespace Obvavo.admin.jquery
{
    public class MakePagemap : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Mvcbll.Checklogin Mvcbll_Checklogin = new Mvcbll.Checklogin();
            // Runs the admin check before any form input is read.
            Mvcbll_Checklogin.Admincheck();
            string Map1 = "";//地址

            // A missing "p" leaves Map1 empty, so the file check below fails and the response is
            // empty.
            if (Request.Form["p"] != null)
            {
                Map1 = Request.Form["p"].ToString();
            }

            int manynum = 0;
            // A "many" value of 0, or none at all, picks the width-limited mode; any other number
            // picks the height-limited mode.
            if (Request.Form["many"] != null)
            {
                manynum = FeiShareLibrary.Fun.Toint(Request.Form["many"].ToString());
            }

            // Stays empty unless one of the branches below sets it, and that empty string is what
            // the client receives.
            string mapurl = "";// mapurl原图 url小图

            // Sets the response encoding to the site's code page before the path is written.
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
            if (Map1 != FeiShareLibrary.Data.Defautlogo)//是有图的
            {
                // The posted path is relative to the web directory, so the directory is put in
                // front before MapPath turns it into a disk path.
                string map1 = FeiShareLibrary.Fun.Webdirectory + Map1;
                if (System.IO.File.Exists(Server.MapPath(map1)))
                {
                    int add_w = Mvcbll.E_settingbll.Sitesetting.Pwidth;
                    int add_h = Mvcbll.E_settingbll.Sitesetting.Pheight;
                    FeiShareLibrary.Map Fn_Map = new FeiShareLibrary.Map();
                    int jpgwidth = Fn_Map.Jpgwidth(map1);
                    int jpgheight = Fn_Map.Jpgheight(map1);
                    // The width mode and the height mode differ only in which side is compared and
                    // which limit is passed to the resize.
                    if (manynum == 0)
                    {
                        // Only images strictly wider than the limit are resized. With a width
                        // limit of 800, an image 1200 wide is resized and one exactly 800 wide
                        // returns its own path.
                        if (jpgwidth > add_w)//和宽度比较
                        {
                            //生成缩略图
                            string dirstr = FeiShareLibrary.Fun.Savedata;
                            // mapurl builds the path relative to the web directory for the
                            // response, while mulu builds the matching disk path for writing.
                            mapurl = dirstr + "/";
                            string mulu = Server.MapPath(FeiShareLibrary.Fun.Webdirectory + mapurl);
                            if (!System.IO.Directory.Exists(mulu))
                            {
                                System.IO.Directory.CreateDirectory(mulu);
                            }
                            string pathyear = "";
                            // Month is not zero-padded, so March gives the folder "3" and not
                            // "03".
                            pathyear = System.DateTime.Now.Year.ToString();
                            mapurl = mapurl + pathyear + "/";
                            mulu = mulu + pathyear + "/";
                            if (!System.IO.Directory.Exists(mulu))
                            {
                                System.IO.Directory.CreateDirectory(mulu);
                            }
                            pathyear = System.DateTime.Now.Month.ToString();
                            mapurl = mapurl + pathyear + "/";
                            mulu = mulu + pathyear + "/";
                            if (!System.IO.Directory.Exists(mulu))
                            {
                                System.IO.Directory.CreateDirectory(mulu);
                            }

                            System.Guid g;
                            g = System.Guid.NewGuid();
                            string map = g.ToString().Replace("-", "");
                            // The name is "pc", then the date as eight digits, then the GUID's 32
                            // hex characters with the hyphens removed. The GUID keeps names from
                            // clashing when several images are resized on the same day.
                            string pic = "pc" + System.DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + map;
                            string extendpic = null;
                            // The copy takes the source's extension in lower case.
                            extendpic = System.IO.Path.GetExtension(map1).ToLower();
                            mapurl = mapurl + pic + extendpic;
                            mulu = mulu + pic + extendpic;
                            string mapadd = Server.MapPath(map1);
                            // Passes the width limit with 0 for the height, together with the
                            // site's quality setting.
                            Fn_Map.SmallPic2015(mapadd, mulu, add_w, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                        }
                        else
                        {
                            // An image that is small enough is returned by its own posted path and
                            // no copy is made.
                            mapurl = Map1;
                        }
                    }
                    else
                    {

                        // Only images strictly taller than the height limit are resized.
                        if (jpgheight > add_h)//和高度比较
                        {
                            //生成缩略图
                            string dirstr = FeiShareLibrary.Fun.Savedata;
                            mapurl = dirstr + "/";
                            string mulu = Server.MapPath(FeiShareLibrary.Fun.Webdirectory + mapurl);
                            if (!System.IO.Directory.Exists(mulu))
                            {
                                System.IO.Directory.CreateDirectory(mulu);
                            }
                            string pathyear = "";
                            pathyear = System.DateTime.Now.Year.ToString();
                            mapurl = mapurl + pathyear + "/";
                            mulu = mulu + pathyear + "/";
                            if (!System.IO.Directory.Exists(mulu))
                            {
                                System.IO.Directory.CreateDirectory(mulu);
                            }
                            pathyear = System.DateTime.Now.Month.ToString();
                            mapurl = mapurl + pathyear + "/";
                            mulu = mulu + pathyear + "/";
                            if (!System.IO.Directory.Exists(mulu))
                            {
                                System.IO.Directory.CreateDirectory(mulu);
                            }

                            string map = System.Guid.NewGuid().ToString().Replace("-", "");
                            string pic = "pc" + System.DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + map;
                            string extendpic = null;
                            extendpic = System.IO.Path.GetExtension(map1).ToLower();
                            mapurl = mapurl + pic + extendpic;
                            mulu = mulu + pic + extendpic;
                            string mapadd = Server.MapPath(map1);
                            // Passes 0 for the width and the height limit for the height.
                            Fn_Map.SmallPic2015(mapadd, mulu, 0, add_h, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                        }
                        else
                        {
                            mapurl = Map1;
                        }
                    }
                }


            }
            // Writes only the path, with no markup, then ends the response so nothing else from
            // the page is sent.
            Response.Write(mapurl);
            Response.End();
        }
    }
}
