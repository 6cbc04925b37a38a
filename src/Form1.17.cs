namespace TelnoNia
{
	public partial class Form1
	{
		//editor settings kept in ConfigSer_.ScinFontSettings_ (Form1.3.cs).
		public bool UseIndentGuide_ = true;
		public bool ScintillaUseIntelli_ = true;
		public int FoldSymbolIndex_ = 0;
	}
}
