using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SmartBarAddIn
{
    [RunInstaller(true)]
	public class InstallSupport : System.Configuration.Install.Installer
	{
		public override void Install(IDictionary dct) 
		{
		    // A negative HRESULT means registration failed. Throwing aborts the install, and the
		    // installer then calls Rollback.
		    int hr=Module.DllRegisterServer();
		    if(hr<0)
			    throw new COMException("RegServer failed",hr);

			// save a marker in the install information - We'll use
			// this in the commit phase to determine what happened
			// during the Install/Commit/Rollback process
			dct.Add("COMRegistered",1); //ok
		}
		
		public override void Commit(IDictionary dct)
		{
		}
		
		public override void Rollback(IDictionary dct)
		{
		    Uninstall(dct);
		}
	}
}//namespace
