/*
 * Posts three custom window messages (start, stop and shutdown) to every top-level window by
 * broadcasting them, so other processes that register the same strings can react. Each message ID
 * comes from RegisterWindowMessage on first use and is cached in a field. Zero means not yet
 * registered, so a failed registration is retried on the next call. Only the shutdown sender
 * reports whether the post was accepted; start and stop ignore the result.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

  
namespace CSharpMessaging
{
	/// <summary>
	/// Summary description for clsWindowMessaging.
	/// </summary>
	public class clsWindowMessaging : NativeWindow, IDisposable

	{
		const int HWND_BROADCAST = 0xffff;


		/// <summary>
		/// These strings are the shared names of the messages; a receiving process must register
		/// exactly the same text to get the same system-wide ID.
		/// </summary>
		private string MSG_CSHARP_TO_C_Start = "305A0848-D183-44a3-A22E-92A2FD0797BA"; 
		private string MSG_CSHARP_TO_C_Stop = "1AF7BE61-A502-4805-A79D-0C0027360EB6"; 
		private string MSG_CSHARP_TO_C_Shutdown = "§SHUTDOWN_AX3§"; 
		/// <summary>
		/// Cached message IDs; IntPtr.Zero is the unregistered state, which is also what
		/// RegisterWindowMessage returns on failure.
		/// </summary>
		private IntPtr CSHARP_TO_CMessageId_Start=IntPtr.Zero;
		private IntPtr CSHARP_TO_CMessageId_Stop=IntPtr.Zero;
		private IntPtr CSHARP_TO_CMessageId_Shutdown=IntPtr.Zero;
	

		[System.Runtime.InteropServices.DllImport("user32.dll" )] 
		public static extern IntPtr RegisterWindowMessage(string lpString);

		[DllImport("user32.dll")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName );

		[System.Runtime.InteropServices.DllImport("user32.dll" )] 
		public static extern IntPtr PostMessage(IntPtr hwnd,IntPtr wMsg, int wParam, int lParam);

		public bool SendMessageToC_Shutdown()
		{
			bool retVal=false;
			IntPtr hwnd=(IntPtr)HWND_BROADCAST;
			if (CSHARP_TO_CMessageId_Shutdown.Equals(IntPtr.Zero))
			{
				CSHARP_TO_CMessageId_Shutdown = RegisterWindowMessage(MSG_CSHARP_TO_C_Shutdown); 
			}
			IntPtr MessageId= CSHARP_TO_CMessageId_Shutdown;
			if (!IntPtr.Zero.Equals (hwnd))
			{
				// PostMessage queues the message and returns at once without waiting for any
				// receiver; a nonzero result means the post was accepted, and that becomes the
				// return value.
				IntPtr retVal2= PostMessage(hwnd,MessageId,0,0);
				retVal=(retVal2!=IntPtr.Zero);
			}
			return retVal;
		}

		public  void SendMessageToC_Start()
		{
			IntPtr hwnd=(IntPtr)HWND_BROADCAST;
			// Reading the property registers the ID on first use.
			IntPtr MessageId= CSHARP_TO_C_MessageId_Start;
			if (!IntPtr.Zero.Equals (hwnd))
				PostMessage(hwnd,MessageId,0,0);
		}

		public  void SendMessageToC_Stop()
		{
			IntPtr hwnd=(IntPtr)HWND_BROADCAST;
			IntPtr MessageId= CSHARP_TO_C_MessageId_Stop;
			if (!IntPtr.Zero.Equals (hwnd))
				PostMessage(hwnd,MessageId,0,0);
		}

		public IntPtr CSHARP_TO_C_MessageId_Shutdown
		{
			get 
			{
				if (IntPtr.Zero.Equals(CSHARP_TO_CMessageId_Shutdown))
				{
					CSHARP_TO_CMessageId_Shutdown = RegisterWindowMessage(MSG_CSHARP_TO_C_Shutdown); 
				}
				return CSHARP_TO_CMessageId_Shutdown;
			}

		}
		public IntPtr CSHARP_TO_C_MessageId_Start
		{
			get 
			{
				if (IntPtr.Zero.Equals(CSHARP_TO_CMessageId_Start))
				{
					CSHARP_TO_CMessageId_Start = RegisterWindowMessage(MSG_CSHARP_TO_C_Start); 
				}
				return CSHARP_TO_CMessageId_Start;
			}

		}

		public IntPtr CSHARP_TO_C_MessageId_Stop
		{
			get 
			{
				if (IntPtr.Zero.Equals(CSHARP_TO_CMessageId_Stop))
				{
					CSHARP_TO_CMessageId_Stop = RegisterWindowMessage(MSG_CSHARP_TO_C_Stop); 
				}
				return CSHARP_TO_CMessageId_Stop;
			}
		}
		public clsWindowMessaging()
		{

		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// Protected implementation of Dispose pattern.
		private bool disposed = false;

		/// <summary>
		/// Releases the window handle at most once; the flag is set on the finalizer path too, so a
		/// later Dispose call does nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!disposed)
			{
				if(disposing)
				{
					// Free other state (managed objects).
				}
				// Free your own state (unmanaged objects).
				if (!Handle.Equals(IntPtr.Zero))
				{
					this.ReleaseHandle();
				}
			}
			disposed = true;
		}

		// Use C# destructor syntax for finalization code.
		~clsWindowMessaging()      
		{

			Dispose(false);
		}



	}
}
