/*
 * Declares one static, initially empty port-name array shared across FormPack instances.
 */
using System.Windows.Forms;
using System.IO.Ports;
using System.Management;

using GTOMP.Properties;


namespace GTOMP
{
	partial class FormPack : System.Windows.Forms.Form
	{
		static string[] comPorts = { };

		
	
	}
}
