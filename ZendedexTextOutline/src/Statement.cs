/*
 * A statement element whose span comes from its children: the start of the first child and the end
 * of the last, or null when it has none; setting either position throws NotSupportedException.
 */
using System;

namespace Zendedex.Text.Outline
{
	public class Statement:CodeElement
	{
		public Statement()
		{

		}
		public override TextPosition StartPosition
		{
			get
			{
				if (this.Items.Count > 0)
				{
					return this.Items[0].Value.StartPosition;
				}
				return null;
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		public override TextPosition EndPosition
		{
			get
			{
				if (this.Items.Count > 0)
				{
					return this.Items[this.Items.Count - 1].Value.EndPosition;
				}
				return null;
			}
			set
			{
				throw new NotSupportedException();
			}
		}
	}
}
