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
		
		public Alert(string message) : this(message,typeStyle.warning)
		{
		}
		
		public Alert(string message,typeStyle type)
		{
			this.message=message;
			this.type=type;
		}
		
		public void exec()
		{
			if (clickedConfirm!=null)
				clickedConfirm();
		}
	}
}
