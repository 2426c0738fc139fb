/*
 * Turns a key into a new operation: "web", "cform" and "wform" each create their own Operation
 * subclass. Any other key, null included, matches no case and returns null.
 */
using System;
using System.Runtime.Serialization.Json;
using SellaTro.CBSDll;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SellaTro.CBSDll
{
    public class OperationFactory
    {
        public static Operation CreateOperate(String Operate)
        {
            Operation oper = null;
            switch(Operate)
            {
                case "web":
                    oper = new WebFormOperation();
                    break;
                case "cform":
                    oper = new CFormOperation();
                    break;
                case "wform":
                    oper = new WFormOperation();
                    break;
            }

            return oper;

        }
    }
}
