/*
 * Holds a text selection's start, length, line, offset and file, and a word with integer positions
 * that can be copied from another instance.
 */
using System;
using System.Collections.Generic;
namespace TelnoNia
{
	public class SelectionPair
	{
    		public long StartPos_;
    		public int  Len_;
		public int LineNumber_;
		public long Offset_;
		public String StringToFind_ ="";
		public String FileName_ = "";
		public String LineContents_ = "";
		public int SPNum_ = -1; //Points into SPArray!
		public SelectionPair()
		{
		}
		public SelectionPair(int start, int len, String filename)
		{
			StartPos_=start;
			Len_=len;
			FileName_ = filename;
		}
	}
	
	
	public class PreviousScintillaWord
	{
		public String Word_;
		public List<int> Position_;
		
		public PreviousScintillaWord()
		{
			Word_ = string.Empty;
			
			Position_ = new List<int>();
		}
		
		public void Copy(PreviousScintillaWord p)
		{
			Word_ = p.Word_;
			
			// Builds a fresh list so later edits to either instance's positions leave the other
			// unchanged.
			Position_ = new List<int>();
			foreach(int i in p.Position_)
			{
				Position_.Add(i);
			}
		}
	}
}
