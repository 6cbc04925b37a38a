/*
 * Named-pipe servers whose Worker blocks until one client connects, then passes what it reads to
 * the parent form on the UI thread through Invoke. PipePrompt treats each byte received as a
 * signal to bring the command prompt forward, while PipeIo reads length-prefixed ASCII text and
 * appends it to the output box. Stop clears Run_ and closes the stream; when no client is
 * connected, it also clears the output box and briefly connects as a client to the I/O pipe name.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Security.Principal;
using System.IO.Pipes;


namespace TelnoNia
{
	public class Pipe
	{
		public bool Run_ = false ;
		public NamedPipeServerStream Pipe_ ;
		public Form1 Parent_ ;
		public Pipe() 
		{ }

		public Pipe(Form1 parent) 
		{
			Parent_ = parent ;
		} 

		public void Stop()
		{
			Run_ = false ;
			Pipe_.Close() ;
			// The client connection attempt waits at most 10 ms, any failure is ignored, and the
			// client stream is disposed in every case.
			if (!Pipe_.IsConnected) {
				NamedPipeClientStream tmp = new NamedPipeClientStream(".", "TENACIOUS_C_IO_PIPE",PipeDirection.Out ) ;
				try {
					Parent_.Invoke( new MethodInvoker( () => {
						Parent_.frmExpression.rtbOutput.Clear() ;
					})) ;
					tmp.Connect(10) ;
					
				}
				catch(Exception e) {
				}
				finally {
					tmp?.Dispose() ;
				}
			}
		}

		public virtual void Worker()
		{
		}
	}

	public class PipePrompt : Pipe
	{
		public PipePrompt(Form1 parent) : base(parent) { }

		public override void Worker()
		{
			Run_ = true ;
			using( Pipe_ = new NamedPipeServerStream(@"TENACIOUS_C_PROMPT_PIPE",PipeDirection.InOut
					,8,PipeTransmissionMode.Byte,PipeOptions.Asynchronous )) {
			
				try {
					Pipe_.WaitForConnection() ;
				}
				catch(Exception e) {
					return;
				}
				try {
					byte[] num1_byt ;
					while(true) {	
						num1_byt = new byte[1] ;
						// A read of zero bytes means the client closed its end, which ends the
						// loop; any exception also ends it without a report.
						if (Pipe_.Read(num1_byt,0,1) == 0) {
							break ;
						}
						Parent_.Invoke(new MethodInvoker(() => {
							Parent_.SendCmdPromptToFront() ;
						}) ) ;
					}
				}
				catch(Exception e) {
				}
				if (Pipe_.IsConnected) {
					Pipe_.Disconnect() ;
				}
			}
		}
	}

	public class PipeIo : Pipe
	{
		public PipeIo(Form1 parent) : base(parent) { }

		public override void Worker()
		{
			
			// The access rule below names the group by this SID, which does not depend on the system language.
			SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid
															, null) ;
          PipeAccessRule rule
              = new PipeAccessRule(sid,
                  PipeAccessRights.ReadData
                   | PipeAccessRights.WriteData
                   | PipeAccessRights.ReadAttributes
                   | PipeAccessRights.WriteAttributes
                   | PipeAccessRights.ReadExtendedAttributes
                   | PipeAccessRights.WriteExtendedAttributes
                   | PipeAccessRights.CreateNewInstance
                   | PipeAccessRights.ReadPermissions,
                   System.Security.AccessControl.AccessControlType.Allow);

          PipeSecurity security = new PipeSecurity();
          security.AddAccessRule(rule);
			Run_ = true ;
			// The security object is not passed: Mono refuses pipe security settings. Up to 8
			// instances, with 4096-byte buffers each way.
			using( Pipe_ = new NamedPipeServerStream(@"TENACIOUS_C_IO_PIPE",PipeDirection.InOut
					,8,PipeTransmissionMode.Byte,PipeOptions.Asynchronous,4096,4096 )) { 

				// this is synchronous
				try {
					Pipe_.WaitForConnection() ;
				}
				catch(Exception e) {
					return;
				}
				try {
					byte[] numb_byt ;
					int  numb ;
					byte[] byteData ;

					while(true) {
						numb_byt = new byte[4] ;
						if (Pipe_.Read(numb_byt,0,4) == 0) {
							break ;
						}
						// get the client to send bytes on formatted string
						// length
						
						numb = BitConverter.ToInt32(numb_byt,0) ;
						// The four bytes are read as an Int32 in the machine's byte order; a
						// negative length ends the connection.
						if (numb < 0) {
							break ;
						}
						// grow the buffer as data arrives rather than trusting the
						// announced length up front
						byteData = new byte[Math.Min(numb,4096)] ;
						// The buffer starts at the smaller of the length and 4096 and doubles when
						// full, capped at the length: for 10000 it goes 4096, 8192, 10000.
						int read = 0 ;
						int got ;
						while (read < numb) {
							if (read == byteData.Length) {
								Array.Resize(ref byteData,(int)Math.Min((long)numb,(long)byteData.Length * 2)) ;
							}
							got = Pipe_.Read(byteData,read,byteData.Length - read) ;
							// If the client stops partway through a message, the bytes read so far
							// are still shown.
							if (got <= 0) {
								break ;
							}
							read += got ;
						}
						// A zero length also lands here, because the read loop never runs, so it
						// ends the connection as well.
						if (read == 0) {
							break ;
						}
						// ASCII decoding turns any byte above 127 into '?'. Invoke blocks this
						// thread until the UI has appended the text and scrolled, so the next
						// frame is read only after that.
						string message = Encoding.ASCII.GetString(byteData,0,read) ;

						// Once we receive the message, |message| is that length
						Parent_.Invoke(new MethodInvoker(() => {
							Parent_.frmExpression.rtbOutput.Text += message ;
							Parent_.ScrollBottom(Parent_.frmExpression.rtbOutput.Handle) ;
						}) ) ;

					}
				}
				catch(Exception e) {
				}
				if (Pipe_.IsConnected) {
					Pipe_.Disconnect() ;
				}

			}

		}



	}
}
