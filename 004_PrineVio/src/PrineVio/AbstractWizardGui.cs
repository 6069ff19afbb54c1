using System.Windows.Forms;

namespace PrineVio
{
   public abstract class AbstractWizardGui : UserControl
    {
      


       
       /// <summary>
       /// Called when the logo button is clicked; each page supplies its own handling.
       /// </summary>
       public abstract void OnClickLogo();

       //if the gui is in the wizard must apply the right theme for the logo button
       public abstract void setLogoButton(bool flag);
       
    }
}
