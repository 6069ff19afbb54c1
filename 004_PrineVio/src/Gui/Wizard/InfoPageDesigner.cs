using System;
using System.Drawing.Design;

using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Gui.Wizard
{
	/// <summary>
	/// Encapsulates design-time behavior for an <see cref="InfoPage" />.
	/// </summary>
    public class InfoPageDesigner : ParentControlDesigner
    {
        #region InfoPageDesigner implementation
        /// <summary>
        /// Gets a value indicating whether to display the grid.
        /// </summary>
        /// <value>Always false</value>
        protected override bool DrawGrid
        {
            get { return false; }
        }
        /// <summary>
        /// Allows a designer to change or remove items from the set of properties that it exposes through a TypeDescriptor.
        /// </summary>
        /// <param name="properties">An IDictionary containing the properties for the class of the component.</param>
        protected override void PreFilterProperties(IDictionary properties)
        {
            // The base call runs first so its own changes are in place. Removal only hides
            // BackgroundImage from the designer's property grid; the page still has the property.
            base.PreFilterProperties (properties);
            if (properties.Contains("BackgroundImage"))
                properties.Remove("BackgroundImage");
        }
        #endregion 
    }
}
