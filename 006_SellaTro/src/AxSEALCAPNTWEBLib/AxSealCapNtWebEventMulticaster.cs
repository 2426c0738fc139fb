/*
 * Implements the seal capture control's event interface without handling any event, only holding
 * its parent control.
 */
namespace AxSEALCAPNTWEBLib{

    [ System.Runtime.InteropServices.ClassInterface( System.Runtime.InteropServices.ClassInterfaceType.None ) ]
	public class AxSealCapNtWebEventMulticaster : SEALCAPNTWEBLib._DSealCapNtWebEvents {
		
        private AxSealCapNtWeb parent;

        public AxSealCapNtWebEventMulticaster(AxSealCapNtWeb parent){
			this.parent = parent;

        }
	}
}
