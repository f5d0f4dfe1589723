using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace mBEbrowser.Properties
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new ResourceManager("mBEbrowser.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string CSS_default
		{
			get
			{
				return Resources.ResourceManager.GetString("CSS_default", resourceCulture);
			}
		}

		internal static Bitmap document
		{
			get
			{
				object obj = Resources.ResourceManager.GetObject("document", resourceCulture);
				return (Bitmap)obj;
			}
		}

		internal static Bitmap empty
		{
			get
			{
				object obj = Resources.ResourceManager.GetObject("empty", resourceCulture);
				return (Bitmap)obj;
			}
		}

		internal static Bitmap folder
		{
			get
			{
				object obj = Resources.ResourceManager.GetObject("folder", resourceCulture);
				return (Bitmap)obj;
			}
		}

		internal static Bitmap folder_open
		{
			get
			{
				object obj = Resources.ResourceManager.GetObject("folder_open", resourceCulture);
				return (Bitmap)obj;
			}
		}

		internal static string JS_flexcroll
		{
			get
			{
				return Resources.ResourceManager.GetString("JS_flexcroll", resourceCulture);
			}
		}

		internal static string JS_flexcroll2
		{
			get
			{
				return Resources.ResourceManager.GetString("JS_flexcroll2", resourceCulture);
			}
		}

		internal static string JS_gradient
		{
			get
			{
				return Resources.ResourceManager.GetString("JS_gradient", resourceCulture);
			}
		}

		internal static Bitmap kapky
		{
			get
			{
				object obj = Resources.ResourceManager.GetObject("kapky", resourceCulture);
				return (Bitmap)obj;
			}
		}

		internal static Bitmap pes
		{
			get
			{
				object obj = Resources.ResourceManager.GetObject("pes", resourceCulture);
				return (Bitmap)obj;
			}
		}

		internal static Bitmap vscrollbasebot
		{
			get
			{
				object obj = Resources.ResourceManager.GetObject("vscrollbasebot", resourceCulture);
				return (Bitmap)obj;
			}
		}

		internal static Bitmap vscrollbasetop
		{
			get
			{
				object obj = Resources.ResourceManager.GetObject("vscrollbasetop", resourceCulture);
				return (Bitmap)obj;
			}
		}

		internal static Bitmap vscrollerbot
		{
			get
			{
				object obj = Resources.ResourceManager.GetObject("vscrollerbot", resourceCulture);
				return (Bitmap)obj;
			}
		}

		internal static Bitmap vscrollertop
		{
			get
			{
				object obj = Resources.ResourceManager.GetObject("vscrollertop", resourceCulture);
				return (Bitmap)obj;
			}
		}

		internal Resources()
		{
		}
	}
}
