/*
 * Resolves Razor views under a folder for each skin instead of the standard Views locations.
 * FindView and FindPartialView both call Find. Find tries the visitor's skin and then "red", and
 * in each skin the controller's folder and then Shared, matching folder and file names regardless
 * of case. The matched path is rebuilt from the names on disk, so the virtual path handed to Razor
 * has the same letter case as the files.
 */
using System.IO;
using System.Linq;
using System.Web.Hosting;
using System.Web.Mvc;

namespace MvcViewEngine
{
    /// <summary>
    /// 按模板查找视图: ~/Skins/{模板}/Views/{控制器 或 Shared}/{视图}.cshtml, 找不到时用 red 模板;
    /// 文件名不分大小写 (Mono 的路径分大小写)
    /// </summary>
    public class SkinViewEngine : RazorViewEngine
    {
        public override ViewEngineResult FindView(ControllerContext context, string viewName, string masterName, bool useCache)
        {
            string path = Find(context, viewName);
            // On a miss, only the view name is reported as the searched location. A null
            // masterName becomes "". useCache is ignored, so every lookup reads the disk.
            return path == null ? new ViewEngineResult(new[] { viewName }) : new ViewEngineResult(CreateView(context, path, masterName ?? ""), this);
        }

        public override ViewEngineResult FindPartialView(ControllerContext context, string partialViewName, bool useCache)
        {
            string path = Find(context, partialViewName);
            return path == null ? new ViewEngineResult(new[] { partialViewName }) : new ViewEngineResult(CreatePartialView(context, path), this);
        }

        private static string Find(ControllerContext context, string viewName)
        {
            string controller = context.RouteData.GetRequiredString("controller");
            // A skin's Shared view wins over the red skin's controller view. When the selected
            // skin is "red", the same folders are searched twice.
            foreach (string skin in new[] { context.HttpContext.GetSelectSkinName(), "red" })
            {
                foreach (string folder in new[] { controller, "Shared" })
                {
                    string dir = "~/Skins/" + skin + "/Views/" + folder;
                    string physical = HostingEnvironment.MapPath(dir);
                    // The Views directory itself is checked and then listed, because the folder's
                    // case on disk may differ from the controller name.
                    if (Directory.Exists(Path.GetDirectoryName(physical)))
                    {
                        // With folder "Home", viewName "index" and the file home/Index.CSHTML on
                        // disk, both comparisons ignore case and the file is found.
                        string found = Directory.GetDirectories(Path.GetDirectoryName(physical))
                            .Where(d => string.Compare(Path.GetFileName(d), folder, true) == 0)
                            .SelectMany(Directory.GetFiles)
                            .FirstOrDefault(f => string.Compare(Path.GetFileName(f), viewName + ".cshtml", true) == 0);
                        if (found != null)
                        {
                            // The folder and file names are taken from the disk, not from the
                            // route or the request.
                            return "~/Skins/" + skin + "/Views/" + Path.GetFileName(Path.GetDirectoryName(found)) + "/" + Path.GetFileName(found);
                        }
                    }
                }
            }
            return null;
        }
    }
}
