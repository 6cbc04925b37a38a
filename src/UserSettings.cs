/*
 * Base for a panel of settings held by a parent of type T, which the parent hides or shows whole.
 */
using System.Windows.Forms;
using Microsoft.Win32 ;

namespace TelnoNia
{
	public abstract class UserSettings<T>
	{
		public T Parent_ = default(T);
		public UserSettings() { }
		public UserSettings(T parent)
		{
			Parent_ = parent ;
		} 
		public abstract void HideEverything() ;
		public abstract void ShowEverything() ;
	}
}
