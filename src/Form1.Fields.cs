namespace TelnoNia
{
	public partial class Form1
	{
		//editor settings kept in ConfigSer_.ScinFontSettings_ (Form1.Commands.cs).
		public bool UseIndentGuide_ = true;
		public bool ScintillaUseIntelli_ = true;
		public int FoldSymbolIndex_ = 0;

		//line of the last debugger stop (Form1.PanelsAndComments.cs), -1 for none.
		public int CurrentLine_ = -1;
		//left button went down on the main window (Form1.KeysAndWords.cs WndProc).
		bool blnDown = false;
	}
}
