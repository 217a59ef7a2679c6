/*
 * Extends the template provider with two tag functions, test and include. The constructor appends
 * the extension configured under Page.TemplateExtensio to the given file name.
 */
using System;
using Zalmetec.Framework.Utils;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Template;

namespace Zalmetec.Jingpin.UI
{
    /// <summary>
    /// 模板类。
    /// </summary>
    public class Template : TemplateProvider
    {
        public Template(string filename) : base(filename + CAppSettings.ConfigGet("Page.TemplateExtensio"))
        {
        }

        protected override void Init()
        {
            base.Init();

            // 加入模板支持的标签，用法（/test，'test'，abc）其中/test'test''为函数名，abc为参数
            Functions.Add("test", new TemplateFunction(FuncTest));
            Functions.Add("include", new TemplateFunction(FuncInclude));
        }

        private object FuncTest(object[] args)
        {
            // Returns its single argument as text, or null when the argument count is wrong.
            if (!CheckArgCount(1, "test", args))
            {
                return null;
            }
            return args[0].ToString();
        }

        private object FuncInclude(object[] args)
        {
            if (!CheckArgCount(1, 2, "include", args))
            {
                return null;
            }
            Template temp = new Template(CAppSettings.Style + args[0].ToString());
            if (args.Length == 2)
            {
                // The optional second argument holds comma-separated name=value pairs, so
                // "a=1,b=2" sets a to 1 and b to 2 in the included template. A pair without "="
                // fails at kv[1].
                string[] sql = args[1].ToString().Split(',');
                foreach (string st in sql)
                {
                    string[] kv = st.Split('=');
                    temp.SetValue(kv[0], kv[1]);
                }
            }
            // The included file, looked up under the current style path, is rendered, and its
            // output is returned in place of the tag.
            return temp.Process();
        }
    }
}
