/*
 * Pairs a branch id with a branch name through two get/set properties over private fields, with no
 * checks or defaults.
 */
using System;

namespace SellaTro.Entity
{
    public class Branch
    {
        private String branchId;
        private String branchName;

        public String BranchId
        {
            get { return branchId; }
            set { branchId = value; }
        }
        
        public String BranchName
        {
            get { return branchName; }
            set { branchName = value; }
        }
        
    }
}
