namespace Obvavo.admin
{
    public partial class Newsedit
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::Obvavo.admin.controls.Date_Qi Date_Qi1;
        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder_newsclass;
        protected global::System.Web.UI.WebControls.TextBox jiantitle_txt;
        protected global::System.Web.UI.WebControls.TextBox title_txt;
        protected global::System.Web.UI.WebControls.Literal hits_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox subtitle_txt;
        protected global::System.Web.UI.WebControls.TextBox waptitle_txt;
        protected global::System.Web.UI.WebControls.TextBox keywords_txt;
        protected global::System.Web.UI.WebControls.TextBox author_txt;
        protected global::System.Web.UI.WebControls.TextBox reporter_txt;
        protected global::System.Web.UI.WebControls.TextBox editer_txt;
        protected global::System.Web.UI.WebControls.TextBox auditor_txt;
        protected global::System.Web.UI.WebControls.CheckBox isrefer_txt;
        protected global::System.Web.UI.HtmlControls.HtmlInputText referurl_txt;
        protected global::System.Web.UI.WebControls.PlaceHolder editor_div;
        protected global::Obvavo.admin.controls.Upcon Up1;
        protected global::System.Web.UI.WebControls.CheckBox ispic_txt;
        protected global::System.Web.UI.WebControls.CheckBox istv_txt;
        protected global::System.Web.UI.WebControls.CheckBox istj_txt;
        protected global::Obvavo.admin.controls.Upsmall Upsmall1;
        protected global::Obvavo.admin.controls.Upallfiles UpallfilesTv1;
        protected global::System.Web.UI.WebControls.TextBox froms_txt;
        protected global::System.Web.UI.WebControls.TextBox fromsurl_txt;
        protected global::System.Web.UI.WebControls.TextBox sortid_txt;
        protected global::System.Web.UI.WebControls.TextBox edittime_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox hits2_txt;
        protected global::System.Web.UI.WebControls.CheckBox iscmsfabu;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.HiddenField infoid_txt;
        protected global::System.Web.UI.WebControls.HiddenField fromrefer;
        protected global::System.Web.UI.WebControls.HiddenField classbak_txt;
        protected global::System.Web.UI.WebControls.HiddenField innewsid_txt;
        protected global::System.Web.UI.WebControls.HiddenField ininfoid_txt;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
