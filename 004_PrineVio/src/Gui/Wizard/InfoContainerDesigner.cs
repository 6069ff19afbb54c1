using System;
using System.Collections;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;


namespace Gui.Wizard
{
    /// <summary>
    /// Designer che è corresponsabile della gestione dell'interfaccia con l'IDE specifico (tipicamente Visual Studio .NET)
    /// consente un maggiore controllo di alcune proprietà ereditate.
    /// </summary>
    public class InfoContainerDesigner : ParentControlDesigner
    {

        /// <summary>
        /// The base call runs first so the BackgroundImage entry exists before it is removed.
        /// Removing it hides the property from the designer's property grid.
        /// </summary>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);
            if (properties.Contains("BackgroundImage"))
                properties.Remove("BackgroundImage");
        }
    }
}
