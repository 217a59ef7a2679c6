using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Framework.Common {
	/// <summary>
	/// imagethum.ashx?src=网站内路径&amp;w=&amp;h=：按比例缩放到 w×h 以内的 JPEG 缩略图，读不到时用 nopic
	/// </summary>
	public partial class ImageThum {
		public ImageThum() {
			nopic = "upload/nopic1.gif";
		}

		public void ProcessRequest(HttpContext context) {
			Image source;
			try {
				source = Image.FromFile(CFile.FullPath(CFetch.Get("src")));
			} catch {
				source = Image.FromFile(CFile.FullPath(nopic));
			}
			// The smaller of the two ratios fits the image inside w×h and keeps its shape. For
			// example, a 400×200 source with w=100 and h=100 gives scale 0.25, so the thumbnail is
			// 100×50. A missing w or h reads as "0" and gives scale 0.
			double scale = Math.Min(double.Parse(CFetch.Get("w", CheckGetEnum.Int)) / source.Width, double.Parse(CFetch.Get("h", CheckGetEnum.Int)) / source.Height);
			// Math.Max keeps each side at least one pixel when the scaled size rounds down to
			// zero.
			using (source)
			using (Bitmap thumb = new Bitmap(Math.Max(1, (int)(source.Width * scale)), Math.Max(1, (int)(source.Height * scale))))
			using (Graphics graphics = Graphics.FromImage(thumb)) {
				graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				graphics.DrawImage(source, 0, 0, thumb.Width, thumb.Height);
				context.Response.ContentType = "image/jpeg";
				thumb.Save(context.Response.OutputStream, ImageFormat.Jpeg);
			}
		}
	}
}
