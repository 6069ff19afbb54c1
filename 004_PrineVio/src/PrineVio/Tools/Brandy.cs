namespace PrineVio.Tools
{
    /// <summary>
    /// The one brand manager of the program: BrandyMgr, or BrandyMgr_blu in blu mode, chosen on
    /// the first call (WizardForm.blu is set before the wizard starts).
    /// </summary>
    public static class Brandy
    {
        static AbstractBrandyMgr m_instance;

        public static AbstractBrandyMgr Instance()
        {
            if (m_instance == null)
            {
                if (WizardForm.blu)
                    m_instance = new BrandyMgr_blu();
                else
                    m_instance = new BrandyMgr();
            }
            return m_instance;
        }
    }
}
