using System;

namespace UserInterface
{
	/// <summary>
	/// A queued menu alert: a warning with OK, or a confirm whose Yes raises clickedConfirm.
	/// </summary>
	public class Alert
	{
		public enum typeStyle {warning,confirm};
		
		public typeStyle type;
		public string message;
		public event Action clickedConfirm;
		
		public Alert(string message) : this(message,0)
		{
		}
		
		/// <summary>
		/// type 0 is a warning, 1 a confirm.
		/// </summary>
		public Alert(string message,int type)
		{
			this.message=message;
			this.type=(typeStyle)type;
		}
		
		public void exec()
		{
			if (clickedConfirm!=null)
				clickedConfirm();
		}
	}
}
