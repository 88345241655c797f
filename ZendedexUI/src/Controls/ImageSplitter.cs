/*
 * A Splitter whose BackgroundImage, BackgroundImageLayout and ForeColor are made visible in the
 * designer's property grid and in editor completion. Each override passes straight through to the
 * base property, so behavior does not change.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Zendedex.UI.Controls {
	public class ImageSplitter : Splitter {
		/// <summary>
		/// 背景图片
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		public override Image BackgroundImage {
			get {
				return base.BackgroundImage;
			}
			set {
				base.BackgroundImage = value;
			}
		}

		/// <summary>
		/// 背景布局
		/// </summary>
		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public override ImageLayout BackgroundImageLayout {
			get {
				return base.BackgroundImageLayout;
			}
			set {
				
				base.BackgroundImageLayout = value;
			}
		}

		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public override Color ForeColor {
			get {
				return base.ForeColor;
			}
			set {
				base.ForeColor = value;
			}
		}
	}
}
