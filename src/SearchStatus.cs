/*
 * Holds a search's progress: the file being searched, the files still to visit (starting empty),
 * and a state value.
 */
using System.Collections.Generic;

namespace TelnoNia
{
	public class SearchStatus
	{
		public enum SearchState { IDLE=-1, OP=0, FILEDONE, FILE_CHANGE, PROJ_CHANGE, SEARCHDONE, NO_FILES};
		public string CurrentFile_;
		public List<string> lstRemainingFiles_;
		public SearchState SearchState_;

		public SearchStatus()
		{
			this.lstRemainingFiles_ = new List<string>();
		}
	}
}
