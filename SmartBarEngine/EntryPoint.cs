/*
 * Add-in entry object that the host calls through Connect, StartupComplete, BeginShutdown and
 * Disconnect in turn, passing each on to one SmartBarApp. Failures in the first three are shown
 * and logged, not rethrown.
 */
using System;
using Word = Microsoft.Office.Interop.Word;
using System.Windows.Forms;

namespace SmartBarEngine
{
    public class EntryPoint
	{
		SmartBarApp m_app = null;

		[STAThread]	
		public void Connect(object app, object addon)
		{
			try
			{
				m_app = new SmartBarApp(app as Word.Application);
			}
			catch(Exception ex)
			{
				LogError(ex);
			}
		}

		public void StartupComplete()
		{
			try
			{
				// If Connect failed, m_app is null, and the resulting exception is logged like any
				// other.
				m_app.Init();
			}
			catch(Exception ex)
			{
				LogError(ex);
			}
		}

		public void BeginShutdown()
		{
			try
			{
				m_app.CleanUp();
			}
			catch(Exception ex)
			{
				LogError(ex);
			}
		}		

		public void Disconnect()
		{
			m_app.Dispose();
			m_app = null;
		}

		/// <summary>
		/// Shows the message and stack trace in a dialog, then writes the same text to the Windows
		/// event log under the source "SmartBar".
		/// </summary>
		public static void LogError(Exception ex)
		{
			MessageBox.Show(string.Format("{0}\n\n{1}", ex.Message, ex.StackTrace), ex.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
			System.Diagnostics.EventLog.WriteEntry("SmartBar", 
				string.Format("{0}\n\n{1}", ex.Message, ex.StackTrace),
				System.Diagnostics.EventLogEntryType.Error);
		}

	}
}
