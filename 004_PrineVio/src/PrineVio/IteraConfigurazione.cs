/*
 * Steps through a fixed array of product configurations with a zero-based cursor that callers move
 * forward or back by one, and hands out the entry at the current position.
 */
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Management;
using System.Resources;

using System.Drawing.Printing;

using PrineVio;
using PrineVio.Tools;

namespace PrineVio
{
	public class IteraConfigurazione
	{
		int numIterazione;
		productImg[] iterList;
			
		public IteraConfigurazione(productImg [] list)
		{
			this.iterList = list;			
			this.numIterazione= 0;
		}
		
		public void setNumIter()
		{
			this.numIterazione++;
		}

			public void setNumIterBack()
			{
				this.numIterazione--;
			}

		public int getCurrentIter()
		{
			return this.numIterazione;
		}

		public productImg getCurrentItemConfiguration()
		{
			// The cursor is never clamped, so stepping past either end makes this indexing throw
			// IndexOutOfRangeException.
			return this.iterList[numIterazione];
		}
	
	}
}
