using System;

namespace Gui.Wizard
{
	/// <summary>
	/// <para>Used by several of the events on the <see cref="Wizard"/> control, this class provides
	/// a way for a event handler to read the currently displayed page, or set the <see cref="Wizard"/>
	/// to change the displayed page.  This allows the programmer more control over when to change 
	/// pages, and to implement slightly more complex logic to change pages under more circumstances</para>
	/// </summary>
	/// <example>
	/// The code snippet below shows how one can obtain a value from a particular page within
	/// the wizard, using the <see cref="Page"/> property of this class.
	/// <code>
	/// <![CDATA[
	///  protected void openWizard_Click(object sender, System.EventArgs e)
	///  {
	///    wizard1.Start(true,this);
	///  }
	///
	///  protected void wizard1_NextPage(object sender, Wizard.PageEventArgs e)
	///  {
	///   if(e.Page == wizardPage1)
	///   {
	///     if(this.textBox1.Text.Length < 1)
	///     {
	///       e.Cancel = true;
	///     }
	///   }
	///   if(e.Cancel==false)
	///   {
	///     String result;
	///     result = "You've clicked next on page "+e.PageIndex.ToString()+". "+e.Page.Name;
	///     result+=" At this point, you can validate input fields, or execute other necessary ";
	///     result+="transactional code to be done between one wizard page and another.";
	///     Console.WriteLine(result);
	///   }
	///  }
	/// ]]>
	/// </code>
	/// </example>
	public class PageEventArgs : EventArgs
	{
		/// <summary>
		/// The index is not validated on construction. Any int, including -1 or a value past the
		/// end, can be stored.
		/// </summary>
		private int vPage;
		private PageCollection vPages;

		/// <summary>
		/// Creates an instance with the given <paramref name="index"/> and <paramref name="pages"/>
		/// </summary>
		/// <param name="index">The Zero-based index of the current page</param>
		/// <param name="pages">The underlying Collection of Pages managed by the Wizard</param>
		public PageEventArgs(int index, PageCollection pages)
		{
			vPage = index;
			vPages = pages;
		}


		/// <summary>
		/// Gets or sets the current page being operated on in this event, since
		/// this object reference can be null if the page index is not found, this member is
		/// a read-write property that can be modified by an event consumer to alter wizard 
		/// transition logic.
		/// </summary>
		public WizardPage Page
		{
			get
			{
				// An out-of-range index yields null instead of throwing, so handlers must
				// null-check Page.
				if (vPage<0 || vPage >=vPages.Count) return null;
				return vPages[vPage];
			}
			set
			{
				// Only pages already in the collection are accepted. After a successful set,
				// PageIndex returns the new page's position.
				if(vPages.Contains(value))
				{
					vPage = vPages.IndexOf(value);
				}
				else
				{
					// "NextPage" is the parameter name reported by the exception.
					throw new ArgumentOutOfRangeException("NextPage",value,"The page you tried to set was not found in the wizard.");
				}
			}
		}

		/// <summary>
		/// Gets the current page index within the <see cref="Wizard"/> instance.
		/// Since this property is read/write, if the wizard.[next|back] properties are set
		/// then this property will reflect the index set for the next page when
		/// you return from the event.
		/// </summary>
		public int PageIndex
		{
			get { return vPage;}
		}


	}
}
