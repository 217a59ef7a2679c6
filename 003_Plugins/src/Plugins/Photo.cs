/*
 * Shows a photo gallery. The default view lists every album from C_PhotoClass, and action=class
 * pages through the photos of one album from C_Photo. Pic returns an album's cover image path and
 * PhotoBrowse returns a layout word chosen from configuration.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Controls;

namespace Zalmetec.Jingpin.UI.Plugins
{
    /// <summary>
    /// 图片浏览
    /// </summary>
    public class Photo : Origin
    {
        protected Panel PanelDefault;
        protected Panel PanelClass;
        protected Repeater RepeaterDefault;
        protected Repeater RepeaterClass;
        protected CPageSql PageClass;

        protected void Page_Load(object sender, EventArgs e)
        {
            string action = CFetch.Get("action");
            if (!IsPostBack)
            {
                ViewState["BackUrl"] = CFetch.Referrer;
                PanelDefault.Visible = false;
                PanelClass.Visible = false;
                switch (action)
                {
                    case "class":
                        PanelClass.Visible = true;
                        GetClassDataBind();
                        break;
                    default:
                        PanelDefault.Visible = true;
                        GetDefaultDataBind();
                        break;
                }
            }
        }

        private void GetDefaultDataBind()
        {
            // Albums are sorted by ordernum, highest first, with ties broken by the higher id; the
            // filter string is empty.
            RepeaterDefault.DataSource = DBHelperShortcut.Select("C_PhotoClass", "", "ordernum desc, id desc");
            RepeaterDefault.DataBind();
        }

        private void GetClassDataBind()
        {
            PageClass.Table = "C_Photo";
            // CheckGetEnum.Int limits the album id to an integer before it goes into the filter.
            PageClass.Where = "ClassID=" + CFetch.Get("id", CheckGetEnum.Int);
            PageClass.Order = "InputDate desc";
            RepeaterClass.DataSource = PageClass.DataSource;
            RepeaterClass.DataBind();
        }

        /// <summary>
        /// The cover is the pic of the album's newest photo, by latest InputDate and then highest
        /// id; an album with no photos falls back to upload/nopic1.gif.
        /// </summary>
        public string Pic(string id)
        {
            if (DBHelperShortcut.Exists("C_Photo", "ClassID=" + id))
            {
                return DBHelperShortcut.Row("C_Photo", "pic", "ClassID=" + id, "InputDate desc, id desc");
            }
            return "upload/nopic1.gif";
        }

        public string PhotoBrowse()
        {
            // Only the exact value "false" gives vertical; any other value, including a missing
            // setting, gives horizontal.
            if (CAppSettings.ConfigGet("Photo.Browse") == "false")
            {
                return "vertical";
            }
            return "horizontal";
        }
    }
}
