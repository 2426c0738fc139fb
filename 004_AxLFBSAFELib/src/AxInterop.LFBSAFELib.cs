/*
 * Hosts a COM ActiveX control on a Windows Forms form through AxHost, and forwards three
 * properties to the control's IFBSafeEdit interface. AxHost creates the control from the class id
 * given to the base constructor, then calls AttachInterfaces, which stores the interface in ocx.
 * Every property accessor checks ocx first and throws while it is null.
 */
namespace AxLFBSAFELib {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    
    [System.ComponentModel.DesignTimeVisible(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{dc0d755b-ea1f-4e85-b7f7-b2e3a4aeb918}")]
    public class AxFBSafeEdit : System.Windows.Forms.AxHost {
        /// <summary>
        /// Set only by AttachInterfaces. It stays null until the control is created, or if the cast
        /// there fails.
        /// </summary>
        private LFBSAFELib.IFBSafeEdit ocx;

        /// <summary>
        /// The base constructor takes the same class id as the Clsid attribute, without braces.
        /// </summary>
        public AxFBSafeEdit() : 
                base("dc0d755b-ea1f-4e85-b7f7-b2e3a4aeb918") {
        }


        /// <summary>
        /// Hidden keeps the designer from writing this value into the form's code.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int MaxLength
        {
            get {
                // All six accessors share this guard. The exception names the property and whether
                // a get or a set was tried.
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MaxLength", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MaxLength;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MaxLength", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MaxLength = value;
            }
        }

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Value
        {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Value", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Value;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Value", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Value = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual int PasswdCtrl
        {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PasswdCtrl", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PasswdCtrl;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PasswdCtrl", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PasswdCtrl = value;
            }
        }

        protected override void AttachInterfaces() {
            try {
                // If the created control does not implement IFBSafeEdit, the cast throws and the
                // exception is swallowed. ocx then stays null, so each later property access
                // throws.
                this.ocx = ((LFBSAFELib.IFBSafeEdit)(this.GetOcx()));
            }
            catch (System.Exception) {
            }
        }
    }
}
