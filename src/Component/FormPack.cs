using System.Windows.Forms;
using System.IO.Ports;
using System.Management;

using Azukid.Serial;
using Azukid.WPF.Forms;
using Azukid;
using MISC;
using GTOMP.Properties;


namespace GTOMP
{
	partial class FormPack : System.Windows.Forms.Form
	{
		static string[] comPorts = { };

		
	
	}
}
