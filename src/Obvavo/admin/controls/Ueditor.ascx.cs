/*
 * Hosts an editor on an admin page and carries its text, height and upload settings as properties
 * for the markup to read. Haoid reads the editor's name from the hidden field, and Webd exposes
 * the site directory to the markup.
 */
namespace Obvavo.admin
{
    public class Ueditor : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.HiddenField editorname;

        private string _text = null;
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        public string Heightpx { get; set; }

        public string Haoid
        {
            get
            {
                // Reads the hidden field declared above, so it depends on that field having been
                // set from the control's markup.
                return editorname.Value;
            }
        }
        protected string Webd
        {
            get
            {
                return FeiShareLibrary.Fun.Webdirectory;
            }
        }
        /// <summary>
        /// 上传图片
        /// </summary>
        public string Upfile { get; set; }
        /// <summary>
        /// 上传附件
        /// </summary>
        public string Updownfile { get; set; }
        protected void Page_Load(object sender, System.EventArgs e)
        {


            // Converts Heightpx only when it is neither null nor empty.
            if (Heightpx != null && Heightpx != "")
            {
                FeiShareLibrary.Fun.Toint(Heightpx);
            }



        }

    }
}
