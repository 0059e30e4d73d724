namespace Mvcmode
{
    /// <summary>
    /// 管理级别 (mvc_adminjb)
    /// </summary>
    public class Mvc_adminjb
    {
        public int Id { get; set; }
        public string Jbname { get; set; }
        /// <summary>
        /// Each bool grants the one right named by its suffix; Menus lists the back-office menus
        /// this level may open.
        /// </summary>
        public bool Haosee { get; set; }
        public bool Haoadd { get; set; }
        public bool Haoedit { get; set; }
        public bool Haomove { get; set; }
        public bool Haodel { get; set; }
        public bool Adminsee { get; set; }
        public bool Adminadd { get; set; }
        public bool Adminedit { get; set; }
        public bool Admindel { get; set; }
        public bool Ismanage { get; set; }
        /// <summary>
        /// 可用的后台菜单 id, 逗号分隔
        /// </summary>
        public string Menus { get; set; }
    }
}
