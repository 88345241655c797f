using System;
using System.Reflection;
using System.Windows.Forms;

namespace Zendedex.UI.Forms {
    public partial class AboutBox : Form {

		private Assembly assembly;

		#region constructor

		/// <summary>
		/// Uses the assembly holding AboutBox and leaves the designer placeholder texts in place
		/// until the properties are set.
		/// </summary>
		public AboutBox() {
            InitializeComponent();
			this.assembly = Assembly.GetExecutingAssembly();
        }

        public AboutBox(Assembly assembly):this() {
            if(assembly == null) {
                throw new ArgumentNullException("assembly");
            }
            this.assembly = assembly;

            this.Title = String.Format("About {0}", AssemblyTitle);
            this.Author = AssemblyCompany;
            this.ProductTitle = AssemblyProduct;
            this.Version = String.Format("Version {0}", AssemblyVersion);
            this.Description = AssemblyDescription;
        }

		#endregion

        #region AboutBox properties
        public System.Drawing.Image ProductIcon {
            get {
                return this.pictureBox_Icon.Image;
            }
            set {
                this.pictureBox_Icon.Image = value;
            }
        }

        /// <summary>
        /// Title is the window caption.
        /// </summary>
        public string Title {
            get {
                return this.Text;
            }
            set {
                this.Text = value;
            }
        }

        public string Author {
            get {
                return this.linkLabel_Author.Text;
            }
            set {
                this.linkLabel_Author.Text = value;
                
            }
        }

        public string ProductTitle {
            get {
                return this.label_ProductName.Text;
            }
            set {
                this.label_ProductName.Text = value;
            }
        }

        public string Version {
            get {
                return this.label_Version.Text;
            }
            set {
                this.label_Version.Text = value;
            }
        }
        public string Description {
            get {
                return this.textBox_Description.Text;
            }
            set {
                this.textBox_Description.Text = value;
            }
        }

		#endregion

		#region assembly attribute accessors
		/// <summary>
		/// Falls back to the file name of CodeBase, a file URI, when the attribute is missing or
		/// empty, so ".../Tool.exe" gives "Tool".
		/// </summary>
		public string AssemblyTitle {
			get {
				// Get all Title attributes on this assembly
				object[] attributes = this.assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute),false);
				// If at least one Title attribute is found
				if(attributes.Length > 0) {
					// Select the first one
					AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
					// If it is not an empty string, return it
					if(titleAttribute.Title != "") {
						return titleAttribute.Title;
					}
				}
				// If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
				return System.IO.Path.GetFileNameWithoutExtension(this.assembly.CodeBase);
			}
		}

		public string AssemblyVersion {
			get {
				// This is the assembly version from the assembly name, not the file version.
				return this.assembly.GetName().Version.ToString();
			}
		}

		/// <summary>
		/// Only the first attribute is read, and a missing one gives an empty string rather than an
		/// exception.
		/// </summary>
		public string AssemblyDescription {
			get {
				// Get all Description attributes on this assembly
				object[] attributes = this.assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute),false);
				// If there aren't any Description attributes, return an empty string
				if(attributes.Length == 0) {
					return "";
				}
				// If there is a Description attribute, return its value
				return ((AssemblyDescriptionAttribute)attributes[0]).Description;
			}
		}

		public string AssemblyProduct {
			get {
				// Get all Product attributes on this assembly
				object[] attributes = this.assembly.GetCustomAttributes(typeof(AssemblyProductAttribute),false);
				// If there aren't any Product attributes, return an empty string
				if(attributes.Length == 0) {
					return "";
				}
				// If there is a Product attribute, return its value
				return ((AssemblyProductAttribute)attributes[0]).Product;
			}
		}

		public string AssemblyCopyright {
			get {
				// Get all Copyright attributes on this assembly
				object[] attributes = this.assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute),false);
				// If there aren't any Copyright attributes, return an empty string
				if(attributes.Length == 0) {
					return "";
				}
				// If there is a Copyright attribute, return its value
				return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
			}
		}

		public string AssemblyCompany {
			get {
				// Get all Company attributes on this assembly
				object[] attributes = this.assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute),false);
				// If there aren't any Company attributes, return an empty string
				if(attributes.Length == 0) {
					return "";
				}
				// If there is a Company attribute, return its value
				return ((AssemblyCompanyAttribute)attributes[0]).Company;
			}
		}
		#endregion
	}
}
