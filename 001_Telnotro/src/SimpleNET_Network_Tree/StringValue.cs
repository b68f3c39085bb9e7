/*
 * An attribute that carries one string, set once by its constructor and exposed read-only through
 * Text.
 */
using System;

namespace SimpleNET_Network_Tree
{
	public class StringValue : System.Attribute
	{
		#region Fields (1) 

		private string _text;

		#endregion Fields 

		#region Properties (1) 

		public string Text
		{
			get { return _text; }
		}

		#endregion Properties 

		#region Constructors (1) 

		public StringValue(string text)
		{
			_text = text;
		}

		#endregion Constructors
	}
}
