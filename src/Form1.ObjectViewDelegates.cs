/*
 * These handlers react to the object view. Each symbol record goes to every open ObjForm. When the
 * view finishes, the handler leaves the wait state, adds the breakpoints again and refreshes each
 * form, places the window the first time only, and then updates the stack display on the form's
 * own thread. The rest of the partial class holds shared static state: split delimiters, C brace
 * templates, token names with their parser token numbers, and the delegate and struct types used
 * to exchange data with native code.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TelnoNia {
	public partial class Form1 : Form
	{
		/// <summary>
		/// Sends one symbol record to every open object form, passing the index through unchanged;
		/// with no forms open this does nothing.
		/// </summary>
		private void ObjView_NewData(SymbolData sd, int idx)
		{
			foreach (ObjForm of in ObjFormManager_.ObjFormLst_)
				of.HandleSymbolData(sd, idx);
		}
		private void ObjView_FinishCallback()
		{
			// Any exception in these steps is logged and swallowed, so the steps after the failing
			// one do not run; if AddAllBreakpoints throws, for example, no form gets
			// FinishCallback and IsCompiled_ keeps its value.
			try {
				ExitWaitState();
				AddAllBreakpoints();
				foreach (ObjForm of in ObjFormManager_.ObjFormLst_) {
					of.FinishCallback();
					// Runs right after the same form's FinishCallback, once per form, not after
					// all forms have finished.
					of.DetermineMaxVSB_N_HSB();
				}

                                // IsCompiled_ limits this placement to one time: the first
                                // finished run puts the command prompt behind, positions and
                                // focuses this form, then sets the flag so later runs skip the
                                // block.
                                if (!IsCompiled_) 
                                {
                                    SendCmdPromptToBack();
                                    SetWindowPos(Handle, (IntPtr)0, 25, 25, 500, 300, 3);
                                    Focus();
                                    IsCompiled_ = true;
                                }
                                // Invoke runs the delegate synchronously on the thread that owns
                                // this form's handle, so the stack refresh and activation happen
                                // there and this method waits until they finish.
                                this.Invoke((MethodInvoker)delegate {
                                    UpdateIggyStacks();
                                    Activate(); });
                        }
                        catch (Exception ex) { 
		            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
		            LogComponent.logStack(ex, "");
		        }
		}
                public void UpdateIggyStacks()
                {
                    try
                    {
                        // Copies StackMeter_'s values into the stack form; Invalidate then queues
                        // a repaint rather than drawing at once, so the new values appear on the
                        // next paint.
                        IggyStackForm_.SetAllStackParameters(StackMeter_);
                        IggyStackForm_.Invalidate();
                    }
		    catch (Exception ex) { 
		        LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
		        LogComponent.logStack(ex, "");
		    }
                }

		static int stylenum = 19;

		public static TypeInfo Ti_ = new TypeInfo();
		public static List<StructData> StructList_ = new List<StructData>();
		static bool Loaded = false;
		static string ConfigPath_ = "";
		static int CompileNum_ = 0;
		static string OLD_CONFIG_NAME = "Config.osl";
		static string NEW_CONFIG_NAME = "tcconfig.osl";

		public static bool FormResizing = false;

		/// <summary>
		/// Splits words on whitespace, NUL and the C punctuation and operator characters;
		/// String.Split with this set breaks "a.b=c;" into "a", "b", "c" and a trailing empty entry
		/// unless empty entries are removed.
		/// </summary>
		static char[] DelimWordWhite = { ' ', '\n', '\r', '\t', '\0', ';', '"', ',', '(', ')', '<', '>', '[', ']', '{', '}', ':', '#', '.', '\\', '/', '%', '=', '&', '+', '-', '*' };
		static int[] LineUsed = new int[100];
		static char[] DelimQuote = { '"' };
		static char[] DelimFwdSlash = { '\\' };
		static char[] DelimBackSlash = { '/' };
		static char[] DelimPeriod = { '.' };
		static char[] DelimWhite = { ' ', '\n', '\r', '\t', '\0' };
		static char[] DelimNewLine = { '\n' };
		static char[] DelimWhiteOnly = new char[1];
		static string[] FileExt = { "proj", "c", "h" };
		public static int splitProjWinMax = 200;
		public static int splitProjWinMin = 30;
		public static int splitWidth = 4;

		public static int counterSDDF = 0;
		public static int DefaultArrayElems = 10;

                public static System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));

                /// <summary>
                /// The six templates are indexed by ControlAryEnum in the same order, so a new
                /// template needs an enum member at the matching position.
                /// </summary>
                static string[] ControlAry = {
                                       //if
                                       "( )\n{\n   \n}",
                                       //else
                                       "\n{\n   \n}",
                                       //While or for
                                       "( )\n{\n   \n}",
                                       //Next is structure
                                       " <structure_name>\n{\n   \n}",
                                       //Next is do-while statement
                                       " {\n   \n} while( )",
                                       //Lastly, the switch statement.
                                       "( )\n{\n   \n    default:\n}"
                                   };
		enum ControlAryEnum { if_C, else_C, for_or_while_C, struct_C, do_C, switch_C };
                
		/// <summary>
		/// The names follow myTokens, but this array has no COMMENT entry. Up to "ellipsis" the
		/// index is the token value minus 258; from "case" on it is the value minus 259, so CASE,
		/// 305, maps to index 46.
		/// </summary>
		static string[] tokenAry =
	    {
		"identifier",
		"constant",
		"string_literal",
		"sizeof",
		"ptr_op",
		"inc_op",
		"dec_op",
		"left_op",
		"right_op",
		"le_op",
		"ge_op",
		"eq_op",
		"ne_op",
		"and_op",
		"or_op",
		"mul_assign",
		"div_assign",
		"mod_assign",
		"add_assign",
		"sub_assign",
		"left_assign",
		"right_assign",
		"and_assign",
		"xor_assign",
		"or_assign",
		"type_name",
		"typedef",
		"extern",
		"static",
		"auto",
		"register",
		"char",
		"short",
		"int",
		"long",
		"signed",
		"unsigned",
		"float",
		"double",
		"const",
		"volatile",
		"void",
		"struct",
		"union",
		"enum",
		"ellipsis",
		"case",
		"default",
		"if",
		"else",
		"switch",
		"while",
		"do",
		"for",
		"goto",
		"continue",
		"break",
		"return"
	    };

		/*tokens from y.tab.h */
		enum myTokens
		{
			/// <summary>
			/// Values count up by one from 258 in declaration order, so CONSTANT is 259 and
			/// ELLIPSIS is 303.
			/// </summary>
			IDENTIFIER = 258,
			CONSTANT,
			STRING_LITERAL,
			SIZEOF,
			PTR_OP,
			INC_OP,
			DEC_OP,
			LEFT_OP,
			RIGHT_OP,
			LE_OP,
			GE_OP,
			EQ_OP,
			NE_OP,
			AND_OP,
			OR_OP,
			MUL_ASSIGN,
			DIV_ASSIGN,
			MOD_ASSIGN,
			ADD_ASSIGN,
			SUB_ASSIGN,
			LEFT_ASSIGN,
			RIGHT_ASSIGN,
			AND_ASSIGN,
			XOR_ASSIGN,
			OR_ASSIGN,
			TYPE_NAME,
			TYPEDEF,
			EXTERN,
			STATIC,
			AUTO,
			REGISTER,
			CHAR,
			SHORT,
			INT,
			LONG,
			SIGNED,
			UNSIGNED,
			FLOAT,
			DOUBLE,
			CONST,
			VOLATILE,
			VOID,
			STRUCT,
			UNION,
			ENUM,
			ELLIPSIS,
			COMMENT,
			CASE,
			DEFAULT,
			IF,
			ELSE,
			SWITCH,
			WHILE,
			DO,
			FOR,
			GOTO,
			CONTINUE,
			BREAK,
			RETURN,
			/// <summary>
			/// These four take the character codes of '(', ')', '{' and '}', because
			/// single-character tokens carry their character value rather than a number from 258
			/// upward.
			/// </summary>
			LEFTPARAN = 40,
			RIGHTPARAN = 41,
			LEFTBRACE = 123,
			RIGHTBRACE = 125
		}

		public delegate void DgtOpenFile(int fType);
		public delegate void DgtSaveFile();
		public delegate int DgtSendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
		public delegate bool EnumWindowProc(IntPtr hWnd, IntPtr parameter);
		public delegate void InvokeQLMForm();

		public enum TCFeatures { EVAL, LITE, FULL };
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public unsafe delegate void callback(byte* c, int stringLen);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void string_literal_callback(UInt32 addr1, UInt32 addr2);
		public struct TenCLic
		{
			public bool IsValid_;
			public bool IsExpired_;
			public bool IsEval_;
			public int DaysLeft_;
		}
		/// <summary>
		/// A native error record gives the message as a byte pointer plus a length rather than as a
		/// managed string.
		/// </summary>
		struct error_info
		{
			public int lineno;
			public int messageLen;
			public unsafe byte* message;
		}
		struct token_info
		{
			public int type;
			public int pos;
			public int size;
		}

                /// <summary>
                /// Sequential layout keeps the fields in the order of the Win32 WINDOWPOS structure
                /// so it marshals correctly; reordering them would break that mapping.
                /// </summary>
                [StructLayout(LayoutKind.Sequential)]
            internal struct WINDOWPOS
            {
                public IntPtr hwnd;
                public IntPtr hwndInsertAfter;
                public int x;
                public int y;
                public int cx;
                public int cy;
                public int flags;
            }
		delegate bool CallbackDef(int hWnd, int lParam);
	}
}
