/*
 * Plain data holders: BankStateNew wraps a return code, an untyped error message and a list of
 * BankStateInfo records, whose six string properties carry values with no logic.
 */
using System;
using System.Collections.Generic;


//新的行情接口
namespace SellaTro.Entity
{
    public class BankStateNew
    {
        public String returnCode { get; set; }
        public Object errorMsg { get; set; }
        public List<BankStateInfo> body { get; set; }
    }

    public class BankStateInfo
    {
        public String directNo { get; set; }
        public String directName { get; set; }
        public String bankType { get; set; }
        public String bankVersion { get; set; }
        public String directStatus { get; set; }
        public String frontStatus { get; set; }
    }

}
