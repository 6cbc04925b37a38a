using System;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using CdeclUtil;
 
namespace CdeclUtil 
{
	/// <summary>
	/// Summary description for Cdecl.
	/// </summary>
	public class Cdecl
	{
		[DllImport( "cdecl.dll", EntryPoint = "icdecl" )]
		private static extern unsafe byte* icdecl(byte* args); // pointer to null terminated string containing the commands to explain a declaration

		public enum Type
		{
			explain = 0, // explain a declaration, this is an opposite of declare.
			declare = 1, // declare x as a function returning pointer to function returning pointer to int.
			cast = 2 // explain how to cast an expression to a type.
		}
		
		private string currentDir;
		string cDeclResult;
		public Cdecl(string currentDir)
		{
			this.currentDir = currentDir;
		

		}

		public string CDeclResult
		{
			get{ return cDeclResult;  }
		}

        public void runCDecl2(Cdecl.Type xType, string command)
        {

            Process process = new Process();
            string fileName = "cdecl.exe";
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(xType.ToString() + " " + command);
            // Control-D follows the command, and both are passed as arguments, not through
            // standard input.
            sb.AppendLine("\u0004");
                
            process.StartInfo.FileName = fileName;
            process.StartInfo.WorkingDirectory = currentDir;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.RedirectStandardInput = true;
            process.EnableRaisingEvents = true;
            process.StartInfo.CreateNoWindow = true;
            
            process.StartInfo.Arguments = sb.ToString();
            process.StartInfo.UseShellExecute = false;
            
            process.OutputDataReceived += new DataReceivedEventHandler(pProcess_OutputDataReceived);
            process.ErrorDataReceived += new DataReceivedEventHandler(pProcess_OutputDataReceived);
            process.Start();
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            // Output and error lines go to the handlers asynchronously; this call returns only
            // after the process exits.
            process.WaitForExit();
       
            return;
        }

        public void setPath(String sPath)
        {
            this.currentDir = sPath;

        }

        public string stripFunction(string functionDef)
        {
            string strippedFunctionDef = "";
            // Only the text up to the first '(' is kept as the name, and only the part before the
            // first ')' after it is read, so nested parentheses are cut short.
            string[] input = functionDef.Split('(');
            if (input.Length >= 2)
            {
                string[] input2 = input[1].Split(')');
                // Splitting each comma-separated parameter at its last space gives alternating type
                // and name tokens, e.g. "unsigned int a, char b" becomes unsigned int,a,char,b.
                string[] input3 = splitParameters(input2[0]);

                for (int i = 0; i < input3.Length; i++)
                {
                    // Even indexes are the types; odd indexes are the parameter names that get
                    // dropped.
                    if (i % 2 == 0)
                    {

                        // The last type may sit at the last or second-to-last index, depending on
                        // whether a name follows it, so neither gets a trailing comma.
                        if (i == input3.Length - 1 || i == input3.Length - 2)
                        {
                            strippedFunctionDef += input3[i];
                        }
                        else
                        {
                            strippedFunctionDef += input3[i] + ",";
                        }
                    }
                }
                
            }
            // With no '(' in the input, input[0] is the whole string and the result ends in " ()".
            strippedFunctionDef = input[0] + " (" + strippedFunctionDef + ")";
            return strippedFunctionDef;
        }

        private static string[] splitParameters(string parameterList)
        {
            System.Collections.Generic.List<string> tokens = new System.Collections.Generic.List<string>();
            foreach (string parameter in parameterList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] words = parameter.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                tokens.Add(words.Length == 1 ? words[0] : string.Join(" ", words, 0, words.Length - 1));
                tokens.Add(words.Length == 1 ? "" : words[words.Length - 1]);
            }
            return tokens.ToArray();
        }

		
		/// <summary>
		/// Passes a command to the native cdecl library and returns its answer, or null on failure.
		/// </summary>
		/// <param name="xType">Cdecl type: explain, declare or cast</param>
		/// <param name="command">Declaration or phrase the command works on</param>
        public unsafe static string runCDecl(Type xType, string command) 
		{		
	try 
	{
        // The enum member name becomes the command word, so renaming a member changes the text the
        // library receives.
        string stringToProcess = xType.ToString() + " " + command;
        // converting to a fixed, null terminated C-type string
        fixed (byte* dataToSend = Encoding.ASCII.GetBytes(stringToProcess + "\0"))
        {
            // sending to the dll-function
            byte* sReceive = icdecl(dataToSend);
            // converting from a C-type string
            string receivedString = Marshal.PtrToStringAnsi((IntPtr)sReceive);
        // The returned pointer is read as ANSI text, and nothing here frees it.
        return receivedString;
 }
		}
	catch(Exception)
	{
		// Any failure, including a missing DLL or entry point, comes back as null rather than an
		// exception.
		return null;
	}
}


		public string returnCDecl()
		{
			return null;
		}
		#region cdecl binary methods (not using unmanaged dll)

        void pProcess_OutputDataLocalReceived(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null)
            {
                Console.WriteLine(e.Data);
            }
        }

        void pProcess_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            string data = e.Data;
            
        }
		#endregion

	}
}
