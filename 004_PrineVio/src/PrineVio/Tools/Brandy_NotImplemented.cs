/*
 * An AbstractBrandyMgr subclass in which every override throws instead of returning a value, so
 * any call through an instance ends in an exception. The first region throws
 * NotImplementedException with the class name as its message. The second region throws a plain
 * System.Exception with a generic message, so a caller that catches only NotImplementedException
 * will not catch those.
 */
using System;
using System.Drawing;

namespace PrineVio.Tools {
    public class Brandy_NotImplemented : AbstractBrandyMgr {
        /// <summary>
        /// Construction has no side effects; exceptions occur only when a member is called.
        /// </summary>
        public Brandy_NotImplemented() { }

        #region Abstract class implementation
        /// <summary>
        /// Every member in this region throws NotImplementedException whose message is the class
        /// name, whatever arguments are passed.
        /// </summary>
        public override bool freeResources() { throw new System.NotImplementedException("Brandy_NotImplemented"); }

        public override Color GetBackColor() { throw new System.NotImplementedException("Brandy_NotImplemented"); }

        public override string GetDescription() { throw new System.NotImplementedException("Brandy_NotImplemented"); }

        public override string GetDevLangName(string instrument, string lang) { throw new System.NotImplementedException("Brandy_NotImplemented"); }

        public override Color GetForeColor() { throw new System.NotImplementedException("Brandy_NotImplemented"); }

        public override int GetID() { throw new System.NotImplementedException("Brandy_NotImplemented"); }

        public override string GetLang() { throw new System.NotImplementedException("Brandy_NotImplemented"); }

        public override Image GetLogo() { throw new System.NotImplementedException("Brandy_NotImplemented"); }

        public override string GetLogoPath() { throw new System.NotImplementedException("Brandy_NotImplemented"); }

        public override string GetRegistryKey() { throw new System.NotImplementedException("Brandy_NotImplemented"); }
        #endregion

        #region Brandy implementation only
        /// <summary>
        /// Members in this region throw System.Exception rather than NotImplementedException, so a
        /// handler must catch the base type to stop them.
        /// </summary>
        public override COMPONENT GetComponent() {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public override string GetBrandPath(CSIDL_BRAND id) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public override INSTALLTYPE GetInstallProductType() {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public override ACTIVETYPE GetActiveProductType() {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public override PLATFORM GetPlatform() {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public override GAS_COMPLIANT IsMpGasCompliant() {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public override GAS_COMPLIANT IsMp2GasCompliant() {
            throw new System.Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
