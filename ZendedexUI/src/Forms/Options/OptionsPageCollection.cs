/*
 * Option pages keyed by full name. The path overload builds the key from the page name and path,
 * renames the page to it, and throws on a duplicate key as Dictionary.Add does.
 */
using System.Collections.Generic;

namespace Zendedex.UI.Forms.Options{
	public class OptionsPageCollection : Dictionary<string , OptionsPageBase>{
		public void Add(OptionsPageBase page, string pageFullName){
			base.Add(pageFullName, page);
		}
		public void Add(OptionsPageBase page, params string[] path){
			string fullName = OptionsForm.GetPageFullName(page.Name, path);
			page.Name = fullName;
			base.Add(fullName, page);
		}
	}

}
